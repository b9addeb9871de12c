using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//--------------------------------------------------
// IMPLEMENTATION OF THE MEDALS MANAGER
// USING THE DESIGN PATTERNS : SINGLETON & MEDIATOR
//--------------------------------------------------

public class MedalsManager : MonoBehaviour {
	
	// This singleton reference the medal manager and his instance.
	private static MedalsManager _instance;
	
	// The medals that will be able to be collected during the running session.
	public List<Medal> runningMedals;

	// The medals that are obtained by the player (one obtained is a medal earned for ever.)
	public List<Medal> obtainedMedals;

	/// <summary>
	/// Lists are recreated on Awake, so earned medals live only as long as this component.
	/// </summary>
	void Awake()
	{
		runningMedals = new List<Medal>();
		obtainedMedals = new List<Medal>();

	}


	// Create the session medals. 
	// Need to call it when starting a new game session.
	public void InitGameSessionMedals()
	{
		AddMedal(new M_ScoreXWithoutKilling(50));
		AddMedal(new M_KillXEnemies(10));
		AddMedal(new M_StealXValuables(10));
		AddMedal(new M_ScoreXWithoutUnderwater(100));
		AddMedal(new M_ScoreXWithoutStealingAnyValuable(100));
		AddMedal(new M_ReachDifficultyX(2));
		AddMedal(new M_ReachDifficultyX(3));
		AddMedal(new M_ReachDifficultyX(4));
		AddMedal(new M_ReachDifficultyX(5));
		AddMedal(new M_ScoreXInLessThanYSeconds(50, 5));
		AddMedal(new M_WalkXWithoutScoring(5));
		AddMedal(new M_WalkXSteps(100));
	}

	// register a medals in the running medals list which will make the medals avaibale for the player in this session.
	public void AddMedal(Medal medal)
	{
		runningMedals.Add(medal);
	}

	// Earn a medal to the player, register it to the obtained medals list and trigger an event that may be catch
	// by objects listening for this event.
	public void EarnMedal(Medal medal)
	{
			Debug.Log("Earn medal : " + medal.name);

		// Contains compares references, so a new instance with the same name is stored again.
		if(!obtainedMedals.Contains(medal)) obtainedMedals.Add(medal);

		// Trigger event.
		EventManager.Instance.FireEvent(EventType.MEDAL_EARNED, new Hashtable {{"medal_name",medal.name}});
	}

	// This method is like the hello world of a singleton. It just a method that can be called from an instance variable.
	public void Ping()
	{
			Debug.Log("Hello from Medals Manager");
	}

	// INSTANCE (SINGLETON)
	public static MedalsManager Instance 
	{
		get
		{
			// Returns the scene instance, or creates a persistent one when none exists.
			lock(_lock)
			{
				if(_instance == null)
				{
					_instance = (MedalsManager) FindObjectOfType (typeof(MedalsManager));
					
					
					// With duplicates present the first found is kept and returned.
					if (FindObjectsOfType(typeof(MedalsManager)).Length > 1) {
						Debug.LogError ("[Singleton] Something went really wrong " +
							" - there should never be more than 1 singleton!" +
								" Reopenning the scene might fix it.");
						return _instance;
					}
					
					if (_instance == null) {
						GameObject singleton = new GameObject ();
						_instance = singleton.AddComponent<MedalsManager> ();
						singleton.name = "(singleton) " + typeof(MedalsManager).ToString ();
						DontDestroyOnLoad (singleton);
						Debug.Log ("[Singleton] An instance of " + typeof(MedalsManager) +
							" is needed in the scene, so '" + singleton +
								"' was created with DontDestroyOnLoad.");
					}
				}
				
				return _instance;
			}
		}
	}
	
	private static object _lock = new object();
	
}
