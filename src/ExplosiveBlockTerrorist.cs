/*
 * Places one explosive block in the cell above and in front of this object and sets it off after
 * 0.1 s. The mozem flag lets On do this only once.
 */
using UnityEngine;

public class ExplosiveBlockTerrorist : MonoBehaviour
{
	private DataBlock explosive;
	private bool mozem;

	private void Start()
	{
		mozem = true;
		explosive = new DataBlock(BlockSet.instance.FindBlock("Explosive Block"));
	}

	public void On()
	{
		if ((bool)explosive.block && mozem)
		{
			// The cell one unit up and one unit along this object's forward direction.
			Vector3i vector3i = Vector3i.Floor(base.transform.position + Vector3.up + base.transform.TransformDirection(Vector3.forward));
			MapBuilder.SetBlockAndRebuild(Map.instance, vector3i, explosive);
			GameObject gameObject = GameObject.Find("Explosive Block#" + vector3i.x + "#" + vector3i.y + "#" + vector3i.z);
			if ((bool)gameObject && gameObject.transform.childCount > 0 && !gameObject.GetComponent<ExplosiveBlockAc>().on)
			{
				gameObject.transform.GetChild(0).GetComponent<ExplosiveBlock>().Play(0.1f);
			}
			mozem = false;
		}
	}
}
