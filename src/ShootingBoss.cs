/// <summary>
/// The bow of AztecShooterAI's bosses (objects named "*Boss*"): the shaman's orb thrower.
/// </summary>
public class ShootingBoss : ShootingAztecShaman
{
}
