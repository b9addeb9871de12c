/// <summary>
/// The description of a challenge in every language of the game,
/// indexed by LanguageManager.CurrentLanguage (the LanguageCode order).
/// </summary>
public class ChallengeLocalizedDescription {

	/// <summary>
	/// The descriptions: English, French, Spanish, Italian, German.
	/// </summary>
	public string[] Descriptions;

	/// <summary>
	/// Constructor of ChallengeLocalizedDescription.
	/// </summary>
	public ChallengeLocalizedDescription(string english, string french, string spanish, string italian, string german) {
		Descriptions = new string[] { english, french, spanish, italian, german };
	}
}
