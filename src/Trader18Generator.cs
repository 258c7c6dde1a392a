/*
 * Spawns the trader, shaman, builder and shooter characters in survival mode, either at fixed
 * positions hard-coded for islands 18 and 42 or at positions read back from a save string, and
 * turns the live characters back into such a string. Start reads the saved string for the current
 * slot. The first Update that runs while play is running and unpaused spawns from it once and then
 * disables the component. The string holds comma-separated "id#x#y#z" entries, optionally followed
 * by "@" and a day number; GetTraders writes that format, and Update's load loop with Spawn reads
 * it back. The static TraderAI18.Utok flag links both directions: Update sets it from the saved
 * day on load, and GetTraders adds the day suffix only while it is true.
 */
using UnityEngine;
using System.Globalization;

public class Trader18Generator : MonoBehaviour {
	/// <summary>
	/// Prefabs cloned by Update and Spawn. Each must carry the AI component its id is written to:
	/// TraderAI18 on trader and shaman, EnemyBuilderAI16 on builder, and EnemyShooterAI16 on
	/// shooter. Without it, GetComponent gives null and the id assignment throws.
	/// </summary>
	public GameObject trader, builder,shooter,shaman;
	/// <summary>
	/// Saved layout for the current slot, read in Start and consumed by the first active Update.
	/// Empty means there is no save, and "vyhubeny" is the marker GetTraders writes when nothing
	/// was alive.
	/// </summary>
	private string loadTradersStr=string.Empty;
	
	// Use this for initialization
	void Start () {
		// The flag is static, so it keeps its value across scene loads. Resetting it here means
		// GetTraders adds no day suffix until Update has read the saved day.
		TraderAI18.Utok = false;

		// The T key is read first, with the plain slot key read as its default and an empty string
		// as that one's default.
		loadTradersStr = Prefs.GetString(("Trader18sSlotT" + GameManager.slot), Prefs.GetString(("Trader18sSlot" + GameManager.slot), string.Empty));
		print (loadTradersStr);
		
	}
	// Update is called once per frame
	void Update () {
		// Spawning waits until play is running and unpaused; until then this check repeats every
		// frame.
		if ((GameState.IsPause || !GameState.IsPlaying))
			return;

		// Outside survival nothing is spawned and the component turns itself off.
		if (!GameManager.survival)
		{
			enabled = false;
			return;
		}
		// Disabled before any spawning so the rest of this method runs only once, since Unity
		// stops calling Update on a disabled component.
		enabled = false;
		print ("Start spawning...");

		// The marker GetTraders saves when no character was alive, so nothing is spawned, not even
		// the fixed layout.
		if (loadTradersStr == "vyhubeny") {
			return;
		}

		// Any non-empty string other than the marker is parsed as a save.
		if (loadTradersStr.Length > 0) {

			// pom[0] is the entry list and pom[1], when present, is the day GetTraders wrote as
			// the current day plus one. Example: "1#149.5#22#125.5,3#93.5#29#62.5@6" gives two
			// entries and day 6.
			string[] pom=loadTradersStr.Split('@');
			string[] traders=pom[0].Split(',');
			if(pom.Length>1)
			{
				// Throws on a non-numeric day part, and the comparison below needs a DayNight
				// object in the scene.
				int days = int.Parse(pom[1]);
				// A save made on day 5 carries day 6. Loading on day 5 or 6 passes and restores
				// the saved positions; loading on day 7 fails and resets the island to its fixed
				// layout.
				if (days >=  FindObjectOfType<DayNight>().GetDays()) {
					// The flag stays set, so the next GetTraders again appends a day suffix.
					// Execution then falls through to the load loop below.
					TraderAI18.Utok = true;
					loadTradersStr=pom[0];
				}
				else
				{
					// Expired save: the fixed layout is rebuilt. Only the saved entries with id 1
					// or 4 carry over, at their fixed spots rather than their saved ones, while
					// saved builders and shooters are ignored and all of them respawn.
					TraderAI18.Utok = false;
					// Only islands 18 and 42 have a fixed layout; any other island spawns nothing
					// here and still returns.
					switch (GameManager.GetIslandID()) {
					case 18:
						enabled=false;
						for(int i=0;i<traders.Length;i++)
						{
							string tr=traders[i];
							// Only the id field is read, so a duplicated id 1 or 4 spawns that
							// character twice.
							int ID=int.Parse(tr.Split('#')[0]);
							if (ID==1)
							{
								GameObject trad =Instantiate(trader,new Vector3(149.5f,22f,125.5f),Quaternion.Euler(0,180,0)) as GameObject;
								trad.GetComponent<TraderAI18>().id = 1;
								trad.transform.name = trader.transform.name;
								print ("Spawn:   " + trader.transform.name + "    "+trad.transform.position);
							}
							if (ID==4)
							{
								GameObject trad =Instantiate(shaman,new Vector3(136.5f,23f,75.5f),Quaternion.Euler(0,180,0)) as GameObject;
								trad.GetComponent<TraderAI18>().id = 4;
								trad.transform.name = shaman.transform.name;
								print ("Spawn:   " + shaman.transform.name + "    "+trad.transform.position);
							}
						}
						// From here the island 18 layout is the same six builders and seven
						// shooters as the no-save path below, with ids 2 and 3 written to their AI
						// components.
						GameObject b1 = Instantiate (builder, new Vector3 (119.5f, 22f, 88.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b1.GetComponent<EnemyBuilderAI16> ().id = 2;
						b1.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b1.transform.position);
						GameObject b2 = Instantiate (builder, new Vector3 (123.5f, 23f, 66.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b2.GetComponent<EnemyBuilderAI16> ().id = 2;
						b2.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b2.transform.position);
						GameObject b3 = Instantiate (builder, new Vector3 (154.5f, 21f, 84.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b3.GetComponent<EnemyBuilderAI16> ().id = 2;
						b3.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b3.transform.position);
						GameObject b4 = Instantiate (builder, new Vector3 (154.5f, 21f, 90.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b4.GetComponent<EnemyBuilderAI16> ().id = 2;
						b4.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b4.transform.position);
						GameObject b5 = Instantiate (builder, new Vector3 (106.5f, 31f, 170.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b5.GetComponent<EnemyBuilderAI16> ().id = 2;
						b5.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b5.transform.position);

						GameObject s1 = Instantiate (shooter, new Vector3 (93.5f, 29f, 62.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s1.GetComponent<EnemyShooterAI16> ().id = 3;
						s1.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s1.transform.position);
						GameObject s2 = Instantiate (shooter, new Vector3 (128.5f, 23f, 59.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s2.GetComponent<EnemyShooterAI16> ().id = 3;
						s2.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s2.transform.position);
						GameObject s3 = Instantiate (shooter, new Vector3 (149.5f, 23f, 62.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s3.GetComponent<EnemyShooterAI16> ().id = 3;
						s3.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s3.transform.position);
						GameObject s4 = Instantiate (shooter, new Vector3 (186.5f, 30f, 66.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s4.GetComponent<EnemyShooterAI16> ().id = 3;
						s4.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s4.transform.position);
						GameObject s5 = Instantiate (shooter, new Vector3 (145.5f, 30f, 218.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s5.GetComponent<EnemyShooterAI16> ().id = 3;
						s5.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s5.transform.position);

						GameObject b6 = Instantiate (builder, new Vector3 (167.5f, 24f, 106.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b6.GetComponent<EnemyBuilderAI16> ().id = 2;
						b6.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b6.transform.position);
						GameObject s6 = Instantiate (shooter, new Vector3 (160.5f, 24f, 104.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s6.GetComponent<EnemyShooterAI16> ().id = 3;
						s6.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s6.transform.position);
						GameObject s7 = Instantiate (shooter, new Vector3 (141.5f, 24f, 104.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s7.GetComponent<EnemyShooterAI16> ().id = 3;
						s7.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s7.transform.position);
						break;
					// Island 42 has no trader or shaman; its fixed layout is four builders and one
					// shooter.
					case 42:
						enabled=false;
						GameObject b7 = Instantiate (builder, new Vector3 (178.5f, 21f, 176.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b7.GetComponent<EnemyBuilderAI16> ().id = 2;
						b7.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b7.transform.position);
						GameObject b8 = Instantiate (builder, new Vector3 (178.5f, 21f, 172.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b8.GetComponent<EnemyBuilderAI16> ().id = 2;
						b8.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b8.transform.position);
						GameObject b9 = Instantiate (builder, new Vector3 (176.5f, 21f, 171.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b9.GetComponent<EnemyBuilderAI16> ().id = 2;
						b9.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b9.transform.position);
						
						GameObject b10 = Instantiate (builder, new Vector3 (171.5f, 21f, 171.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						b10.GetComponent<EnemyBuilderAI16> ().id = 2;
						b10.transform.name = builder.transform.name;
						print ("Spawn:   " + builder.transform.name + "    " + b10.transform.position);
						GameObject s8 = Instantiate (shooter, new Vector3 (194.5f, 29f, 177.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
						s8.GetComponent<EnemyShooterAI16> ().id = 3;
						s8.transform.name = shooter.transform.name;
						print ("Spawn:   " + shooter.transform.name + "    " + s8.transform.position);
						break;
						
					default:
						
						break;
					}
					// Returning skips the load loop, so the positions in an expired save are never
					// used.
					return;
				}

			}
			else
			{
				// No day suffix means the save was written while the flag was off. Positions are
				// restored, and the next save will again have no suffix.
				TraderAI18.Utok = false;
			}
			// Every entry must have four '#' fields, or indexing or parsing throws. float.Parse
			// uses the invariant culture, and so does the float formatting in GetTraders. Positions
			// round-trip under any system number format.
			for(int i=0;i<traders.Length;i++)
			{
				string[] trad=traders[i].Split('#');
				int ID = int.Parse(trad[0]);
				float posX= float.Parse(trad[1], CultureInfo.InvariantCulture);
				float posY = float.Parse(trad[2], CultureInfo.InvariantCulture);
				float posZ = float.Parse(trad[3], CultureInfo.InvariantCulture);
				Spawn(ID,new Vector3(posX,posY,posZ));
			}
			// Cleared after use. If the component is enabled again, Update takes the empty-string
			// path and spawns the fixed layout.
			loadTradersStr=string.Empty;
		}
		else
		{
			// No save for this slot: the full fixed layout is spawned on islands 18 and 42, with
			// both trader and shaman on 18, and nothing on any other island.
			TraderAI18.Utok = false;
			switch (GameManager.GetIslandID()) {
			case 18:
				enabled=false;
				// Trader and shaman face yaw 180 like every fixed spawn and get ids 1 and 4, the
				// same values Spawn dispatches on and GetTraders writes out.
				GameObject trad =Instantiate(trader,new Vector3(149.5f,22f,125.5f),Quaternion.Euler(0,180,0)) as GameObject;
				trad.GetComponent<TraderAI18>().id = 1;
				trad.transform.name = trader.transform.name;
				print ("Spawn:   " + trader.transform.name + "    "+trad.transform.position);

				GameObject sham =Instantiate(shaman,new Vector3(136.5f,23f,75.5f),Quaternion.Euler(0,180,0)) as GameObject;
				sham.GetComponent<TraderAI18>().id = 4;
				sham.transform.name = shaman.transform.name;
				print ("Spawn:   " + shaman.transform.name + "    "+sham.transform.position);



			GameObject b1 = Instantiate (builder, new Vector3 (119.5f, 22f, 88.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b1.GetComponent<EnemyBuilderAI16> ().id = 2;
			b1.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b1.transform.position);
			GameObject b2 = Instantiate (builder, new Vector3 (123.5f, 23f, 66.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b2.GetComponent<EnemyBuilderAI16> ().id = 2;
			b2.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b2.transform.position);
			GameObject b3 = Instantiate (builder, new Vector3 (154.5f, 21f, 84.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b3.GetComponent<EnemyBuilderAI16> ().id = 2;
			b3.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b3.transform.position);
			GameObject b4 = Instantiate (builder, new Vector3 (154.5f, 21f, 90.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b4.GetComponent<EnemyBuilderAI16> ().id = 2;
			b4.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b4.transform.position);
			GameObject b5 = Instantiate (builder, new Vector3 (106.5f, 31f, 170.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b5.GetComponent<EnemyBuilderAI16> ().id = 2;
			b5.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b5.transform.position);
			
			GameObject s1 = Instantiate (shooter, new Vector3 (93.5f, 29f, 62.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s1.GetComponent<EnemyShooterAI16> ().id = 3;
			s1.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s1.transform.position);
			GameObject s2 = Instantiate (shooter, new Vector3 (128.5f, 23f, 59.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s2.GetComponent<EnemyShooterAI16> ().id = 3;
			s2.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s2.transform.position);
			GameObject s3 = Instantiate (shooter, new Vector3 (149.5f, 23f, 62.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s3.GetComponent<EnemyShooterAI16> ().id = 3;
			s3.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s3.transform.position);
			GameObject s4 = Instantiate (shooter, new Vector3 (186.5f, 30f, 66.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s4.GetComponent<EnemyShooterAI16> ().id = 3;
			s4.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s4.transform.position);
			GameObject s5 = Instantiate (shooter, new Vector3 (145.5f, 30f, 218.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s5.GetComponent<EnemyShooterAI16> ().id = 3;
			s5.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s5.transform.position);
			
			GameObject b6 = Instantiate (builder, new Vector3 (167.5f, 24f, 106.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			b6.GetComponent<EnemyBuilderAI16> ().id = 2;
			b6.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b6.transform.position);
			GameObject s6 = Instantiate (shooter, new Vector3 (160.5f, 24f, 104.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s6.GetComponent<EnemyShooterAI16> ().id = 3;
			s6.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s6.transform.position);
			GameObject s7 = Instantiate (shooter, new Vector3 (141.5f, 24f, 104.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
			s7.GetComponent<EnemyShooterAI16> ().id = 3;
			s7.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + s7.transform.position);
			break;
			case 42:
				enabled=false;
				GameObject b7 = Instantiate (builder, new Vector3 (178.5f, 21f, 176.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
				b7.GetComponent<EnemyBuilderAI16> ().id = 2;
				b7.transform.name = builder.transform.name;
				print ("Spawn:   " + builder.transform.name + "    " + b7.transform.position);
				GameObject b8 = Instantiate (builder, new Vector3 (178.5f, 21f, 172.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
				b8.GetComponent<EnemyBuilderAI16> ().id = 2;
				b8.transform.name = builder.transform.name;
				print ("Spawn:   " + builder.transform.name + "    " + b8.transform.position);
				GameObject b9 = Instantiate (builder, new Vector3 (176.5f, 21f, 171.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
				b9.GetComponent<EnemyBuilderAI16> ().id = 2;
				b9.transform.name = builder.transform.name;
				print ("Spawn:   " + builder.transform.name + "    " + b9.transform.position);
				
				GameObject b10 = Instantiate (builder, new Vector3 (171.5f, 21f, 171.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
				b10.GetComponent<EnemyBuilderAI16> ().id = 2;
				b10.transform.name = builder.transform.name;
				print ("Spawn:   " + builder.transform.name + "    " + b10.transform.position);
				GameObject s8 = Instantiate (shooter, new Vector3 (194.5f, 29f, 177.5f), Quaternion.Euler (0, 180, 0)) as GameObject;
				s8.GetComponent<EnemyShooterAI16> ().id = 3;
				s8.transform.name = shooter.transform.name;
				print ("Spawn:   " + shooter.transform.name + "    " + s8.transform.position);
				break;

			default:
			
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Recreates one saved entry from its id: 1 is trader, 2 builder, 3 shooter and 4 shaman, and
	/// any other id spawns nothing. The id is written back to the clone's AI component so that
	/// GetTraders saves it under the same id; the load loop in Update calls this once per entry.
	/// </summary>
	public void Spawn(int id,Vector3 pos)
	{
		if (id == 1) {
			GameObject trad = Instantiate (trader, pos, new Quaternion (0, 0, 0, 0)) as GameObject;
			trad.GetComponent<TraderAI18> ().id = 1;
			trad.transform.name = trader.transform.name;
			print ("Spawn:   " + trader.transform.name + "    " + trad.transform.position);
			return;
		}
		if (id == 2) {
			GameObject b = Instantiate (builder, pos, new Quaternion (0, 0, 0, 0)) as GameObject;
			b.GetComponent<EnemyBuilderAI16> ().id = 2;
			b.transform.name = builder.transform.name;
			print ("Spawn:   " + builder.transform.name + "    " + b.transform.position);
			return;
		}
		if (id == 3) {
			GameObject sh = Instantiate (shooter, pos, new Quaternion (0, 0, 0, 0)) as GameObject;
			sh.GetComponent<EnemyShooterAI16> ().id = 3;
			sh.transform.name = shooter.transform.name;
			print ("Spawn:   " + shooter.transform.name + "    " + sh.transform.position);
			return;
		}
		if (id == 4) {
			GameObject trad = Instantiate (shaman, pos, new Quaternion (0, 0, 0, 0)) as GameObject;
			// For id 4 the shaman clone is read for both an EnemyShooterAI16 and a TraderAI18, so
			// it needs both components or this throws.
			trad.GetComponent<EnemyShooterAI16> ().id = 4;
			trad.GetComponent<TraderAI18> ().id = 4;
			trad.transform.name = shaman.transform.name;
			print ("Spawn:   " + shaman.transform.name + "    " + trad.transform.position);
			return;
		}
	}
	
	/// <summary>
	/// Builds the save string for the live characters: entries "id#x#y#z" joined by commas, with
	/// trader-tagged objects first, then builders, then shooters. Example: a trader at (149.5, 22,
	/// 125.5) and one builder at (119.5, 22, 88.5) on day 5 with the flag set give
	/// "1#149.5#22#125.5,2#119.5#22#88.5@6".
	/// </summary>
	public string GetTraders()
	{
		string sjson = string.Empty;
		// Islands 24 and 16 save an empty string, which Update treats as no save.
		if (GameManager.GetIslandID() == 24 || GameManager.GetIslandID() == 16) {
			return sjson;
		}
		GameObject trader1 = null ;
		// FindGameObjectWithTag returns at most one object per tag, so at most one character under
		// each of these two tags is saved.
		trader1 = GameObject.FindGameObjectWithTag ("trader2");
		GameObject trader2 = null ;
		trader2 = GameObject.FindGameObjectWithTag ("trader3");
		GameObject[] builders = null;
		builders = GameObject.FindGameObjectsWithTag ("builder16");
		GameObject[] shooters = null; 
		shooters = GameObject.FindGameObjectsWithTag ("shooter16");
		// Unity's bool test is false for a missing or destroyed object, and characters flagged
		// kaput are left out of the save.
		if (trader1 && !trader1.GetComponent<TraderAI18> ().kaput) {
			sjson = sjson + trader1.GetComponent<TraderAI18> ().id + "#" + trader1.transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+trader1.transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+trader1.transform.position.z.ToString(CultureInfo.InvariantCulture);
		}
		if (trader2 && !trader2.GetComponent<TraderAI18> ().kaput) {
			
			// A comma goes before every entry but the first, so the list has no leading or
			// trailing separator.
			if(sjson.Length > 0){sjson+=",";}
			
			sjson=sjson + trader2.GetComponent<TraderAI18> ().id + "#" + trader2.transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+trader2.transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+trader2.transform.position.z.ToString(CultureInfo.InvariantCulture);
		}
		
		// Each live builder and shooter is written with the id stored on its own AI component,
		// which Spawn later dispatches on.
		for (int i=0; i<builders.Length; i++) {
			if (builders [i] && !builders [i].GetComponent<EnemyBuilderAI16> ().kaput) {
				if(sjson.Length > 0){sjson+=",";}
				
				sjson=sjson+builders[i].GetComponent<EnemyBuilderAI16>().id+"#"+builders[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+builders[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+builders[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		
		for (int i=0; i<shooters.Length; i++) {
			if (shooters [i] && !shooters [i].GetComponent<EnemyShooterAI16> ().kaput) {
				if(sjson.Length > 0){sjson+=",";}
				
				sjson=sjson + shooters[i].GetComponent<EnemyShooterAI16>().id +"#"+shooters[i].transform.position.x.ToString(CultureInfo.InvariantCulture)+"#"+shooters[i].transform.position.y.ToString(CultureInfo.InvariantCulture)+"#"+shooters[i].transform.position.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		
		// The suffix is the current day plus one, so Update restores these positions when loading
		// on the same or the next day. It is added only while the flag is set and only to a
		// non-empty list.
		if (sjson != string.Empty && TraderAI18.Utok) {
			sjson = sjson + "@" + (FindObjectOfType<DayNight> ().GetDays () + 1);
		}

		// An empty list becomes the marker that makes Update spawn nothing, instead of the empty
		// string that would bring back the fixed layout.
		if (sjson == string.Empty) {
			sjson="vyhubeny";
		}
		print (sjson);
		return sjson;
	}
}
