using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission cleared screen: the mission, its time and the three keys of this clear (completed,
/// under the perfect time, no kill).
/// </summary>
public class PanelSuccessMission : Panel
{
	public static PanelSuccessMission Instance;
	public Text MissionText;
	public Text TimeText;
	public GameObject KeyCompletedGO;
	public GameObject KeyPerfectTimeGO;
	public GameObject KeyNoKillGO;

	void Awake()
	{
		Instance = this;
	}

	public void SetMissionAndDisplayissionInformations(Mission mission, MissionResult result)
	{
		// Mission numbers start at 0, as in MapManager's "MISSION n" text.
		MissionText.text = "MISSION " + (mission.MissionNumber + 1);
		TimeText.text = result.CompletionTime.ToString("0.00") + " / " + mission.TimeForPerfect.ToString("0.00");
		KeyCompletedGO.SetActive(result.Completed);
		KeyPerfectTimeGO.SetActive(result.CompletionTime != -1 && result.CompletionTime < mission.TimeForPerfect);
		KeyNoKillGO.SetActive(result.CompletedNoKill);
	}
}
