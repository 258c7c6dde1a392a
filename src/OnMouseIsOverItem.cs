/*
 * Shows an item's name through Inventory once the pointer has rested on it for more than 10
 * frames, hides it after 90 more frames, and clears it when the pointer leaves or the object is
 * disabled. Only crafting-book clones and items at z == 2 react. showMePhase runs 0 (idle), 1
 * (shown) and 2 (timed out, waiting for exit).
 */
using UnityEngine;

public class OnMouseIsOverItem : MonoBehaviour
{
	public string name = string.Empty;
	private int onMouseOverTimer;
	private int showMePhase;
	private int showMeTimer;
    private bool craftingBook;

	private void Start()
	{
        craftingBook = transform.name == "itemPW(Clone)";
	}

	private void OnMouseOver()
	{
		if (showMePhase == 0 && (craftingBook || transform.position.z == 2f))
		{
			onMouseOverTimer += 1;
			if (onMouseOverTimer > 10)
			{
				showMePhase = 1;
				onMouseOverTimer = 0;
				Inventory.instance.SetSelectedItemName(name, craftingBook ? 0.1f : 0.15f);
			}
		}
	}

	private void OnMouseExit()
	{
        if (craftingBook || transform.position.z == 2f)
        {
            onMouseOverTimer = showMeTimer = 0;

            // Phase 2 already cleared the name on timeout, so exit only resets the phase there.
            if (showMePhase == 1)
            {
                showMePhase = 0;
                Inventory.instance.SetSelectedItemName("empty");
            }else if (showMePhase == 2)
            {
                showMePhase = 0;
            }
        }
	}

	private void Update()
	{
		if (showMePhase == 1)
		{
			showMeTimer += 1;
			if (showMeTimer > 90)
			{
				showMePhase = 2;
				Inventory.instance.SetSelectedItemName("empty");
			}
		}
	}

	private void OnDisable()
	{
		// Runs the exit path so that a name still shown when the item is disabled is cleared.
		OnMouseExit();
	}
}
