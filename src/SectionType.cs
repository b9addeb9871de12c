/// <summary>
/// The difficulty of a map section.
/// </summary>
public enum SectionType
{
	EASY,
	MEDIUM,
	HARD,
	EXTREME
}
