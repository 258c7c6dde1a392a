using UnityEngine;

/// <summary>
/// On the inventory icon of a bucket: out in the rain the bucket fills up, a point every fillTime
/// seconds, through the bar of its slot.
/// </summary>
public class Bucket : MonoBehaviour
{
	public int id;
	public Inventory inventory;
	public float fillTime = 2f;

	private float timer;

	void Update()
	{
		if (GameState.IsPause || !WeatherStructure.isRaining || inventory.GetComponent<Stats>().voVode)
			return;
		if ((timer += Time.deltaTime) >= fillTime)
		{
			timer = 0;
			inventory.SetBar(-1f, id);
		}
	}
}
