/*
 * Checks sign-in, the leaderboard report and the achievements on the Play Games platform, reset
 * for each test. Signed in, a run's score is reported and the pending score goes back to 0. Signed
 * out, the score waits in the ScoreToReport pref until the pause-screen button signs in.
 */
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>Job 19: sign-in, the leaderboard and the achievements.</summary>
public class SocialTest : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the reflection reset runs before every boot.
	/// </summary>
	public SocialTest()
	{
		// The platform (and its signed-in player) is static: each test's game starts signed out.
		typeof(PlayGamesPlatform).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void SignedInAtStartTheRunsScoreReachesTheLeaderboard()
	{
		Boot(true);
		Assert.True(SocialManager.IsReady);
		Assert.Contains("Leaderboard load success : True", Output);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		// Four forward swipes score 4, the number expected after the leaderboard id in the log.
		for (int i = 0; i < 4; i++) Swipe(0, 300);

		GameManager.Instance.GameOver(true);
		SocialManager.Instance.ShowLeaderboard();

		Assert.Contains("[Social] Leaderboards: " + GameConstants.LeaderboardIdAndroid + " 4", Output);
		Assert.Equal(0, PlayerPrefs.GetInt("ScoreToReport"));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SignedOutNothingIsReportedUntilTheSignInButtonAndItSignsOutAgain()
	{
		// A saved connection of 0 before boot keeps the game signed out at start.
		PlayerPrefs.SetInt("GooglePlayGames_Connection", 0);
		Boot(true);
		Assert.False(SocialManager.IsReady);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		for (int i = 0; i < 3; i++) Swipe(0, 300);
		GameManager.Instance.GameOver(true);
		// Three rows played while signed out leave 3 pending.
		Assert.Equal(3, PlayerPrefs.GetInt("ScoreToReport"));

		// Signed out, the leaderboard button only asks for sign-in at the next start.
		SocialManager.Instance.ShowLeaderboard();
		Assert.DoesNotContain("[Social] Leaderboards", Output);
		// The button logs no leaderboard and only sets the connection pref to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("GooglePlayGames_Connection"));

		GameManager.Instance.Pause();
		Host.Run(0.5f);
		Button_SignInOutGoogle button = Object.FindObjectOfType<Button_SignInOutGoogle>();
		Assert.Equal(LanguageManager.LocalizedText_Connexion, button.m_Text.text);
		// Each click flips sign-in, and one step is enough for IsReady and the label to follow.
		// Signing out writes the connection pref back to 0.
		button.OnClick();
		Host.Step();
		Assert.True(SocialManager.IsReady);
		Assert.Equal(LanguageManager.LocalizedText_Deconnexion, button.m_Text.text);
		button.OnClick();
		Host.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("GooglePlayGames_Connection"));
		Assert.False(SocialManager.IsReady);
		Assert.Equal(LanguageManager.LocalizedText_Connexion, button.m_Text.text);
	}

	[Fact]
	public void MissionSuccessReportsTheSkullKeyAchievements()
	{
		Boot(true);
		// Mission 0 is loaded directly and reported as a success at once, without being played.
		// Both skull key achievements must then be listed, sorted by id.
		GameConstants.MissionToLaunch = 0;
		Host.LoadScene(GameContent.Scenes.Mission);
		Host.Run(1f);
		GameManager.Instance.StartSession();
		GameManager.Instance.MissionSuccess();

		IAchievement[] achievements = null;
		Social.LoadAchievements(a => achievements = a);
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_SKULL_KEY_COLLECTOR_A", "YOUR_ACHIEVEMENT_ID_SKULL_KEY_COLLECTOR_B" }, achievements.Select(a => a.id).OrderBy(id => id));
		Assert.Equal(0, Host.ExceptionCount);
	}
}
