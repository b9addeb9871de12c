/*
 * Runs a play session. It holds the current GameSession, routes score into that session and money
 * into the user collection, and switches the UI between the in-game, pause, continue,
 * mission-success and game-over panels while firing matching EventManager events. In endless play,
 * a first death goes through GameOver to a delayed continue screen, and Continue revives the
 * player. GameOver(true), mission mode and the tutorial skip the continue screen and go straight
 * to results. The GameIsOver and IsContinuing flags gate these paths. Results update high scores
 * in PlayerPrefs and report to achievements, leaderboards and analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set by the first manager to wake; any later one destroys itself in Awake.
	/// </summary>
	public static GameManager Instance;

	public GameSession CurrentSession;
	public UserCollection CurrentCollection;

	public Text scoreText;
	public Text highScoreText;
	public GameObject HighScoreBannerGO;
	public GameObject NoHighScoreBannerGO;
	public bool GameIsOver = false;
	public bool IsContinuing = false;
	public int CurrentScore {
		get {
			return CurrentSession.Score;
		}
	}

	public ParticleSystem explosionScore;

	public AudioClip scoringSound;
	public AudioClip GameOverSound;
	public AudioClip ContinueSound;
	public AudioClip HighScoreSound;

	float inGameTimeScale;

	public GameObject ScreenShotFrameGO;


	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;	
		} else {
			// Destroy is deferred until the end of the frame, so a duplicate still reaches the
			// LeanTween init below.
			Destroy(this.gameObject);
			Destroy(this);		
		}

		LeanTween.init(1200);
			
	}

	// Use this for initialization
	void Start () {
		// CurrentSession is only created here, so reading CurrentScore before Start runs would
		// dereference null.
		CurrentSession = new GameSession();
		// Saves the collection every 5 seconds after an initial 5-second delay, in addition to the
		// saves on game over, continue and focus loss. The method is called by name, so renaming
		// SaveCollection breaks this.
		InvokeRepeating("SaveCollection", 5, 5);
	}

	public void SaveCollection () {
			UserCollection.Instance.Save();
	}

	public void StartSession () {
		CurrentSession.StartSession();
		MedalsManager.Instance.InitGameSessionMedals();
		UIGameplayController.Instance.ShowScreen((int)PanelName.InGame);
		EventManager.Instance.FireEvent(EventType.LEVEL_START);
	}


	//methods
	public void AddScore(int scoreToAdd) {
		CurrentSession.AddScore(scoreToAdd);
		// The event fires even when the session is not in progress and ignores the points. For
		// example, after EndSession a call with 10 sends point_scored 10 while new_score stays
		// unchanged.
		EventManager.Instance.FireEvent(EventType.SCORE_UPDATE, new Hashtable {{"point_scored", scoreToAdd}, {"new_score", CurrentSession.Score}});
	}

	public void AddMoney(int n)
	{
		AddMoney(n, false);
	}

	/// <summary>
	/// Money goes to the persistent collection rather than to CurrentSession. With effect set, the
	/// explosion is placed at the player's x and z at height 15, and it plays with a sound and a
	/// heavy screen shake.
	/// </summary>
	public void AddMoney(int moneyToAdd, bool effect) {
		UserCollection.Instance.AddMoney(moneyToAdd);
		if (effect) {
			explosionScore.transform.position = new Vector3(PlayerControl.Instance.transform.position.x, 15f, PlayerControl.Instance.transform.position.z);
			explosionScore.Play();
			SoundManager.Instance.Play(scoringSound);
			FXManager.Instance.HeavyScreenShake();
		}
	}

	public void Pause () {
		Debug.Log("TODO : Pause");
		UIGameplayController.Instance.ShowScreen((int)PanelName.PauseMenu);
		EventManager.Instance.FireEvent(EventType.PAUSE_GAME);
	}

	public void Resume () {
		UIGameplayController.Instance.ShowPreviousScreen();
		Debug.Log("TODO : Resume");
		EventManager.Instance.FireEvent(EventType.RESUME_GAME);
	}

	public void MissionSuccess () {
		// Only one ending is handled per session; a second success or a success after a game over
		// returns here.
		if (GameIsOver)
			return;

		EventManager.Instance.FireEvent(EventType.PAUSE_GAME);

		PlayerControl.Instance.enabled = false;
		GameIsOver = true;
		CurrentSession.EndSession();
		
		bool noKillBonus = true;

		// The no-kill medal requires zero kills recorded by the session during this session.
		if (CurrentSession.EnemiesKilled > 0 ) {
			noKillBonus = false;	
		}

		Mission mission = MapManager.Instance.CurrentMission;

		MissionResult clearResult = new MissionResult(mission.MissionUniqueID);

		clearResult.Completed = true;
		clearResult.CompletedNoKill = noKillBonus;
		// EndSession has already run, so TotalTime is the frozen EndTime minus StartTime.
		clearResult.CompletionTime = CurrentSession.TotalTime;

		UIGameplayController.Instance.ShowScreen((int)PanelName.MissionSuccess);
		PanelSuccessMission.Instance.SetMissionAndDisplayissionInformations(mission, clearResult);
		Debug.Log("ABout to save score with missionId : " + clearResult.MissionUniqueId);
		MapManager.Instance.CurrentMission.SaveScore(clearResult);

		//GPGS Achievement and Leaderboard stuff
		int totalSkullKeysCollected = UserCollection.Instance.CurrentKeys;
		// Progress is keys as a percentage of 15 and of 75, clamped to 0–100. For example, 9 keys
		// give 60 and 12, and 90 keys give 100 and 100.
		float progressAchievement1 = Mathf.Clamp(((float)totalSkullKeysCollected / 15f) * 100, 0f, 100f);
		float progressAchievement2 = Mathf.Clamp(((float)totalSkullKeysCollected / 75f) * 100, 0f, 100f);
		Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SKULL_KEY_COLLECTOR_A", progressAchievement1, null);
		Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SKULL_KEY_COLLECTOR_B", progressAchievement2, null);

		//Google Analytics
		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("Mission", "Mission Success", mission.MissionNumber.ToString(), (long)CurrentSession.TotalTime);
		}

		//Unity Analytics
		Analytics.CustomEvent("Mission Success", new Dictionary<string, object>
		                      {
			{ "MissionId", mission.MissionUniqueID },
			{ "Medal_Completed", true },
			{ "Medal_NoKill", noKillBonus },
			{ "CompletionTime", CurrentSession.TotalTime },
			{ "Costume", PlayerControl.Instance.m_Costume.ItemRealId },
			{ "MissionNumber", mission.MissionNumber }
		});
	}

	public void GameOver () {
		GameOver(false);
	}

	public void GameOver (bool refusedContinue) {
		// Guard against double game over; Continue clears GameIsOver so a second death can reach
		// this again; refusing the continue (GameIsOver already set by the first death) passes it.
		if (GameIsOver && !refusedContinue)
			return;
		
		// The collection is saved before any branching, so it is written even when the continue
		// screen is about to be shown.
		UserCollection.Instance.Save();
		TimeManager.Instance.DisableSlowMo();
		EventManager.Instance.FireEvent(EventType.PAUSE_GAME);
		GameIsOver = true;
		// The default of -1 means the first finished game always sets a high score, even with a
		// score of 0.
		int highScore = PlayerPrefs.GetInt("HighScore",-1);

		ChallengesManager.Instance.SaveAllChallenges();

		// The empty branch lets refused continues, mission mode and the tutorial fall through to
		// the final result below.
		if (refusedContinue || MapManager.Instance.MISSION_MODE || GameConstants.InTutorial) {
		} else {
			//Show Continue Screen instead
			SoundManager.Instance.Play(GameOverSound);
			// On the first endless death, the continue screen is scheduled after 1 second and the
			// method returns without ending the session. Once IsContinuing is set, a later death
			// falls through to the results. ShowContinueScreen is invoked by name.
			if (!IsContinuing) {
				Invoke("ShowContinueScreen", 1f);
				return;
			}
		}

		// Endless results go here; tutorial deaths take the else branch at the end.
		if (!GameConstants.InTutorial) {
			int endlessRunCount = PlayerPrefs.GetInt("EndlessRunCount", 0);
			PlayerPrefs.SetInt("EndlessRunCount", endlessRunCount + 1);

			//If High Score
			HighScoreBannerGO.SetActive(false);
			NoHighScoreBannerGO.SetActive(false);
			// A tie does not count: with a stored best of 120 and a score of 120, the banner reads
			// "BEST : 120".
			if (highScore < CurrentSession.Score) {
				PlayerPrefs.SetInt("HighScore", CurrentSession.Score);
				SoundManager.Instance.Play(HighScoreSound);
				HighScoreBannerGO.SetActive(true);
			} else {
				highScoreText.text = "BEST : " + highScore.ToString();
				NoHighScoreBannerGO.SetActive(true);
			}

			PlayerPrefs.SetInt("First_Game_Done", 1);
			UserCollection.Instance.Save();

			PlayerControl.Instance.enabled = false;
			GameIsOver = true;
			CurrentSession.EndSession();

			ScreenShotFrameGO.transform.localScale = Vector3.zero;

			// A refused continue shows results at once; otherwise they appear after 1 second
			// through a by-name Invoke.
			if (refusedContinue) {
				ShowGameOverScreen();
			} else {
				Invoke("ShowGameOverScreen", 1f);
			}

			//Save Score
			int scoreToReport = PlayerPrefs.GetInt("ScoreToReport", 0);
			// ScoreToReport holds the best score not yet accepted by the leaderboard. With 500
			// stored and a current 300, 500 is still what gets reported.
			if (CurrentScore > scoreToReport) {
				PlayerPrefs.SetInt("ScoreToReport", CurrentScore);
				scoreToReport = CurrentScore;
			}

			MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);

			if (GoogleAnalyticsV3.instance != null) {
				GoogleAnalyticsV3.instance.LogEvent("Endless", "Game Over", section.name, (long)CurrentSession.Score);
			}

			Analytics.CustomEvent("Game Over Endless", new Dictionary<string, object>
			                      {
				{ "SessionMoney", CurrentSession.Money },
				{ "SessionScore", CurrentSession.Score },
				{ "UsedContinue", IsContinuing },
				{ "RefusedContinue", refusedContinue },
				{ "Costume", PlayerControl.Instance.m_Costume.ItemRealId },
				{ "LastSection", section.name }
			});

			//Report Score
			if (SocialManager.IsReady) {
				// If the social layer is not ready, the stored ScoreToReport simply waits for a
				// later game over.
				Social.ReportScore(scoreToReport, GameConstants.LeaderboardIdAndroid, OnScoreReported);
			}
		} else {
			MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);
			FXManager.Instance.HideFeedbackText();
			UIGameplayController.Instance.ShowScreen((int)PanelName.TutorialGameOver);
			if (GoogleAnalyticsV3.instance != null) {
				GoogleAnalyticsV3.instance.LogEvent("Tutorial", "Game Over", section.name, (long)CurrentSession.Score);
			}

			Analytics.CustomEvent("Game Over Tutorial", new Dictionary<string, object>
			                      {
				{ "LastSection", section.name }
			});
		}
	}

	/// <summary>
	/// Reached only through the delayed by-name Invoke in GameOver.
	/// </summary>
	void ShowContinueScreen () {
		MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);

		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("Endless", "Show Continue Screen", section.name, (long)CurrentSession.Score);
		}
		
		Analytics.CustomEvent("Show Continue Screen Endless", new Dictionary<string, object>
		                      {
			{ "SessionMoney", CurrentSession.Money },
			{ "SessionScore", CurrentSession.Score },
			{ "Costume", PlayerControl.Instance.m_Costume.ItemRealId },
			{ "LastSection", section.name }
		});

		UIGameplayController.Instance.ShowScreen((int)PanelName.Continue);
		PanelContinue.Instance.StartCountDown ();
	}

	void ShowGameOverScreen () {
		// displayFirstWidget is handed to the panel as its completion callback.
		UIGameplayController.Instance.ShowScreen((int)PanelName.GameOver, displayFirstWidget);
	}

	void OnScoreReported (bool success) {
		if (!success) {
			Debug.Log("Couldn't report score to leaderboard. Saving it for Later");
		} else {
			// The stored score is cleared only on success, so a failed report keeps it for the
			// next attempt.
			PlayerPrefs.SetInt("ScoreToReport", 0);
		}
	}

	public void displayFirstWidget () {
		PanelGameOver.Instance.DisplayNextWidget();
		PanelGameOver.Instance.DisplayButtons();
	}


	public void takeScreenShot () {
		if (ScreenshotManager.Instance != null) {
			ScreenshotManager.Instance.TakeScreenshot(MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z).m_SectionType, this.CurrentScore);
		}

		//Shake it
		SoundManager.Instance.Play(SoundManager.Instance.ScreenshotSound);
		ScreenShotFrameGO.transform.localScale = Vector3.zero;
		// The frame pops from zero to 1.25 and then settles at 1, in two tweens of 0.125 seconds
		// each.
		LeanTween.scale(ScreenShotFrameGO, new Vector3(1.25f, 1.25f, 1.25f), 0.125f).setOnComplete(delegate(object w) {
			LeanTween.scale(ScreenShotFrameGO, Vector3.one, 0.125f);
		});
		
	}


	public void Continue () {
		// Continue is allowed once; IsContinuing stays set after the first call.
		if (IsContinuing) {
			Debug.LogError("Can't continue twice in the same session!");
			return;
		}
		GameObject bombGO = (GameObject)Instantiate(Resources.Load("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity);
		// The bomb grows over 0.25 seconds and then detonates with a blast radius of 20 at the
		// position where the player stood when it spawned.
		LeanTween.scale(bombGO, new Vector3(1.25f, 1.25f, 1.25f), 0.25f).setLoopOnce().setOnComplete(delegate(object t) {
				bombGO.GetComponent<Bomb>().BlastRadius = 20;
				bombGO.GetComponent<Bomb>().Detonate();
		});

		GameObject powerUpGO = new GameObject();
		PU_Camo powerUpCamo = powerUpGO.AddComponent<PU_Camo>();
		powerUpCamo.Duration = GameConstants.PowerUpDuration;
		powerUpCamo.TriggerPowerUp();
		FXManager.Instance.PlayFeedbackText("Second chance!");

		SoundManager.Instance.Play(ContinueSound);
		UserCollection.Instance.Save();
		PlayerControl.Instance.enabled = true;
		// Clearing GameIsOver and EndTime puts the session back in progress. TotalTime is measured
		// from the original StartTime again, so it includes the time spent on the continue screen.
		GameIsOver = false;
		CurrentSession.ResumeSession();
		
		//Clear Cage
		FXManager.Instance.RemoveCage();
		
		UIGameplayController.Instance.ShowPreviousScreen();
		// From here on, a further death makes GameOver skip the continue screen, and a second call
		// to Continue is rejected.
		IsContinuing = true;
		EventManager.Instance.FireEvent(EventType.RESUME_GAME);

		MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);

		if (GoogleAnalyticsV3.instance != null) {
			GoogleAnalyticsV3.instance.LogEvent("Endless", "Continue", section.name, (long)CurrentSession.Score);
		}
		
		Analytics.CustomEvent("Continue Endless", new Dictionary<string, object>
		                      {
			{ "SessionMoney", CurrentSession.Money },
			{ "SessionScore", CurrentSession.Score },
			{ "Costume", PlayerControl.Instance.m_Costume.ItemRealId },
			{ "LastSection", section.name }
		});
	}

	/// <summary>
	/// Saves whenever the application loses focus.
	/// </summary>
	void OnApplicationFocus(bool focus) {
		//Save the damn collection
		if (!focus) {
			UserCollection.Instance.Save();
		}
	}
}
