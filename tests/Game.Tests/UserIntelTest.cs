/*
 * Checks the session counter, the focused play time, the rating prompt and the quality drop.
 * PlayerPrefs carry across Quit, Reset and the next Boot.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Job 22: user intel (sessions, time spent), the rating prompt and the performance quality.</summary>
public class UserIntelTest : GameTest
{
	[Fact]
	public void EachStartCountsASessionAndFocusedTimeAddsUp()
	{
		Boot(true);
		Host.Focus(true);
		Host.Run(3f);
		Host.Quit();
		// Reset and a second boot count a second session, and the 3 focused seconds must read back
		// as 2.9 to 3.1.
		Host.Reset();
		Boot(true);

		Assert.Equal(2, UserIntel.Instance.SessionCount);
		Assert.InRange((DateTime.Now - UserIntel.Instance.FirstSessionDateTime).TotalMinutes, 0, 1);
		Assert.InRange(UserIntel.Instance.TotalTimeSpent, 2.9f, 3.1f);
		Assert.Contains("[UserIntel] User is a returning user.", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TheRatingPromptShowsOverMainOnceAnAppRun()
	{
		// Two past sessions and six runs set before boot make the prompt show over Main. Reloading
		// the scene in the same app run doesn't show it again.
		PlayerPrefs.SetInt("NumberOfSessions", 2);
		PlayerPrefs.SetInt("EndlessRunCount", 6);
		Boot(true);

		Assert.Equal((int)PanelName.ChestBuyPopup, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.LastDisplayedScreens.Peek());

		Host.LoadScene(GameContent.Scenes.Seamless);
		Host.Run(1f);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
	}

	[Fact]
	public void QualityDropsAfterThreeSlowSecondsAndComesBackWithFocus()
	{
		Boot(true);
		Light sun = UnityEngine.Object.FindObjectOfType<ThemeManager>().m_Suns[0];
		Assert.Equal(LightShadows.Soft, sun.shadows);

		// Forty steps of 0.1 s run four slow seconds, past the three that drop the quality from 2
		// to 1 and the shadows from soft to hard. Focus brings both back.
		for (int i = 0; i < 40; i++) Host.Step(0.1f);

		Assert.Equal(1, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(LightShadows.Hard, sun.shadows);
		Host.Focus(true);
		Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(LightShadows.Soft, sun.shadows);
	}
}
