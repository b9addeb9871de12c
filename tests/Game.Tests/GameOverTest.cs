/*
 * Checks how an endless run ends when a guard sees the player: the continue screen, its ad revive
 * allowed only once, the countdown running out, and the high score and run count that are saved.
 * PlayUntilSeen boots, starts a session, walks into the first guard's sight and requires the
 * Continue screen before either test goes on.
 */
using UnityEngine;
using Xunit;

/// <summary>Job 4: game over and the one continue of an endless run.</summary>
public class GameOverTest : GameTest
{
	static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }

	/// <summary>Starts a run and walks into the sight of the first guard (x -3, rows 3 to 7 of the first spawned section).</summary>
	void PlayUntilSeen()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		WalkIntoTheFirstGuardsSight();
		Assert.Equal((int)PanelName.Continue, Screen);
	}

	[Fact]
	public void TheAdOfTheContinueScreenRevivesOnceThenTheNextDeathEndsTheRun()
	{
		PlayUntilSeen();
		int score = GameManager.Instance.CurrentScore;

		// Accepting revives the player: the run goes on in InGame, the guard is dead and the
		// player is hidden, and a second Continue is refused with a log line.
		PanelContinue.Instance.AcceptContinue();
		Host.Run(1f);

		Assert.False(GameManager.Instance.GameIsOver);
		Assert.True(GameManager.Instance.IsContinuing);
		Assert.Equal((int)PanelName.InGame, Screen);
		Assert.Equal(EnemyState.DEAD, FirstSpawned.GetComponentInChildren<Enemy>().CurrentState);
		Assert.Equal(MovableState.HIDDEN, PlayerControl.Instance.CamouflageState);
		GameManager.Instance.Continue();
		Assert.Contains("Can't continue twice in the same session!", Output);

		// A second detection ends the run: the GameOver screen, a high score equal to the run's
		// score, one run counted, and ScoreToReport stored as 0.
		PlayerControl.Instance.Detected();
		Host.Run(1.5f);

		Assert.Equal((int)PanelName.GameOver, Screen);
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("EndlessRunCount"));
		Assert.Equal(0, PlayerPrefs.GetInt("ScoreToReport", -1));
		Assert.Contains("UsedContinue=True", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TheCountdownRunningOutEndsTheRunAndABetterHighScoreStays()
	{
		PlayerPrefs.SetInt("HighScore", 100);
		PlayUntilSeen();

		// Half a second past the countdown; the refusal that follows changes nothing, as the run
		// has already ended.
		Host.Run(PanelContinue.Instance.CountDownDuration + 0.5f);
		PanelContinue.Instance.RefuseContinue(); // refused already

		Assert.Equal((int)PanelName.GameOver, Screen);
		Assert.False(GameManager.Instance.IsContinuing);
		// The lower score leaves the stored 100 in place, and the banner for no new high score is
		// shown.
		Assert.Equal(100, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("EndlessRunCount"));
		Assert.Equal("BEST : 100", GameManager.Instance.highScoreText.text);
		Assert.True(GameManager.Instance.NoHighScoreBannerGO.activeSelf);
		Assert.Contains("RefusedContinue=True", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
