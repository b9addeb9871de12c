/// <summary>
/// The kinds of guard.
/// </summary>
public enum EnemyType
{
	NORMAL,
	ARMORED,
	ARMADILLO,
	CHEST,
	CROW,
	NARCOLEPTIC,
	SHINOBI,
	STATUE,
	WATCHTOWER,
	WATER
}
