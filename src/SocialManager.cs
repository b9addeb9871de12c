/*
 * Connects the game to Google Play Games through Unity's Social API and reports leaderboard views
 * to analytics. Awake keeps the object across scene loads, then configures and activates Play
 * Games with saved games enabled. It signs in automatically unless the GooglePlayGames_Connection
 * preference holds a value other than 1, which is also the default. A successful sign-in loads
 * achievements and the Android leaderboard, and the results are only logged.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour
{
    public static SocialManager Instance;

    public static bool IsReady
    {
        // True only when a local user exists and has finished authenticating.
        get { return Social.localUser != null && Social.localUser.authenticated; }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Instance = this;

        Initiate();

        if (PlayerPrefs.GetInt("GooglePlayGames_Connection", 1) == 1)
            Authenticate();
    }

    public void Initiate()
    {
        // Activate makes Play Games the active Social platform; Awake runs this before
        // Authenticate so Social.localUser is the Play Games user.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }


    public void Authenticate()
    {
        Social.localUser.Authenticate(ProcessAuthentication);
    }


    public void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking leaderboards");

            Social.LoadAchievements(ProcessLoadedAchievements);

            Debug.Log("About to load leadeboard : " + GameConstants.LeaderboardIdAndroid);

            // The leaderboard comes from the active platform; LoadScores reports only a success
            // flag, which is logged.
            ILeaderboard lb = Social.Active.CreateLeaderboard();
            lb.id = GameConstants.LeaderboardIdAndroid;
            lb.LoadScores(ProcessLeaderboardsBool);
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    void ProcessLoadedAchievements(IAchievement[] achievements)
    {
        // An empty array is only logged; nothing else reacts to it.
        if (achievements.Length == 0)
            Debug.Log("Error: no achievements found");
        else
            Debug.Log("Got " + achievements.Length + " achievements");
    }

    void ProcessLeaderboards(IScore[] scores)
    {
        if (scores.Length == 0)
            Debug.LogError("Error : no scores found");
        else
        {
            Debug.Log("Got " + scores.Length + " scores");
        }
    }

    void ProcessLeaderboardsBool(bool success)
    {
        Debug.LogError("Leaderboard load success : " + success);
    }

    public void ShowLeaderboard()
    {

        // When signed in, the UI is shown and the view is logged with the current score, session
        // money and costume id. Otherwise platform setup is rerun and automatic sign-in is
        // re-enabled for the next Awake; no sign-in is attempted here.
        if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowLeaderboardUI();

            if (GoogleAnalyticsV3.instance != null)
                GoogleAnalyticsV3.instance.LogEvent("Social", "Try Show Achievements", "Score", GameManager.Instance.CurrentScore);

            string event_name = "Try Show Leaderboard";
            var event_data = new Dictionary<string, object>();
            event_data.Add("SessionMoney", GameManager.Instance.CurrentSession.Money);
            event_data.Add("SessionScore", GameManager.Instance.CurrentSession.Score);
            event_data.Add("Costume", PlayerControl.Instance.m_Costume.ItemRealId);

            UnityEngine.Analytics.Analytics.CustomEvent(event_name, event_data);
        }
        else
        {
            Instance.Initiate();
            PlayerPrefs.SetInt("GooglePlayGames_Connection", 1);
        }

    }
}
