/// <summary>
/// How alert a guard is.
/// </summary>
public enum EnemyState
{
	NORMAL,
	SUSPICIOUS,
	ALERTED,
	DEAD
}
