using UnityEngine;

public class TutoZone : MonoBehaviour {

	/// <summary>
	/// Shared by every zone so that re-entering the same tuto index does not restart its hint.
	/// </summary>
	static int currentZone = -1;

	public string FeedbackText;
	public int tutoIndex;
	public bool smallBanner = false;
	public int tutoMessageIndex = -1; // -1 signifie qu'il n'y a pas de message
	
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Player"))
		{
			// si il y a des infos sur le tuto a afficher
			if (currentZone == -1 || currentZone != tutoIndex)
			{
				currentZone = tutoIndex;
				TutoManager.Instance.HideFeedbackText();
				// A tutoIndex of -1 only clears the hint without showing a new one.
				if (tutoIndex != -1)
					TutoManager.Instance.DisplayTuto (tutoIndex);
				else
					TutoManager.Instance.HideTuto ();

				// si il y a un message a afficher
				if (tutoMessageIndex != -1)
				{
					// A duration of 0 keeps the message on screen until the next zone hides it.
					TutoManager.Instance.PlayFeedbackText(GetLocalizedTutoMessage(tutoMessageIndex), null,  0.0f, smallBanner);
				}
			}
		}
	}

	/// <summary>
	/// Unknown indexes return an empty string.
	/// </summary>
	public static string GetLocalizedTutoMessage (int index)
	{
		switch (index) {
		case 1:
			return LanguageManager.LocalizedText_TutoMessage1;
		case 2:
			return LanguageManager.LocalizedText_TutoMessage2;
		case 3:
			return LanguageManager.LocalizedText_TutoMessage3;
		case 4:
			return LanguageManager.LocalizedText_TutoMessage4;
		case 5:
			return LanguageManager.LocalizedText_TutoMessage5;
		case 6:
			return LanguageManager.LocalizedText_TutoMessage6;
		default:
			return "";
		}
	}
}
