/// <summary>
/// Night builder 3 (bunny woman, id 4; tag "enemyNightBuilder3", head Otacanie2Night3): the night enemy
/// that a trap also holds (as night builder 1); the head lets it go when the player comes near.
/// </summary>
public class EnemyBuilderNight3AI : EnemyBuilderNight1AI
{
}
