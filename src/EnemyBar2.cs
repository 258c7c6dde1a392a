/*
 * Draws one health panel that faces a camera each frame. Init stores the creature script and
 * camera and, outside survival, picks a spawner icon. UpdateBar takes an HP fraction from
 * EnemyBar, resizes and recolours the bar and, in survival, sets a pet icon. Init must come before
 * Update, which reads the stored target.
 */
using UnityEngine;

	public class EnemyBar2 : MonoBehaviour
	{
		// ovladane v scripte EnemyBar
		public GameObject bar; // zelena lista
		// SP ikony
		public GameObject backgroundBar;
		public GameObject iconBar;

		Transform target;
		Component comp;

		// defaultna sirka bar
		float d;

		/// <summary>
		/// Textures indexed by UpdateCrativeIcon (0 spawner, 1 other) and by the pet indices chosen
		/// in UpdateSurvivalIcon.
		/// </summary>
		public Texture2D[] icons = null;

		void Start()
		{
			// Full bar width; the widths and offsets in UpdateBar are fractions of it.
			d = bar.transform.localScale.x;

			// skrytie zelenej listy v csh
			if ( !GameManager.survival )
				bar.GetComponent<Renderer>().enabled = false;
		}

		public void Init(Component comp, Transform target)
		{
			this.comp = comp;
			this.target = target;

			UpdateCrativeIcon();
		}

		void Update()
		{
			// pozri sa na hraca
			if ( target.gameObject )
				transform.LookAt(target);
		}
	
		/// <summary>
		/// HP is a fraction clamped only from below. With 0.25, the x scale becomes 0.25d and the
		/// centre moves to 0.375d, so a bar centred at 0 keeps its right edge at 0.5d and loses
		/// width from the left. A 0/0 fraction arrives as NaN, and the IsNaN checks turn it into 0.
		/// </summary>
		public void UpdateBar(float HP)
		{
			if ( HP < 0 )
				HP = 0;
			
			// hornu listu posuniem doprava
			Vector3 p = bar.transform.localPosition;
			p.x = (d - d*HP) * 0.5f;
			p.x = float.IsNaN(p.x) ? 0 : p.x;
			bar.transform.localPosition = p;

			// upravi sirku zelenej listy
			Vector3 s = bar.transform.localScale;
			s.x = d * HP;
			s.x = float.IsNaN(s.x) ? 0 : s.x;
			bar.transform.localScale = s;

			// menime farbu barov podla HP
			float factorZelena = (0.75f - Mathf.Max(0.25f, Mathf.Min(0.75f, HP)))*2;
			float factorCervena = (Mathf.Max(0.25f, Mathf.Min(0.75f, HP)) - 0.25f)*2;
			bar.GetComponent<Renderer>().sharedMaterial.color = new Color(factorZelena,factorCervena,0);

			UpdateSurvivalIcon();
		}

		/// <summary>
		/// Reading material gives this renderer its own material copy, which OnDestroy later
		/// removes.
		/// </summary>
		void UpdateCrativeIcon() // 0 - spawner, 1 - ostatne
		{
			if ( GameManager.survival || !iconBar || icons == null )
				return;

			bool isSpawner = false;

			if ( comp is MobAIOld )
				isSpawner = ((MobAIOld) comp).spawner;
			else if ( comp is MonkeyAI )
				isSpawner = ((MonkeyAI) comp).spawner;
			else if ( comp is BunnyAI )
				isSpawner = ((BunnyAI) comp).spawner;
			else if ( comp is GorillaAI )
				isSpawner = ((GorillaAI) comp).spawner;
			else if ( comp is ScorpionAI )
				isSpawner = ((ScorpionAI) comp).spawner;

			if ( icons.Length > 1 ) {
				Renderer r = iconBar.GetComponent<Renderer>();
				if ( r )
					r.material.mainTexture = isSpawner ? icons[0] : icons[1];
			}
		}

		// ikona pre survival - len pre pet
		void UpdateSurvivalIcon()
		{
			// Only a pet MobAIOld or MonkeyAI shows an icon, chosen by Inventory.petUpgrade; a
			// MobAIOld pet at upgrade 0 uses icons[5] for id 1 and icons[3] otherwise. An upgrade
			// outside 0–2 leaves index 0, and any non-pet case hides the icon and returns.
			if ( !GameManager.survival || !iconBar || icons == null )
				return;

			// urcenie ikony podla triedy
			int i = 0;

			// len zvieratka
			if ( comp is MobAIOld ) {
				MobAIOld c = (MobAIOld) comp;

				if ( c.IsPet ) {
					switch ( Inventory.petUpgrade ) {
					case 0: i = (c.id == 1 ? 5 : 3); break;
					case 1: i = 2; break;
					case 2: i = 4; break;
					}
				} else {
					if ( iconBar.activeSelf )
						iconBar.SetActive(false);

					return;
				}
			}
			else if ( comp is MonkeyAI ) {
				MonkeyAI c = (MonkeyAI) comp;

				if ( c.IsPet ) {
					switch ( Inventory.petUpgrade ) {
					case 0: i = 3; break;
					case 1: i = 2; break;
					case 2: i = 4; break;
					}
				} else {
					if ( iconBar.activeSelf )
						iconBar.SetActive(false);

					return;
				}
			}
			else {
				if ( iconBar.activeSelf )
					iconBar.SetActive(false);

				return;
			}

			// podla pola sa nastavi template
			if ( icons.Length > i ) {
				Renderer r = iconBar.GetComponent<Renderer>();

				// Comparing first avoids reassigning the texture every frame.
				if ( r && r.sharedMaterial.mainTexture != icons[i] )
					r.sharedMaterial.mainTexture = icons[i];
			}

			if ( !iconBar.activeSelf )
				iconBar.SetActive(true);
		}

		// vymazanie instancie matoriralu ak sa scena zmeni
		void OnDestroy()
		{
			// Only materials whose name contains Instance are destroyed, which covers the
			// per-renderer copy from UpdateCrativeIcon.
			if ( iconBar ) {
				Renderer r = iconBar.GetComponent<Renderer>();
				if ( r && r.sharedMaterial && r.sharedMaterial.name.Contains("Instance") )
					Destroy(r.sharedMaterial);
			}
		}
	}
