/*
 * Keeps one live object per name in a static table, destroying either the newcomer or, when
 * destroyOld is set, the earlier object.
 */
using UnityEngine;
using System.Collections; 

public class DestroyDuplicate : MonoBehaviour
{
	public static Hashtable duplicates = new Hashtable();
	public bool destroyOld;
	
	void Awake()
	{
		if(duplicates.Contains(name)) 
		{
			GameObject oldGO = duplicates[name] as GameObject;
			// An earlier object that was already destroyed compares false, so its stale entry is
			// dropped and this one registers.
			if(!oldGO)
			{
				duplicates.Remove(name);	
			}
			else
			{
				if(destroyOld)
				{
					duplicates.Remove(name);
					Destroy(oldGO);
				}
				else
				{
					Destroy(gameObject);
					// Returning here keeps the destroyed newcomer out of the table.
					return;
				}
			}
		}	
		
		duplicates.Add(name, gameObject);
	}
}
