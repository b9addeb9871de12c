using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Mission select screen: each pack of the section collection with its keys and whether it is
/// unlocked; a mission is launched by its index in MapManager.AllMissionsPack.
/// </summary>
public class PanelMissionPackSelect : Panel
{
	public static PanelMissionPackSelect Instance;
	/// <summary>
	/// One text and one lock per pack of MapManager's section collection, in the same order.
	/// </summary>
	public List<Text> PackTexts = new List<Text>();
	public List<GameObject> PackLocks = new List<GameObject>();

	void Awake()
	{
		Instance = this;
	}

	public void DisplayPackInformations()
	{
		List<MissionPack> packs = MapManager.Instance.m_CollectionOfSections.MissionPacks;
		for (int i = 0; i < packs.Count; i++)
		{
			PackTexts[i].text = packs[i].PackName + "\n" + packs[i].GetTotalKeysEarned() + "/" + packs[i].GetTotalKeys();
			PackLocks[i].SetActive(!packs[i].IsUnlocked);
		}
	}

	/// <summary>
	/// MapManager loads GameConstants.MissionToLaunch when the mission scene starts.
	/// </summary>
	public void LaunchMission(int missionIndex)
	{
		GameConstants.MissionToLaunch = missionIndex;
		UIGameplayController.Instance.ShowScreen((int)PanelName.Loading, () => Application.LoadLevel("Gameplay_Mission"));
	}
}
