/// <summary>
/// The kinds of reward the lottery can draw; UNDEFINED is none.
/// </summary>
public enum RewardType
{
	UNDEFINED,
	MONEY,
	COSTUME,
	COLOR_SCHEME
}
