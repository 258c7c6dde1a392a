/*
 * Keeps a health bar over a creature in step with that creature's HP. Start finds which of a fixed
 * set of AI or life scripts sits on the parent and stores its index in scrId. After that, GetHP
 * and GetmaxHP read the matching field through a cast. Each display panel has its own countdown:
 * sp in single player, mp_gp and mp_tv in multiplayer. Update refreshes a panel while its
 * countdown runs, then fades it out, and Hide deactivates it. ShowBar restarts the single-player
 * countdown on a hit, and UpdateBar sends the HP fraction to the EnemyBar2 on each child panel.
 */
using UnityEngine;

	public class EnemyBar : MonoBehaviour
	{
		int scrId = -1; // 0 = EagleAI, 1 = EnemyAI, 2 = EnemyBuilderAI...
		/// <summary>
		/// The script matched on the parent, set once in Start and cast back by GetHP and GetmaxHP
		/// according to scrId.
		/// </summary>
		Component comp;

		/// <summary>
		/// Countdowns in seconds for the sp, mp_gp and mp_tv panels, in that order; a panel is
		/// refreshed only while its value is above zero.
		/// </summary>
		float time0 = 0f;
		float time1 = 0f;
		float time2 = 0f;

		/// <summary>
		/// HP seen at the last redraw; starting at -1 makes the first UpdateBar redraw unless HP is
		/// exactly -1.
		/// </summary>
		float lastHP = -1;
		/// <summary>
		/// HP that counts as a full bar; the fraction sent to the panels is lastHP / maxHP.
		/// </summary>
		float maxHP = -1;

		public GameObject mp_gp;
		public GameObject mp_tv;
		public GameObject sp;

		// for pets
		Transform parent;
		/// <summary>
		/// Pet status (parent equals Inventory.opica) and pet upgrade seen at the last redraw; a
		/// change in either forces a redraw even when HP is unchanged.
		/// </summary>
		bool IsPet = false;
		int petUpgrade = -1;

		void Awake()
		{
			// ochrana pred vytvorenim baru na pet v TV testovacej hre
			if ( GameManager.mpl && GameManager.mpmode == 0 && transform.parent.tag == "Player" ) {
				// In multiplayer with mpmode 0, a bar placed under an object tagged Player is
				// removed at once, and the return keeps the rest of Awake from touching it.
				DestroyImmediate(gameObject);
				return;
			}

			gameObject.tag = "enemyBar";

			// pre pet vyberiem parenta
			if ( transform.parent ) {
				// Between Awake and Start the bar sits at the scene root; Start puts it back under
				// this saved parent.
				parent = transform.parent;
				transform.parent = null;
				transform.name = "ZZZ_" +transform.name;
			}
		}

		void Start()
		{
			if ( parent )
				transform.parent = parent;

			// Zeroing the local pose after re-attaching places the bar at the parent's origin with
			// the parent's rotation.
			transform.localPosition = Vector3.zero;
			transform.localEulerAngles = Vector3.zero;

			// vyhladanie komponenty - Eagle
			if ( transform.parent.GetComponent<EagleAI>() ) {
				// Order matters: the first script found on the parent wins, so a parent with
				// several of these keeps the earliest in this chain; index 12 is never assigned,
				// and if nothing matches scrId stays -1.
				scrId = 0;
				comp = transform.parent.GetComponent<EagleAI>();
			}
			// vyhladanie komponenty - MobAI
			else if ( transform.parent.GetComponent<EnemyAI>() ) {
				scrId = 1;
				comp = transform.parent.GetComponent<EnemyAI>();
			}
			else if ( transform.parent.GetComponent<EnemyBuilderAI>() ) {
				scrId = 2;
				comp = transform.parent.GetComponent<EnemyBuilderAI>();
			}
			else if ( transform.parent.GetComponent<EnemyBuilderAI16>() ) {
				scrId = 3;
				comp = transform.parent.GetComponent<EnemyBuilderAI16>();
			}
			else if ( transform.parent.GetComponent<EnemyBuilderNight1AI>() ) {
				scrId = 4;
				comp = transform.parent.GetComponent<EnemyBuilderNight1AI>();
			}
			else if ( transform.parent.GetComponent<EnemyBuilderNight2AI>() ) {
				scrId = 5;
				comp = transform.parent.GetComponent<EnemyBuilderNight2AI>();
			}
			else if ( transform.parent.GetComponent<TraderAI>() ) {
				scrId = 6;
				comp = transform.parent.GetComponent<TraderAI>();
			}
			else if ( transform.parent.GetComponent<TraderAI16>() ) {
				scrId = 7;
				comp = transform.parent.GetComponent<TraderAI16>();
			}
			else if ( transform.parent.GetComponent<TraderAI18>() ) {
				scrId = 8;
				comp = transform.parent.GetComponent<TraderAI18>();
			}
			else if ( transform.parent.GetComponent<EnemyShooterAI>() ) {
				scrId = 9;
				comp = transform.parent.GetComponent<EnemyShooterAI>();
			}
			else if ( transform.parent.GetComponent<EnemyShooterAI16>() ) {
				scrId = 10;
				comp = transform.parent.GetComponent<EnemyShooterAI16>();
			}
			else if ( transform.parent.GetComponent<EnemyShooterNightAI>() ) {
				scrId = 11;
				comp = transform.parent.GetComponent<EnemyShooterNightAI>();
			}
			else if ( transform.parent.GetComponent<MobAIOld>() ) {
				scrId = 13;
				comp = transform.parent.GetComponent<MobAIOld>();
			}
			else if ( transform.parent.GetComponent<MonkeyAI>() ) {
				scrId = 14;
				comp = transform.parent.GetComponent<MonkeyAI>();
			}
			else if ( transform.parent.GetComponent<RayaAI>() ) {
				scrId = 15;
				comp = transform.parent.GetComponent<RayaAI>();
			}
			else if ( transform.parent.GetComponent<SharkAI>() ) {
				scrId = 16;
				comp = transform.parent.GetComponent<SharkAI>();
			}
			else if ( transform.parent.GetComponent<SpiderMotherAI>() ) {
				scrId = 17;
				comp = transform.parent.GetComponent<SpiderMotherAI>();
			}
			else if ( transform.parent.GetComponent<SquidAI>() ) {
				scrId = 18;
				comp = transform.parent.GetComponent<SquidAI>();
			}
			else if ( transform.parent.GetComponent<VillagerAI>() ) {
				scrId = 19;
				comp = transform.parent.GetComponent<VillagerAI>();
			}
            else if (transform.parent.GetComponent<VillagerOAI>()) {
                scrId = 20;
                comp = transform.parent.GetComponent<VillagerOAI>();
            }
            else if (transform.parent.GetComponent<ScorpionAI>()) {
                scrId = 21;
                comp = transform.parent.GetComponent<ScorpionAI>();
            }
            else if (transform.parent.GetComponent<ScorpionMotherAI>()) {
                scrId = 22;
                comp = transform.parent.GetComponent<ScorpionMotherAI>();
            }
            else if (transform.parent.GetComponent<Stats>()) {
                scrId = 23;
                comp = transform.parent.GetComponent<Stats>();
            } else if ( transform.parent.GetComponent<EnemyBuilderNight3AI>() ) {
				scrId = 24;
				comp = transform.parent.GetComponent<EnemyBuilderNight3AI>();
			} else if ( transform.parent.GetComponent<AztecWomanTraderAI>() ) {
				scrId = 25;
				comp = transform.parent.GetComponent<AztecWomanTraderAI>();
			} else if ( transform.parent.GetComponent<AztecAI>() ) {
				scrId = 26;
				comp = transform.parent.GetComponent<AztecAI>();
			} else if ( transform.parent.GetComponent<AztecBuilderAI>() ) {
				scrId = 27;
				comp = transform.parent.GetComponent<AztecBuilderAI>();
			} else if ( transform.parent.GetComponent<AztecShooterAI>() ) {
				scrId = 28;
				comp = transform.parent.GetComponent<AztecShooterAI>();
			} else if ( transform.parent.GetComponent<EnemyNightBossAI>() ) {
				scrId = 29;
				comp = transform.parent.GetComponent<EnemyNightBossAI>();
			} else if ( transform.parent.GetComponent<GorillaAI>() ) {
				scrId = 30;
				comp = transform.parent.GetComponent<GorillaAI>();
			} else if ( transform.parent.GetComponent<XavierAI>() ) {
				scrId = 31;
				comp = transform.parent.GetComponent<XavierAI>();
			} else if ( transform.parent.GetComponent<BunnyAI>() ) {
				scrId = 32;
				comp = transform.parent.GetComponent<BunnyAI>();
			} else if ( transform.parent.GetComponent<TrapLife>() ) {
                scrId = 33;
                comp = transform.parent.GetComponent<TrapLife>();
            } else if ( transform.parent.GetComponent<KrakenAI>() ) {
                // Index 34 is the one whose countdowns Update never reduces.
                scrId = 34;
                comp = transform.parent.GetComponent<KrakenAI>();
            }

			// Read after scrId is known; for every index but 13, 14 and 33 this is the current HP,
			// so whatever HP the parent has at Start counts as a full bar.
			maxHP = GetmaxHP();

			// spravne rozdelenie panelov pre multiplayer a singleplayer
			if ( GameManager.mpl ) {
				// Multiplayer keeps mp_gp and mp_tv, and only mp_gp gets the camera and script
				// here; the 0.01 s countdowns make both panels refresh on the first playing frame
				// and then start fading.
				Destroy(sp);

				if ( mp_gp )
					mp_gp.GetComponent<EnemyBar2>().Init(comp, GameObject.Find("Main Camera GP").transform);

				// docasne na cast 0.01 sec.
				time1 = time2 = 0.01f;
			} else {
				// Single player keeps only sp, pointed at the same camera, with the same short
				// first countdown.
				Destroy(mp_gp);
				Destroy(mp_tv);
				sp.GetComponent<EnemyBar2>().Init(comp, GameObject.Find("Main Camera GP").transform);

				// docasne na cast 0.01 sec.
				time0 = 0.01f;
			}
		}

		void Update()
		{
			// While the game isn't playing or is paused, nothing runs, not even the countdowns, so
			// the panels hold their state.
			if ( !GameState.IsPlaying || GameState.IsPause )
				return;

			// Each block below does this for its own panel. After ShowBar sets time0 to 3, each
			// frame subtracts Time.deltaTime and calls UpdateBar. On the frame time0 reaches zero
			// or below, every child of sp fades to alpha 0 over 0.3 s, and only the first child's
			// tween calls Hide(0) when done. The next frame fails the outer test, so the fade
			// starts once. For index 34 the value is never reduced, so the panel keeps refreshing.
			if ( time0 > 0f && sp ) {
				// odmenit cas pre Kraken (appear a disappear sa vykonava v scripte)
				if ( scrId != 34 )
					time0 -= Time.deltaTime;

				// cas vyprsal
				if ( time0 <= 0f ) {
					for ( int c=0; c<sp.transform.childCount; c++ ) {
						if ( c == 0 )
							iTween.ColorTo(sp.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f, "oncomplete","Hide","oncompleteparams",0, "oncompletetarget",gameObject));
						else
							iTween.ColorTo(sp.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f));
					}
				}
				// update baru
				else {
					// UpdateBar runs each frame here but skips work unless HP or pet state
					// changed.
					UpdateBar();
				}
			}

			// Same pattern for mp_gp, closed by Hide(1).
			if ( time1 > 0f && mp_gp ) {
				// odmenit cas pre Kraken (appear a disappear sa vykonava v scripte)
				if ( scrId != 34 )
					time1 -= Time.deltaTime;

				// cas vyprsal
				if ( time1 <= 0f ) {
					for ( int c=0; c<mp_gp.transform.childCount; c++ ) {
						if ( c == 0 )
							iTween.ColorTo(mp_gp.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f, "oncomplete","Hide","oncompleteparams",1, "oncompletetarget",gameObject));
						else
							iTween.ColorTo(mp_gp.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f));
					}
				}
				// update baru
				else {
					UpdateBar();
				}
			}
				
			// Same pattern for mp_tv, closed by Hide(2).
			if ( time2 > 0f && mp_tv ) {
				// odmenit cas pre Kraken (appear a disappear sa vykonava v scripte)
				if ( scrId != 34 )
					time2 -= Time.deltaTime;

				// cas vyprsal
				if ( time2 <= 0f ) {
					for ( int c=0; c<mp_tv.transform.childCount; c++ ) {
						if ( c == 0 )
							iTween.ColorTo(mp_tv.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f, "oncomplete","Hide","oncompleteparams",2, "oncompletetarget",gameObject));
						else
							iTween.ColorTo(mp_tv.transform.GetChild(c).gameObject, iTween.Hash("a",0f, "time",0.3f));
					}
				}
				// update baru
				else {
					UpdateBar();
				}
			}
		}

		/// <summary>
		/// MobAIOld, MonkeyAI and TrapLife have their own maximum field; every other index falls
		/// back to GetHP.
		/// </summary>
		float GetmaxHP()
		{
			// raster ma maxHP
			if ( scrId == 13 )
				return ((MobAIOld) comp).maxHP;
			// opica ma maxHP
			else if ( scrId == 14 )
				return ((MonkeyAI) comp).maxHP;
			// Trap ma maxHP
			else if ( scrId == 33 )
				return ((TrapLife) comp).maxLife;
			// kazdy dalsi ma maxHP = HP
			else
				return GetHP();
		}

		/// <summary>
		/// Maps scrId back to its concrete type and reads HP, or life for TrapLife; an unmatched
		/// index such as -1 yields 0, which UpdateBar treats as a dead target.
		/// </summary>
		float GetHP()
		{
			if ( scrId == 0 )
				return ((EagleAI) comp).HP;
			else if ( scrId == 1 )
				return ((EnemyAI) comp).HP;
			else if ( scrId == 2 )
				return ((EnemyBuilderAI) comp).HP;
			else if ( scrId == 3 )
				return ((EnemyBuilderAI16) comp).HP;
			else if ( scrId == 4 )
				return ((EnemyBuilderNight1AI) comp).HP;
			else if ( scrId == 5 )
				return ((EnemyBuilderNight2AI) comp).HP;
			else if ( scrId == 6 )
				return ((TraderAI) comp).HP;
			else if ( scrId == 7 )
				return ((TraderAI16) comp).HP;
			else if ( scrId == 8 )
				return ((TraderAI18) comp).HP;
			else if ( scrId == 9 )
				return ((EnemyShooterAI) comp).HP;
			else if ( scrId == 10 )
				return ((EnemyShooterAI16) comp).HP;
			else if ( scrId == 11 )
				return ((EnemyShooterNightAI) comp).HP;
			else if ( scrId == 13 )
				return ((MobAIOld) comp).HP;
			else if ( scrId == 14 )
				return ((MonkeyAI) comp).HP;
			else if ( scrId == 15 )
				return ((RayaAI) comp).HP;
			else if ( scrId == 16 )
				return ((SharkAI) comp).HP;
			else if ( scrId == 17 )
				return ((SpiderMotherAI) comp).HP;
			else if ( scrId == 18 )
				return ((SquidAI) comp).HP;
			else if ( scrId == 19 )
				return ((VillagerAI) comp).HP;
            else if (scrId == 20)
                return ((VillagerOAI) comp).HP;
            else if (scrId == 21)
                return ((ScorpionAI) comp).HP;
            else if (scrId == 22)
                return ((ScorpionMotherAI) comp).HP;
            else if (scrId == 23)
                return ((Stats) comp).HP;
            else if ( scrId == 24 )
				return ((EnemyBuilderNight3AI) comp).HP;
			else if ( scrId == 25 )
				return ((AztecWomanTraderAI) comp).HP;
			else if ( scrId == 26 )
				return ((AztecAI) comp).HP;
			else if ( scrId == 27 )
				return ((AztecBuilderAI) comp).HP;
			else if ( scrId == 28 )
				return ((AztecShooterAI) comp).HP;
			else if ( scrId == 29 )
				return ((EnemyNightBossAI) comp).HP;
			else if ( scrId == 30 )
				return ((GorillaAI) comp).HP;
			else if ( scrId == 31 )
				return ((XavierAI) comp).HP;
			else if ( scrId == 32 )
				return ((BunnyAI) comp).HP;
			else if ( scrId == 33 )
				return ((TrapLife) comp).life;
            else if (scrId == 34)
                return ((KrakenAI) comp).HP;
			else
				return 0;
		}

		/// <summary>
		/// Refreshes first. For a living target with playerGP true, it then gives sp a 3 s
		/// countdown, so the bar stays up 3 s after the last such hit; otherwise only the refresh
		/// happens.
		/// </summary>
		public void ShowBar(bool playerGP) // posledny hit - gamepad, TV
		{
			UpdateBar();
			if ( lastHP <= 0f || !playerGP ) // ak nie je kus, alebo ak je true ukazat aj gamepadovy panel - ak je false, tak to spravi touch panel
				return;

			// The fade-in happens only when the countdown had run out; a hit during an active
			// countdown just extends it.
			if ( time0 <= 0f && sp ) {
				sp.SetActive(true);
				for ( int c=0; c<sp.transform.childCount; c++ )
					iTween.ColorTo(sp.transform.GetChild(c).gameObject, iTween.Hash("a",1f, "time",0.3f));
			}
			time0 = 3f;
		}

		/// <summary>
		/// Target of the iTween oncomplete callbacks in Update; i picks the panel (0 sp, 1 mp_gp, 2
		/// mp_tv), and destroyed panels are skipped by the null checks.
		/// </summary>
		public void Hide(int i)
		{
			if ( i == 0 && sp )
				sp.SetActive(false);
			else if ( i == 1 && mp_gp )
				mp_gp.SetActive(false);
			else if ( i == 2 && mp_tv )
				mp_tv.SetActive(false);
		}

		/// <summary>
		/// Redraws only when HP, pet status or, for the pet, Inventory.petUpgrade differs from the
		/// cached values. Each child panel gets lastHP / maxHP only in survival; with maxHP 40 and
		/// hp 10 it gets 0.25.
		/// </summary>
		void UpdateBar()
		{
			float hp = GetHP();

			// aby sa to aktualizovalo len vtedy, ked sa zmeni HP
			if ( hp != lastHP || IsPet != (Inventory.opica == comp.gameObject) || ( (Inventory.opica == comp.gameObject) && petUpgrade != Inventory.petUpgrade ) ) {
				lastHP = hp;

				// ak je to pet, aktualizujeme aj upgrade
				IsPet = (Inventory.opica == comp.gameObject);
				if ( IsPet )
					petUpgrade = Inventory.petUpgrade;


				// update baru
				for ( int c=0; c<transform.childCount; c++ ) {

					// update ikony na SP baru
					if ( GameManager.survival )
						transform.GetChild(c).GetComponent<EnemyBar2>().UpdateBar(lastHP / maxHP);

					// ak HP klesne na 0 a neni to player (moze to byt pet), tak skryizme panely
					if ( lastHP <= 0f ) {
						// At zero HP all countdowns stop, and each panel's children fade to alpha
						// 0 over 0.2 s with no Hide callback, so the panels stay active but
						// transparent.
						time0 = time1 = time2 = 0f;

						for ( int s=0; s<transform.GetChild(c).childCount; s++ )
							iTween.ColorTo(transform.GetChild(c).GetChild(s).gameObject, iTween.Hash("a",0f, "time",0.2f));
					}
				}
			}
		}
	}
