/// <summary>
/// Night builder 1 (ancient orc, id 1; tag "enemyNightBuilder1", head Otacanie2Night1): the night enemy
/// that a trap also holds; the head lets it go when the player comes near.
/// </summary>
public class EnemyBuilderNight1AI : EnemyAI, IDamegable
{
	public bool pasca;

	/// <summary>
	/// player -1 is a trap: it stands caught.
	/// </summary>
	public override void Hit(float damage, int player = 0)
	{
		base.Hit(damage, player);
		if (player == -1) {
			pasca = true;
			typ = 0;
		}
	}

	public new bool Pasca {
		get { return pasca; }
		set { pasca = value; }
	}
}
