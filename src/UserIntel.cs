using System;
using UnityEngine;
using System.Globalization;
using UnityEngine.Analytics;


/// <summary>
/// Handles persistence of data relative to user habits (when the user starts a new session, what his favorite level is, etc.)
/// </summary>
public class UserIntel : MonoBehaviour 
{
	
	// Keys for static persistence
	private const string Key_FirstSessionDateTime = "FirstSessionDateTime";
	private const string Key_NumberOfSessions = "NumberOfSessions";
	private const string Key_TotalTimeSpent = "TotalTimeSpent";
	private const string Key_AlreadyRated = "AlreadyRated";

	public static UserIntel Instance;

	// For calculation of current session duration
	private float m_SessionStartTime;
	private int m_GameSinceSessionStart = 0;
	
	// Format string for string persistence of Date/Time values
	private const string FMT = "O";

	private bool askedToday = false;
    
	
	/// <summary>
	/// The Quality key is deleted on every Awake, including on instances that are about to be
	/// destroyed.
	/// </summary>
	private void Awake()
	{
        PlayerPrefs.DeleteKey("Quality");
        // First instance wins; any later one destroys its whole GameObject so only one tracker
        // counts sessions.
        if (Instance == null)
        {
			Instance = this;
        }
		else
		{
			Debug.LogWarning("[UserIntel] Another instance of Singleton already exists. Destroying this.");
			Debug.LogWarning("Deleting Quality key");
			Destroy(gameObject);
            Destroy(this);
		}
	}
	
	private void Start()
	{
		// Keeps the singleton alive across scene loads so sessions and play time span the whole
		// app run.
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(this.gameObject);
		RegisterFirstSessionTime();
		// Counts a session once per Start, not per focus regain, so returning from background adds
		// time but not a session.
		StartSession();
		Analytics.SetUserGender(Gender.Unknown);
	}
	
	/// <summary>
	/// Gaining focus restarts the timer; losing it adds the elapsed seconds to the stored total.
	/// Example: focus at 10 s, lost at 70 s adds 60 s.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (focus)
			m_SessionStartTime = Time.time;
		else
			EndSession();
	}
	
	/// <summary>
	/// Registers the time of the first session
	/// </summary>
	private void RegisterFirstSessionTime()
	{
		if (PlayerPrefs.HasKey(Key_FirstSessionDateTime))
			Debug.Log("[UserIntel] User is a returning user.");
		else
		{
			// The round-trip "O" format is what FirstSessionDateTime parses back with ParseExact.
			PlayerPrefs.SetString(Key_FirstSessionDateTime, DateTime.Now.ToString(FMT));
		}
	}
	
	private void RegisterSession() {
		// SessionCount is 0 when the key is missing, so the first session stores 1.
		PlayerPrefs.SetInt(Key_NumberOfSessions, (SessionCount + 1));
	}
	
	private void StartSession()
	{
		RegisterSession();
	}
	
	private void EndSession()
	{
		// m_SessionStartTime is 0 until the first focus event, so the first duration is measured
		// from app start.
		float SessionDuration = Time.time - m_SessionStartTime;
		float OldTimeSpent = TotalTimeSpent;
		
		PlayerPrefs.SetFloat(Key_TotalTimeSpent, (OldTimeSpent + SessionDuration));
	}
	
	/// <summary>
	/// Gets the duration (in seconds) of the current session.
	/// </summary>
	/// <value>The duration.</value>
	public float CurrentSessionDuration
	{
		get { return Time.time - m_SessionStartTime; }
	}
	
	/// <summary>
	/// Gets the average duration (in seconds) of past sessions.
	/// </summary>
	/// <value>The duration.</value>
	public float AverageSessionTime
	{
		get { 
			// Float division: with zero sessions this yields NaN or infinity rather than throwing.
			return TotalTimeSpent / SessionCount;
		}
	}

	/// <summary>
	/// Gets the number of games user played since session start.
	/// </summary>
	/// <value>The duration.</value>
	public int GamesPlayedSinceSessionStart
	{
		get { return m_GameSinceSessionStart; }
	}

	/// <summary>
	/// Gets the date/time of when the User first played the App.
	/// </summary>
	/// <value>DateTime instance</value>
	public DateTime FirstSessionDateTime
	{
		get
		{
			// Falls back to the current time when nothing was stored, so a missing value reads as
			// day zero.
			string S = PlayerPrefs.GetString(Key_FirstSessionDateTime, DateTime.Now.ToString(FMT));
			return System.DateTime.ParseExact(S,FMT, CultureInfo.InvariantCulture);}
	}

	public bool AlreadyRated {
		get { 
			int alreadyRated = PlayerPrefs.GetInt(Key_AlreadyRated, 0);

			if (alreadyRated == 1)
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// Held in memory only, so it resets whenever the app restarts.
	/// </summary>
	public bool AskedRateToday {
		get { return askedToday; }
		set { askedToday = value; }
	}

	public void PlayerRatedGame() {
		PlayerPrefs.SetInt (Key_AlreadyRated, 1);
	}

	/// <summary>
	/// Gets the number of times the player started the App.
	/// </summary>
	/// <value>The number of sessions.</value>
	public int SessionCount
	{
		get
		{
			if (PlayerPrefs.HasKey(Key_NumberOfSessions))
			{
				return PlayerPrefs.GetInt(Key_NumberOfSessions);
			}
			else
				return 0;
		}
	}

	public int DaysSinceFirstLaunch {
		// Whole days only, e.g. 1 day 23 h reads as 1.
		get{ return (DateTime.Now - FirstSessionDateTime).Days;	}
	}
	
	/// <summary>
	/// Gets the total time (in seconds) the player spent using the app.
	/// </summary>
	/// <value>The total time spent.</value>
	public float TotalTimeSpent
	{
		get
		{
			return PlayerPrefs.GetFloat(Key_TotalTimeSpent, 0);
		}
	}
	
	/// <summary>
	/// In-memory counter; it is not persisted and restarts at 0 with each app run.
	/// </summary>
	public void StartGameplay() {
		m_GameSinceSessionStart++;
	}
}
