/// <summary>
/// The bonuses the player invests orbs in over many runs.
/// </summary>
public enum LongRunBonusType
{
	CRITICAL_HIT,
	MAGIC_CHEST_BOOST,
	SECOND_CHANCE,
	SPEED_BOOST
}
