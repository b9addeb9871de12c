/*
 * Ends the tutorial when the player enters this trigger: clears the tutorial flag, rewards money
 * once, marks completion in PlayerPrefs, logs analytics and loads the gameplay scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutoEndZone : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Player"))
		{
            GameConstants.InTutorial = false;
            // An unset key reads as -1, so the 500 reward goes only to a player who has never
            // finished.
            if (PlayerPrefs.GetInt("TutoDone", -1) != 1)
            {
                UserCollection.Instance.AddMoney(500);
                UserCollection.Instance.Save();
            }

            PlayerPrefs.SetInt("TutoDone", 1);
            loadNextLevel();

            if (GoogleAnalyticsV3.instance != null)
                GoogleAnalyticsV3.instance.LogEvent("Tuto", "Finished Tuto", "", 1); 
            UnityEngine.Analytics.Analytics.CustomEvent("Finished Tuto", new Dictionary<string, object>());

        }
    }

    public void loadNextLevel()
    {
        UIGameplayController.Instance.ShowScreen((int)PanelName.Loading, loadlevel);
    }

    protected void loadlevel()
    {
        Application.LoadLevel("Gameplay_Seamless");
    }
}
