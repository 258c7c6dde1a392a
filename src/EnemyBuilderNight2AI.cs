/// <summary>
/// Night builder 2 (Aztec woman, id 3; tag "enemyNightBuilder2", head Otacanie2Night2): the night enemy
/// that a trap also holds; the head lets it go when the player comes near.
/// </summary>
public class EnemyBuilderNight2AI : EnemyAI, IDamegable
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
