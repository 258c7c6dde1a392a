/// <summary>
/// Night builder 3 (bunny woman, id 4; tag "enemyNightBuilder3", head Otacanie2Night3): the night enemy
/// that a trap also holds; the head lets it go when the player comes near.
/// </summary>
public class EnemyBuilderNight3AI : EnemyAI, IDamegable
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
