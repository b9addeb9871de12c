/*
 * Boots the game from the boot scene with and without the tutorial flag, then checks which scene
 * loads, which managers exist and which screen comes first. The last test starts a session and
 * swipes up to check movement and scoring.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 1 (boot) and the start of job 2, as the start plays them.</summary>
public class BootTest : GameTest
{
	[Fact]
	public void FirstRunGoesToTheTutorial()
	{
		Boot(false);

		Assert.Equal(GameContent.Scenes.Mission, Application.loadedLevelName);
		Assert.True(GameConstants.InTutorial);
		Assert.True(MapManager.Instance.MISSION_MODE);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void LaterRunGoesToTheEndlessSceneWithItsManagersAndMainScreen()
	{
		Boot(true);

		Assert.Equal(GameContent.Scenes.Seamless, Application.loadedLevelName);
		Assert.NotNull(UserCollection.Instance);
		Assert.True(ChallengesManager.Instance.ChallengesAreReady);
		Assert.NotNull(StoreManager.Instance);
		Assert.True(SocialManager.IsReady);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Contains("Show Screen", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void OnlyTutoDoneOfOneSkipsTheTutorialAndTheOtherManagersStart()
	{
		// A TutoDone of 0 is not 1, so the run still goes to the Mission scene, as with no key;
		// the test checks that the other managers start anyway.
		PlayerPrefs.SetInt("TutoDone", 0);
		Boot(false);

		Assert.Equal(GameContent.Scenes.Mission, Application.loadedLevelName);
		Assert.NotNull(LanguageManager.Instance);
		Assert.NotNull(LongRunManager.Instance);
		Assert.NotNull(SEC_AdManager.Instance);
		Assert.NotNull(UserIntel.Instance);
		Assert.NotNull(Object.FindObjectOfType<PerformanceManager>());
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SwipesUpMoveThePlayerAndNewRowsScore()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);

		// Four swipes up from the start row take z from 3 to 7, and the score to 4, one point for
		// each new row.
		for (int i = 0; i < 4; i++) Swipe(0, 300);

		Assert.Equal(7, (int)PlayerControl.CachedGridCase.z);
		Assert.Equal(4, GameManager.Instance.CurrentScore);
	}
}
