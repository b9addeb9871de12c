/// <summary>
/// A special ability is used at once, or aimed at a case first.
/// </summary>
public enum AbilityType
{
	INSTANT,
	TARGET
}
