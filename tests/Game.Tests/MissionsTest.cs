/*
 * Plays a mission of the forest pack and checks how its result turns into keys. The first test
 * launches the mission from the pack select screen, walks to its key with forward swipes, and
 * checks the success screen, the saved result, the keys and the file written. The second test
 * feeds results straight into the collection and checks that each kind of key is kept from the
 * best result.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 5: a mission of the pack, ended by its key (z 18, on the line x 0).</summary>
public class MissionsTest : GameTest
{
	/// <summary>
	/// Unique id of the mission that LaunchMission(0) starts.
	/// </summary>
	const string Id = "pack_forest_mission_0";

	static MissionPack Pack { get { return MapManager.Instance.AllMissionsPack; } }

	[Fact]
	public void TheMissionFromThePackEndsOnItsKeyAndSavesItsResultAndKeys()
	{
		Boot(true);
		UIGameplayController.Instance.ShowScreen((int)PanelName.MissionPackSelect);
		Host.Run(0.5f);
		PanelMissionPackSelect.Instance.DisplayPackInformations();
		// The pack text gives the name and the keys earned out of three.
		Assert.Equal("Forest\n0/3", PanelMissionPackSelect.Instance.PackTexts[0].text);

		PanelMissionPackSelect.Instance.LaunchMission(0);
		Host.Run(2f);
		Assert.Equal(GameContent.Scenes.Mission, Application.loadedLevelName);
		Assert.Equal(Id, MapManager.Instance.CurrentMission.MissionUniqueID);
		UIGameplayController.Instance.ShowPreviousScreen(); // back from the first screen: no loading screen to go back to
		Host.Run(0.5f);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		GameManager.Instance.StartSession();
		// The sixteen forward swipes come in two halves; between them, the timer widget must show
		// the session's total time.
		for (int i = 0; i < 8; i++) Swipe(0, 300);
		Assert.Equal(Toolbox.GetStringFromTime(GameManager.Instance.CurrentSession.TotalTime), Object.FindObjectOfType<TimerWidget>().GetComponent<UnityEngine.UI.Text>().text);
		for (int i = 0; i < 8; i++) Swipe(0, 300);
		Host.Run(0.5f);

		Assert.Equal((int)PanelName.MissionSuccess, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		MissionResult result = UserCollection.Instance.GetMissionResult(Id);
		Assert.True(result.Completed && result.CompletedNoKill);
		// A completed run without kills earns all three keys.
		Assert.Equal(3, Pack.GetTotalKeysEarned());
		Assert.Equal(3, UserCollection.Instance.CurrentKeys);
		// The collection is written to its file under DataPath.
		Assert.True(File.Exists(Path.Combine(DataPath, "uc.sec")));
		Assert.Contains("Mission Success", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void PackKeysCountCompletionPerfectTimeAndNoKillAndKeepTheBest()
	{
		Boot(true);
		// A completion in 40 s earns only the completion key.
		UserCollection.Instance.UpdateMissionResult(Id, new MissionResult(Id) { Completed = true, CompletionTime = 40f });
		Assert.Equal(1, Pack.GetTotalKeysEarned());

		// The 20 s result adds the time key; the 50 s no-kill result adds the no-kill key without
		// its slower time removing the time key, which gives 3.
		UserCollection.Instance.UpdateMissionResult(Id, new MissionResult(Id) { Completed = true, CompletionTime = 20f });
		UserCollection.Instance.UpdateMissionResult(Id, new MissionResult(Id) { Completed = true, CompletionTime = 50f, CompletedNoKill = true });

		Assert.Equal(3, Pack.GetTotalKeysEarned());
		Assert.Equal(3, MapManager.Instance.m_CollectionOfSections.GetTotalKeys());
	}
}
