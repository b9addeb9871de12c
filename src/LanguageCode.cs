/// <summary>
/// The game's languages, in the order of the localized descriptions.
/// </summary>
public enum LanguageCode
{
	ENGLISH = 0,
	FRENCH = 1,
	SPANISH = 2,
	ITALIAN = 3,
	GERMAN = 4
}
