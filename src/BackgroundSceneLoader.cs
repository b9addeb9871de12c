/*
 * Shows the localized loading text, then picks the gameplay scene from the saved tutorial flag:
 * unless TutoDone is 1, the player is marked as in the tutorial, the start is logged to both
 * analytics services and the mission scene loads; otherwise the seamless scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class BackgroundSceneLoader : MonoBehaviour
{
    public AsyncOperation m_SceneLoading;
    public Text m_ProgressDisplayer;
    public bool AllowSceneActivation;
    public Text LoadingText;

	// Use this for initialization
	void Start ()
    {
        DisplayLocalizedLoadingText();
        // A missing key reads as -1, so a first launch takes the tutorial path.
        if (PlayerPrefs.GetInt("TutoDone", -1) != 1)
        {
            GameConstants.InTutorial = true;
            if (GoogleAnalyticsV3.instance != null)
            {
                GoogleAnalyticsV3.instance.LogEvent("Tuto", "Starting Tuto", "", 1);
            }
            Analytics.CustomEvent("Starting Tuto", new Dictionary<string, object>());
            SceneManager.LoadScene("Gameplay_Mission");
        }
        else
        {
            GameConstants.InTutorial = false;
            SceneManager.LoadScene("Gameplay_Seamless");
        }
    }
	
    public void DisplayLocalizedLoadingText()
    {
        LoadingText.text = LanguageManager.LocalizedText_Loading;
    }
}
