/// <summary>
/// A part whose owner's HP bar is shown when it is hit.
/// </summary>
public interface IHPShowable
{
	EnemyBar EBar { get; }
}
