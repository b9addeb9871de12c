using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is the main manager of Challenge.
/// There can be only one in the scene.
/// It will inform the class Challenge of what type of event it listens.
/// </summary>
public class ChallengesManager : MonoBehaviour {


#region FIELDS
	/// <summary>
	/// Private object used to create only one Instance of the
	/// ChallengesManager class when run.
	/// </summary>
	private static object _lock = new object();
	
	/// <summary>
	/// The challenges manager instance in the scene.
	/// </summary>
	public static ChallengesManager _instance;
	
	/// <summary>
	/// The running challenges.
	/// </summary>
	public List<Challenge> runningChallenges;

	/// <summary>
	/// The current daily 1 challenge.
	/// </summary>
	private Challenge m_Daily1;

	/// <summary>
	/// The current daily 2 challenge.
	/// </summary>
	private Challenge m_Daily2;

	/// <summary>
	/// The current weekly challenge.
	/// </summary>
	private Challenge m_Weekly;

	/// <summary>
	/// The finished challenges.
	/// </summary>
	public List<Challenge> finishedChallenges;
	
	/// <summary>
	/// The max number of challenge running simultaneously, not used
	/// until we think of reinstate the idea of dynamic pick of challenges.
	/// </summary>
	public int nbSimultaneousChallenge;

	/// <summary>
	/// The challenges listeners.
	/// </summary>
	private Dictionary<Challenge, List<KeyValuePair<EventType, EventAction>>> challengesListeners;
	
	/// <summary>
	/// The challenges memory.
	/// </summary>
	private Dictionary<ChallengeType, ChallengeInfo> challengeMemory;

	/// <summary>
	/// The challenge type list.
	/// </summary>
	private List<ChallengeType> challengeTypeList;

	/// <summary>
	/// Variable that indicates if challenges are loaded.
	/// </summary>
	public bool ChallengesAreReady = false;

#endregion

#region GETTERS / SETTERS

	/// <summary>
	/// Gets Daily 1 challenge.
	/// </summary>
	public Challenge Daily1 {
		// The slot getters log an error but still return null when a slot is empty, so callers
		// must check the result.
		get {
			if(m_Daily1 != null) {
				return m_Daily1;
			} else {
				Debug.LogError("No Daily 1 Challenge.");
				return null;
			}
		}
	}
	
	/// <summary>
	/// Gets Daily 2 challenge.
	/// </summary>
	public Challenge Daily2 {
		get {
			if (m_Daily2 != null) {
				return m_Daily2;
			} else {
				Debug.LogError("No Daily 2 Challenge.");
				return null;
			}
		}
	}
	
	/// <summary>
	/// Gets weekly challenge.
	/// </summary>
	public Challenge Weekly {
		
		get {
			if(m_Weekly != null) {
				return m_Weekly;
			} else {
				Debug.LogError("No Weekly Challenge.");
				return null;
			}
		}
	}
#endregion

	/// <summary>
	/// Initialises the lists of the ChallengesManager.
	/// </summary>
	void Awake() {
		// These collections are created in Awake because Start restores challenges whose Init
		// calls Listen, which writes to challengesListeners.
		runningChallenges = new List<Challenge>();
		finishedChallenges = new List<Challenge>();
		challengesListeners = new Dictionary<Challenge, List<KeyValuePair<EventType, EventAction>>>();
		
		challengeTypeList = new List<ChallengeType>();
		PopulateChallengeTypeList();
	}
	
	/// <summary>
	/// When Challenge Manager is ready (after Awake).
	/// </summary>
	void Start () {
		// Order matters: load the saved slots, drop expired ones, generate challenges for empty
		// slots, then save so the new ones persist.
		LoadAllChallenges();
		DeleteExpiredChallenges();
		FillChallenges();
		
		SaveAllChallenges();

		// The flag is set before the event fires so handlers already see it as true.
		ChallengesAreReady = true;
		EventManager.Instance.FireEvent(EventType.CHALLENGES_READY, new Hashtable());

	}

	/// <summary>
	/// Deletes the expired challenges.
	/// </summary>
	public void DeleteExpiredChallenges() {
		// A challenge's listeners are removed before its slot is cleared. An empty slot is
		// refilled by FillChallenges.
		if(m_Daily1 != null && m_Daily1.ExpirationDate < DateTime.Now) {
			Forget(m_Daily1);
			m_Daily1 = null;
		}
		if (m_Daily2 != null && m_Daily2.ExpirationDate < DateTime.Now) {
			Forget(m_Daily2);
			m_Daily2 = null;
		}
		if (m_Weekly != null && m_Weekly.ExpirationDate < DateTime.Now) {
			Forget(m_Weekly);
			m_Weekly = null;
		}
	}

	/// <summary>
	/// Fills the challenges.
	/// </summary>
	public void FillChallenges() {
		// The daily window starts at the current 4-hour block: (Hour / 4) * 4 turns 14:37 into
		// 12:00.
		DateTime dt = DateTime.Now;

		// Daily challenges fields
		int dt_hour_day = (dt.Hour / 4) * 4;

		// Week challenge fields
		TimeSpan span;
		// This counts the days back to Monday, so weeks run Monday to Sunday. Sunday is 6 days
		// back and Thursday is 3.
		switch(dt.DayOfWeek) {
		case DayOfWeek.Sunday:
			span = TimeSpan.FromDays(6);
			break;
		case DayOfWeek.Monday:
			span = TimeSpan.FromDays(0);
			break;
		case DayOfWeek.Tuesday:
			span = TimeSpan.FromDays(1);
			break;
		case DayOfWeek.Wednesday:
			span = TimeSpan.FromDays(2);
			break;
		case DayOfWeek.Thursday:
			span = TimeSpan.FromDays(3);
			break;
		case DayOfWeek.Friday:
			span = TimeSpan.FromDays(4);
			break;
		case DayOfWeek.Saturday:
			span = TimeSpan.FromDays(5);
			break;
		default:
			span = TimeSpan.FromDays(0);
			break;
		}

		// dt1 is the start of the current 4-hour block. dt7 is midnight on this week's Monday.
		DateTime dt1 = new DateTime(dt.Year, dt.Month, dt.Day, dt_hour_day, 0, 0);
		DateTime dt7 = new DateTime(dt.Year, dt.Month, dt.Day) - span;

		if(m_Daily1 == null) {
			// Random.Range with ints excludes the maximum, so dailies get levels 0 to 6 and the
			// weekly gets 7 to 10. Both ranges stay inside the factory's table.
			m_Daily1 = GenerateNewDailyChallenge(UnityEngine.Random.Range(0, 7));
			// A daily lasts 4 hours from the start of its block. A daily created at 14:37 spans
			// 12:00 to 16:00.
			m_Daily1.SetDates(dt1, TimeSpan.FromHours(4));
		}

		if(m_Daily2 == null) {
			// Daily2 avoids Daily1's type and the weekly avoids both. m_Daily1 has already been
			// filled above by this point.
			m_Daily2 = GenerateDifferentDailyChallenge(m_Daily1.type, UnityEngine.Random.Range(0, 7));
			m_Daily2.SetDates(dt1, TimeSpan.FromHours(4));
		}

		if(m_Weekly == null) {
			m_Weekly = GenerateDifferentDailyChallenge(m_Daily1.type, m_Daily2.type, UnityEngine.Random.Range(7, 11));
			m_Weekly.SetDates(dt7, TimeSpan.FromDays(7));
		}
	}

	/// <summary>
	/// Adds the challenge.
	/// </summary>
	/// <param name="challenge">Challenge.</param>
	public void AddChallenge(Challenge challenge) {
		runningChallenges.Add(challenge);
	}

	/// <summary>
	/// Listen the specified by type with an action, and also the challenge listener.
	/// </summary>
	/// <param name="challenge">Challenge.</param>
	/// <param name="type">Type.</param>
	/// <param name="action">Action.</param>
	public void Listen(Challenge challenge, EventType type, EventAction action) {
		// Each registered action is also recorded per challenge so that Forget can remove it from
		// the EventManager later.
		int id = EventManager.Instance.Listen(type, action);
		if (!challengesListeners.ContainsKey(challenge)) {
			challengesListeners.Add(challenge, new List<KeyValuePair<EventType, EventAction>>());
		}
		challengesListeners[challenge].Add(new KeyValuePair<EventType, EventAction>(type, action));
	}

	/// <summary>
	/// Forget the specified challenge.
	/// No longer listen for the type
	/// </summary>
	/// <param name="challenge">Challenge.</param>
	public void Forget(Challenge challenge) {
		// A challenge that never registered any listener has nothing to remove.
		if (!challengesListeners.ContainsKey(challenge)) {
			return;
		}
		foreach (KeyValuePair<EventType, EventAction> kpv in challengesListeners[challenge]) {
			EventManager.Instance.Forget(kpv.Key, kpv.Value);
		}
	}

	/// <summary>
	/// Populates the challenge type list.
	/// </summary>
	public void PopulateChallengeTypeList() {
		// Only these eight types are drawn for the slots. The weekly must avoid two types, so the
		// list needs at least three.
		challengeTypeList = new List<ChallengeType>() {
			ChallengeType.PickUpXPreciousItems,
			ChallengeType.KnockOutXEnemies,
			ChallengeType.DiveIntoWaterXTimes,
			ChallengeType.BlinkXTimes,
			ChallengeType.RunXCasesOnWater,
			ChallengeType.CollectXOrbs,
			ChallengeType.RetryXTimes,
			ChallengeType.ScoreX
		};
	}

	/// <summary>
	/// Creates the new challenge memory.
	/// </summary>
	public void CreateNewChallengeMemory() {
		// Entries exist only for the types in challengeTypeList. GetFinishedChallenges reads this
		// dictionary, so it must be created first.
		challengeMemory = new Dictionary<ChallengeType, ChallengeInfo>();
		foreach (ChallengeType ct in challengeTypeList) {
			challengeMemory[ct] = new ChallengeInfo(ct);
		}
	}

	/// <summary>
	/// Generates the new daily challenge.
	/// </summary>
	/// <returns>The new daily challenge.</returns>
	public Challenge GenerateNewDailyChallenge() {
		return GenerateNewDailyChallenge(0);
	}

	/// <summary>
	/// Generates the new daily challenge based on a level.
	/// </summary>
	/// <returns>The new daily challenge for the state level.</returns>
	/// <param name="level">Level.</param>
	public Challenge GenerateNewDailyChallenge(int level) {
		// A uniform pick over challengeTypeList. The upper bound is exclusive, so n is always a
		// valid index.
		int n = UnityEngine.Random.Range(0, challengeTypeList.Count);
		ChallengeType ct = challengeTypeList[n];
		return ChallengeFactory.CreateNewChallenge(ct, level);
	}

	/// <summary>
	/// Generates a new daily challenge 
	/// for only one challenge type to avoid.
	/// </summary>
	/// <returns>The different daily challenge.</returns>
	/// <param name="t1">The type one.</param>
	/// <param name="level">Level.</param>
	public Challenge GenerateDifferentDailyChallenge(ChallengeType t1, int level) {
		return GenerateDifferentDailyChallenge(t1, t1, level);
	}

	/// <summary>
	/// Generates a new daily challenge 
	/// for only two challenge type to avoid.
	/// </summary>
	/// <returns>The different daily challenge.</returns>
	/// <param name="t1">Type one.</param>
	/// <param name="t2">Type two.</param>
	/// <param name="level">Level.</param>
	public Challenge GenerateDifferentDailyChallenge(ChallengeType t1, ChallengeType t2, int level) {
		Challenge challenge;
		challenge = GenerateNewDailyChallenge(level);
		// these protections against infinite loops are useless as long as there are more than 1 type
		for (int i = 0; i < 100 && (challenge.type == t1 || challenge.type == t2); i++) {
			// A rejected draw has its listeners removed before it is replaced. After 100 tries the
			// last draw is returned even if its type matches.
			Forget(challenge);
			challenge = GenerateNewDailyChallenge(level);
		}
		return challenge;
	}

	/// <summary>
	/// Ends the challenge.
	/// </summary>
	/// <param name="challenge">Challenge.</param>
	public void EndChallenge(Challenge challenge) {
		// A finished challenge moves from running to finished and stops receiving events.
		runningChallenges.Remove(challenge);
		finishedChallenges.Add(challenge);
		Forget(challenge);
	}

	/// <summary>
	/// Gets the finished challenges.
	/// </summary>
	/// <returns>The finished challenges.</returns>
	public List<Challenge> GetFinishedChallenges() {
		foreach(Challenge c in finishedChallenges) {
			if (c.type != ChallengeType.UNDEFINED) {
				// This lookup needs c.type to be one of the types created in challengeMemory.
				challengeMemory[c.type].UpdateLastSuccessChallenge(c);
				
			}
		}
		return finishedChallenges;
	}

	/// <summary>
	/// Fills the challenge list.
	/// </summary>
	public void FillChallengeList() {
		FlushChallenges();
		// When running challenges exceed the allowed number, the count is negative and the loop
		// below adds nothing.
		int nbChallengesToAdd = nbSimultaneousChallenge - runningChallenges.Count;
		if (nbChallengesToAdd < 0 || nbChallengesToAdd > nbSimultaneousChallenge) {
			Debug.LogError("[ChallengeManager] Error in number of challenges to add:\n"
			               + "Running: " + runningChallenges.Count
			               + ", simultaneous allowed: " + nbSimultaneousChallenge
			               + ", nb to add: " + nbChallengesToAdd);
		}
		for (int i = 0; i < nbChallengesToAdd; i++) {
			// Challenges added this way are always level 0.
			Challenge c = GenerateNewDailyChallenge();
			if (c != null) {
				AddChallenge(c);
			} else {
				Debug.LogError("[ChallengeManager] Error while generating new Challenge");
			}
		}
	}

	/// <summary>
	/// Flushes the challenges.
	/// The challenges are Daily by design.
	/// </summary>
	public void FlushChallenges() {
		Debug.LogWarning("FlushChallenges - Not yet implemented");
	}

	/// <summary>
	/// Invokes the challenge loader for
	/// saving all the challenges that are running in the scene.
	/// </summary>
	public void SaveAllChallenges() {
		// The loader holds no state besides this manager, so a new one is made on each call.
		ChallengeLoader CL = new ChallengeLoader(this);
		CL.SaveAllChallenges();
	}

	/// <summary>
	/// Invokes the challenge loader for 
	/// loading all the challenges in the scene.
	/// </summary>
	public void LoadAllChallenges() {
		ChallengeLoader CL = new ChallengeLoader(this);
		CL.LoadAllChallenges();
	}

	/// <summary>
	/// Restores the challenges from a challengeState.
	/// </summary>
	/// <param name="challengeState">Challenge state.</param>
	public void RestoreAllChallenges(ChallengeState challengeState) {
		foreach(Challenge c in challengeState.challenges) {
			AddChallenge(c);
			// Event subscriptions are not part of the saved data, so each restored challenge must
			// run Init again to listen.
			c.Init();
		}
		
		m_Daily1 = challengeState.Daily1;
		m_Daily1.Init();
		m_Daily2 = challengeState.Daily2;
		m_Daily2.Init();
		m_Weekly = challengeState.Weekly;
		m_Weekly.Init();
	}

	/// <summary>
	/// Saving the memory of the challenges.
	/// </summary>
	public void SaveChallengeMemory() {
	}

	/// <summary>
	/// Invokes the challenge loader for
	/// loading all the memory of the challenges already played.
	/// </summary>
	public void LoadChallengeMemory() {
		ChallengeLoader CL = new ChallengeLoader(this);
		CL.LoadChallengeMemory();
		// Memory is created fresh only when loading left it null.
		if (challengeMemory == null) {
			CreateNewChallengeMemory();
		}
	}

	/// <summary>
	/// This function test the connection to the challenge managers.
	/// </summary>
	public void Ping() {
		Debug.Log("Hello from Challenge Manager");
	}

#region SINGLETON PATTERN

	/// <summary>
	/// This method that takes care of the singleton pattern which prevents
	/// more than one instance to be created.
	/// It will also make sure that this instance will not be destroyed from scene to
	/// scene thanks to DontDestroyObject
	/// </summary>
	/// <returns>The instance of the class when created once</returns>
	public static ChallengesManager Instance {
		get {
			// The lock makes lookup and creation one step. The first call with no manager in the
			// scene creates one that survives scene loads.
			lock (_lock) {
				if (_instance == null) {
					_instance = (ChallengesManager) FindObjectOfType(typeof(ChallengesManager));
					// With more than one manager in the scene, the error is logged and the first
					// one found is returned.
					if (FindObjectsOfType(typeof(ChallengesManager)).Length > 1) {
						Debug.LogError("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
							" Reopenning the scene might fix it.");
						return _instance;
					}
					if (_instance == null) {
						GameObject _challengeManager = new GameObject();
						_instance = _challengeManager.AddComponent<ChallengesManager>();
						_challengeManager.name = "(singleton) " + typeof(ChallengesManager).ToString();
						DontDestroyOnLoad(_challengeManager);
						Debug.Log("[Singleton] An instance of " + typeof(ChallengesManager) +
							" is needed in the scene, so '" + _challengeManager +
							"' was created with DontDestroyOnLoad.");
					}
				}
				return _instance;
			}
		}
	}
#endregion
}
