/// <summary>
/// Night builder 2 (Aztec woman, id 3; tag "enemyNightBuilder2", head Otacanie2Night2): the night enemy
/// that a trap also holds (as night builder 1); the head lets it go when the player comes near.
/// </summary>
public class EnemyBuilderNight2AI : EnemyBuilderNight1AI
{
}
