/*
 * Drives the tutorial scene by forward swipes and checks what its zones show and pay. The
 * constructor resets the tutorial's static zone index before each test. One test walks every hint
 * zone and the end zone, then walks the end zone again in a reloaded scene to show its 500 reward
 * is paid once; the other ends the tutorial by detection.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 6: the tutorial. Its section follows the start section: hint zones at z 10 (tap, 1), 13
/// (slide, 2) and 15 (dash, 5), the end zone at z 19.
/// </summary>
public class TutorialTest : GameTest
{
	public TutorialTest()
	{
		// The field is static, so it outlives each test instance; -1 means no zone is current yet.
		typeof(TutoZone).GetField("currentZone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
	}

	/// <summary>
	/// Swipes forward one case at a time until the cached grid case reaches row z.
	/// </summary>
	static void WalkTo(int z)
	{
		while (PlayerControl.CachedGridCase.z < z) Swipe(0, 300);
	}

	[Fact]
	public void ZonesShowTheHintsAndTheEndZonePaysOnceAndLoadsTheEndlessRun()
	{
		Boot(false);
		Assert.Equal((int)PanelName.PreGame, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		GameManager.Instance.StartSession();

		WalkTo(10);
		Assert.True(TutoManager.Instance.gameObject.activeSelf);
		Assert.Equal(LanguageManager.LocalizedText_TutoMessage1, TutoManager.Instance.feedbackText.text);
		// Hint 3 (what a zone of index 3 shows) leaves the trail up until the next hint.
		TutoManager.Instance.DisplayTuto(3);
		Assert.True(TutoManager.Instance.fingerTrail.activeSelf);
		WalkTo(15);
		Assert.Equal(LanguageManager.LocalizedText_TutoMessage5, TutoManager.Instance.feedbackText.text);
		Assert.True(TutoManager.Instance.pictoDash.activeSelf);
		Assert.False(TutoManager.Instance.fingerTrail.activeSelf);

		WalkTo(19);
		// Gives the end zone time to pay and to load the endless scene.
		Host.Run(2f);

		Assert.Equal(500, UserCollection.Instance.CurrentMoney);
		Assert.Equal(1, PlayerPrefs.GetInt("TutoDone"));
		Assert.False(GameConstants.InTutorial);
		Assert.Equal(GameContent.Scenes.Seamless, Application.loadedLevelName);
		Assert.Equal(0, Host.ExceptionCount);

		// A second pass through the end zone must leave the money at 500.
		Host.LoadScene(GameContent.Scenes.Mission);
		Host.Run(1f);
		WalkTo(19);
		Host.Run(2f);
		Assert.Equal(500, UserCollection.Instance.CurrentMoney);
	}

	[Fact]
	public void ADeathInTheTutorialShowsItsOwnGameOverScreen()
	{
		Boot(false);
		GameManager.Instance.StartSession();
		PlayerControl.Instance.Detected();
		Host.Run(1.5f);

		Assert.Equal((int)PanelName.TutorialGameOver, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		// A tutorial death must not count as an endless run.
		Assert.Equal(0, PlayerPrefs.GetInt("EndlessRunCount", 0));
		Assert.Equal(0, Host.ExceptionCount);
	}
}
