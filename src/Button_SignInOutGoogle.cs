using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Google sign-in button: reads "Sign out" while the player is signed in, else "Log in", in the
/// current language. Signing out signs the player out now and keeps the game from signing in at its
/// next start.
/// </summary>
public class Button_SignInOutGoogle : MonoBehaviour
{
	public Text m_Text;

	private bool displayedSignedIn;

	void Start()
	{
		UpdateDisplay();
	}

	void Update()
	{
		// Sign-in ends in a callback, so the label follows the state as it changes.
		if (displayedSignedIn != SocialManager.IsReady)
			UpdateDisplay();
	}

	public void UpdateDisplay()
	{
		displayedSignedIn = SocialManager.IsReady;
		m_Text.text = displayedSignedIn ? LanguageManager.LocalizedText_Deconnexion : LanguageManager.LocalizedText_Connexion;
	}

	public void OnClick()
	{
		if (SocialManager.IsReady)
		{
			PlayerPrefs.SetInt("GooglePlayGames_Connection", 0);
			GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
		}
		else
		{
			PlayerPrefs.SetInt("GooglePlayGames_Connection", 1);
			SocialManager.Instance.Authenticate();
		}
	}
}
