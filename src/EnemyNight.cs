using UnityEngine;

	// ak je Hlava (1) alebo Otacanie (2) na scene, tak nemozem hladat komponenty vo vnutri spawneru
	// preto to davam na noprmalne zvierata (nad AI komponenty)

	public class EnemyNight : MonoBehaviour
	{
		Component hlava;

		/// <summary>
		/// First found wins; hlava stays null when none exists.
		/// </summary>
		void Start()
		{
			hlava = GetComponentInChildren<Otacanie1>(); // zelva
			if ( hlava == null )
				hlava = GetComponentInChildren<Otacanie2Night1>(); // starodavny ork
			if ( hlava == null )
				hlava = GetComponentInChildren<Otacanie2Night2>(); // aztecka woman
			if ( hlava == null )
				hlava = GetComponentInChildren<Otacanie2Night3>(); // bunny woman
			if ( hlava == null )
				hlava = GetComponentInChildren<Otacanie20NightS>(); // stary strelec - gorila
		}

		/// <summary>
		/// True only for followTyp 1 on a creature not kaput; no head component gives false. The
		/// matching AI component must be on this object or the call throws.
		/// </summary>
		public bool FollowMe() // na zaklade followTyp a kaput vracia, ci sa ma ukazat SP bar
		{
			int f = 0;
			bool k = false;

			if ( hlava is Otacanie1 ) {
				f = (hlava as Otacanie1).followTyp;
				k = GetComponent<EnemyAI>().kaput;
			} else if ( hlava is Otacanie2Night1 ) {
				f = (hlava as Otacanie2Night1).followTyp;
				k = GetComponent<EnemyBuilderNight1AI>().kaput;
			} else if ( hlava is Otacanie2Night2 ) {
				f = (hlava as Otacanie2Night2).followTyp;
				k = GetComponent<EnemyBuilderNight2AI>().kaput;
			} else if ( hlava is Otacanie2Night3 ) {
				f = (hlava as Otacanie2Night3).followTyp;
				k = GetComponent<EnemyBuilderNight3AI>().kaput;
			} else if ( hlava is Otacanie20NightS ) {
				f = (hlava as Otacanie20NightS).followTyp;
				k = GetComponent<EnemyShooterNightAI>().kaput;
			}

			return ( f == 1 && !k );
		}
	}
