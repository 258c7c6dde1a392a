/*
 * Holds the furnace recipe table and matches a three-slot input against it. The constructor fills
 * vzory once. Craft walks the table from the last entry back, asks Posun for a copy of each recipe
 * both as written and shifted one input slot, and lets Porovnaj judge that copy. Porovnaj tests
 * and also edits the copy, scaling fuel, hp and input count when a first ingredient needed several
 * times is only partly supplied. FindVzItem looks recipes up by result id.
 */
using UnityEngine;
using System.Collections.Generic;

public class Furnace {
	/// <summary>
	/// Order decides ties: Craft returns the last matching entry, while FindVzItem returns the
	/// first entry with a given newID.
	/// </summary>
	public List<VzItem> vzory = new List<VzItem>();

	public Furnace(){
		// Many entries come in pairs that differ only in the last two arguments, one with 58 as
		// the seventh argument and one with 40.
		vzory.Add(new VzItem(1, 55, 18, 1, -1, 0, 58, 4));
		
		vzory.Add(new VzItem(1, 180, 179, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 180, 179, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 180, 181, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 180, 181, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 180, 182, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 180, 182, 1, -1, 0, 40, 1));
		
		vzory.Add(new VzItem(1, 385, 386, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 385, 386, 1, -1, 0, 40, 1));		
		
		vzory.Add(new VzItem(1, 411, 412, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 411, 412, 1, -1, 0, 40, 1));
		
		vzory.Add(new VzItem(1, 403, 404, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 403, 404, 1, -1, 0, 40, 1));
		
		vzory.Add(new VzItem(1, 55, 18, 1, -1, 0, 40, 2));
		vzory.Add(new VzItem(1, 56, 13, 1, -1, 0, 58, 8));
		vzory.Add(new VzItem(1, 56, 13, 1, -1, 0, 40, 4));
		vzory.Add(new VzItem(1, 54, 19, 1, -1, 0, 58, 12));
		vzory.Add(new VzItem(1, 54, 19, 1, -1, 0, 40, 6));		
		vzory.Add(new VzItem(1, 92, 35, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 408, 407, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 93, 34, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 383, 384, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 397, 398, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 101, 27, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 303, 304, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 292, 291, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 308, 307, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 310, 309, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 134, 135, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(2, 308, 307, 1, 307, 1, 40, 1));
		vzory.Add(new VzItem(2, 308, 307, 1, 307, 1, 58, 2));

		vzory.Add(new VzItem(1, 99, 100, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 363, 364, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 367, 368, 1, -1, 0, 58, 1));

		vzory.Add(new VzItem(1, 99, 100, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 363, 364, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 367, 368, 1, -1, 0, 40, 1));

		vzory.Add(new VzItem(1, 95, 96, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 203, 204, 1, -1, 0, 58, 1));
		vzory.Add(new VzItem(1, 177, 178, 1, -1, 0, 58, 1));

		vzory.Add(new VzItem(1, 356, 359, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 356, 359, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 357, 361, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 357, 361, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 358, 360, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 358, 360, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 365, 366, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 365, 366, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 371, 372, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 371, 372, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 369, 370, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 369, 370, 1, -1, 0, 58, 2));
	
		vzory.Add(new VzItem(1, 57, 14, 1, -1, 0, 58, 24));
		vzory.Add(new VzItem(1, 57, 14, 1, -1, 0, 40, 12)); 
		vzory.Add(new VzItem(1, 110, 111, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(1, 110, 111, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(3, 347, 55, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(3, 347, 55, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(5, 348, 347, 1, -1, 0, 40, 1));
		vzory.Add(new VzItem(5, 348, 347, 1, -1, 0, 58, 2));
		vzory.Add(new VzItem(1, 261, 262, 1, 55, 1, 40, 5));
		vzory.Add(new VzItem(1, 261, 262, 1, 55, 1, 58, 10));
		vzory.Add(new VzItem(1, 400, 55, 1, 55, 1, 58, 2));
		vzory.Add(new VzItem(1, 400, 55, 1, 55, 1, 40, 1));

		vzory.Add(new VzItem(2, 111, 3, 1, 3, 1, 40, 1));
		vzory.Add(new VzItem(2, 111, 3, 1, 3, 1, 58, 2));

		vzory.Add(new VzItem(1, 52, 26, 1, 26, 1, 40, 2));
		vzory.Add(new VzItem(1, 52, 26, 1, 26, 1, 58, 4));
		vzory.Add(new VzItem(1, 316, 17, 1, 26, 1, 58, 2));
		vzory.Add(new VzItem(1, 316, 17, 1, 26, 1, 40, 1));

		vzory.Add(new VzItem(2, 92, 35, 1, 35, 1, 40, 1));
		
		vzory.Add(new VzItem(2, 408, 407, 1, 407, 1, 40, 1));
		
		vzory.Add(new VzItem(2, 93, 34, 1, 34, 1, 40, 1));

		vzory.Add(new VzItem(2, 383, 384, 1, 384, 1, 40, 1));
		
		vzory.Add(new VzItem(2, 397, 398, 1, 398, 1, 40, 1));
		
		vzory.Add(new VzItem(2, 101, 27, 1, 27, 1, 40, 1));

		vzory.Add(new VzItem(2, 99, 100, 1, 100, 1, 58, 2));
		vzory.Add(new VzItem(2, 99, 100, 1, 100, 1, 40, 1));
		
		vzory.Add(new VzItem(2, 363, 364, 1, 364, 1, 58, 2));
		vzory.Add(new VzItem(2, 363, 364, 1, 364, 1, 40, 1));

		vzory.Add(new VzItem(2, 367, 368, 1, 368, 1, 58, 2));
		vzory.Add(new VzItem(2, 367, 368, 1, 368, 1, 40, 1));

		vzory.Add(new VzItem(2, 180, 179, 1, 179, 1, 58, 2));
		vzory.Add(new VzItem(2, 180, 179, 1, 179, 1, 40, 1));
		vzory.Add(new VzItem(2, 180, 181, 1, 181, 1, 58, 2));
		vzory.Add(new VzItem(2, 180, 181, 1, 181, 1, 40, 1));
		vzory.Add(new VzItem(2, 180, 182, 1, 182, 1, 58, 2));
		vzory.Add(new VzItem(2, 180, 182, 1, 182, 1, 40, 1));

		vzory.Add(new VzItem(2, 385, 386, 1, 386, 1, 58, 2));
		vzory.Add(new VzItem(2, 385, 386, 1, 386, 1, 40, 1));

		vzory.Add(new VzItem(2, 411, 412, 1, 412, 1, 58, 2));
		vzory.Add(new VzItem(2, 411, 412, 1, 412, 1, 40, 1));

		vzory.Add(new VzItem(2, 403, 404, 1, 404, 1, 58, 2));
		vzory.Add(new VzItem(2, 403, 404, 1, 404, 1, 40, 1));

		vzory.Add(new VzItem(2, 303, 304, 1, 304, 1, 40, 1));
		vzory.Add(new VzItem(2, 303, 304, 1, 304, 1, 58, 2)); 

		vzory.Add(new VzItem(2, 292, 291, 1, 291, 1, 40, 1));
		vzory.Add(new VzItem(2, 292, 291, 1, 291, 1, 58, 2));

		vzory.Add(new VzItem(2, 310, 309, 1, 309, 1, 40, 1));
		vzory.Add(new VzItem(2, 310, 309, 1, 309, 1, 58, 2));

		vzory.Add(new VzItem(2, 134, 135, 1, 135, 1, 58, 2));
		vzory.Add(new VzItem(2, 134, 135, 1, 135, 1, 40, 1));

		vzory.Add(new VzItem(2, 95, 96, 1, 96, 1, 58, 2));
		vzory.Add(new VzItem(2, 95, 96, 1, 96, 1, 40, 1));

		vzory.Add(new VzItem(2, 177, 178, 1, 178, 1, 58, 2));
		vzory.Add(new VzItem(2, 177, 178, 1, 178, 1, 40, 1));

		vzory.Add(new VzItem(2, 203, 204, 1, 204, 1, 58, 2));
		vzory.Add(new VzItem(2, 203, 204, 1, 204, 1, 40, 1));

		vzory.Add(new VzItem(1, 316, 17, 1, 17, 1, 40, 4));
		vzory.Add(new VzItem(1, 316, 17, 1, 17, 1, 58, 8));

		vzory.Add(new VzItem(1, 409, 401, 1, 98, 1, 58, 2));
		vzory.Add(new VzItem(1, 409, 401, 1, 98, 1, 40, 1));

		vzory.Add(new VzItem(1, 392, 102, 10, 399, 1, 58, 10));
		vzory.Add(new VzItem(1, 392, 401, 5, 399, 1, 58, 5));
		vzory.Add(new VzItem(1, 392, 102, 10, 399, 1, 40, 5));
		vzory.Add(new VzItem(1, 392, 401, 5, 399, 1, 40, 2));
	}

	/// <summary>
	/// Returns null when nothing matches under either shift. Porovnaj edits what it is given, so it
	/// receives Posun's fresh VzItem rather than the table entry.
	/// </summary>
	public VzItem Craft(CrItems items){
		for(int i = vzory.Count-1; i >= 0; i--){
			for(int j = 0; j < 2; j++){
				// With j = 1, an ingredient moves from the first slot to the second. A recipe with
				// only its first slot filled then also matches an input with that ingredient in
				// the second slot and -1 in the first.
				VzItem tvzor = Posun(vzory[i], j);
				if(tvzor != null && Porovnaj(items, tvzor)){
					return tvzor;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// All three slot ids must equal the recipe's, and each count must reach the recipe's count. A
	/// first ingredient needed more than once may be short, and then sets hp to its share, e.g. 4
	/// of 10 gives (100/10)*4 = 40.
	/// </summary>
	public bool Porovnaj(CrItems items, VzItem vzor){
		for(int a = 0; a < 3; a++){
			if(items.id[a,0] != vzor.id[a,0]){
				return false;
			}else{
				if(a == 0 && vzor.itemCount[0,0] > 1){
					vzor.hp = (100/vzor.itemCount[0,0])*items.count[0,0];
				}else{
					if(items.count[a,0] < vzor.itemCount[a,0]){
						return false;
					}
				}
			}
		}
		// For such a recipe, the fuel need is scaled to the share supplied, rounded half up and
		// capped at the recipe's own amount. For a recipe needing 10 input and 10 fuel with 4
		// input present, this gives round(10*4/10) = 4. If the share rounds to 0, as 4 of 10 does
		// with a fuel need of 1, the recipe is rejected.
		if(vzor.itemCount[0,0] > 1){
			int vysledok = Zaokruhli(((float)(vzor.palivocount * items.count[0,0]) / (float)vzor.itemCount[0,0]));
			vzor.palivocount = Mathf.Min(vzor.palivocount, Zaokruhli(((float)(vzor.palivocount * items.count[0,0]) / (float)vzor.itemCount[0,0])));
			if(vzor.palivocount == 0){
				return false;
			}else if(items.count[2,0] < vzor.palivocount){
				for(int i = items.count[0,0]-1; i >= 0; i--){
					if(i == 0){
						return false;
					}else if(items.count[2,0] >= Zaokruhli(((float)(vysledok * i) / (float)items.count[0,0]))){
						vzor.palivocount = Zaokruhli(((float)(vysledok * i) / (float)items.count[0,0]));;
						vzor.hp = (100/vzor.itemCount[0,0])*i;
						vzor.itemCount[0,0] = i;
						// Setting i to -1 ends the loop after the first fit.
						i = -1;
					}
				}
			}
		}else if(items.count[2,0] < vzor.palivocount){
			return false;
		}
		return true;
	}

	/// <summary>
	/// With posunx 0 this returns a plain copy of the ids, counts and palivocount. With posunx 1,
	/// row 1 is visited before row 0, so row 0 moves into row 1 and is cleared to -1 and 0. An
	/// occupied row 1 would be pushed past the second slot, so the result is null. The third slot
	/// never moves, and hp is not copied.
	/// </summary>
	public VzItem Posun(VzItem orig, int posunx){
		VzItem temp = new VzItem(orig.newcount, orig.newID);
		for(int i = 0; i < 3; i++){
			if(orig.id[i,0] != -1){
				temp.id[i,0] = orig.id[i,0];
			}
			if(orig.itemCount[i,0] != 0){
				temp.itemCount[i,0] = orig.itemCount[i,0];
			}
		}
		if(posunx > 0){
			for(int i = 1; i >= 0; i--){
				if(temp.id[i,0] != -1){
					if(i+posunx <= 1){
						temp.id[i+posunx,0] = temp.id[i,0];
						temp.id[i,0] = -1;
					}else{
						return null;
					}
				}
				if(temp.itemCount[i,0] != 0){
					if(i+posunx <= 1){
						temp.itemCount[i+posunx,0] = temp.itemCount[i,0];
						temp.itemCount[i,0] = 0;
					}else{
						return null;
					}
				}
			}
		}
		temp.palivocount = orig.palivocount;
		return temp;
	}

	/// <summary>
	/// Searches from the front and returns the stored entry itself, not a copy, or null when no
	/// recipe yields that id.
	/// </summary>
	public VzItem FindVzItem(int id){
		for(int i = 0; i < vzory.Count; i++){
			if(vzory[i].newID == id){
				return vzory[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Rounds halves up: 2.5 gives 3 and 2.49 gives 2. A negative value has a negative remainder
	/// and is floored, so -2.4 gives -3.
	/// </summary>
	private int Zaokruhli(float cislo){
		float rest = cislo % 1;
		
		if(rest >= 0.5f){
			return Mathf.FloorToInt(cislo) +1;
		}else{
			return Mathf.FloorToInt(cislo);
		}
	}
}
