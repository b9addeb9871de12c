/*
 * A debug harness for a scene. On Start it checks that the event, medals and challenges managers
 * respond, subscribes Say to KEY_DOWN, and, depending on inspector flags, builds challenges,
 * resets the user collection and unlocks the listed items. Update maps keys to debug actions that
 * fire events or save and load challenges, so listeners can be exercised without playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TEST : MonoBehaviour {

	[SerializeField]
	private TE_EnemyKilledEvent enemyKilledEvent;

	public List<Unlockable> addToUnlocked;

	public bool challenge = false;
	public bool resetCollection = false;

	int score = 0;

	void Start () {
		

		// Each ping has its own try block, so one unreachable manager is logged without skipping
		// the checks after it.
		try {
			EventManager.Instance.Ping();
		} catch (System.Exception e) {
			Debug.LogError("Event Manager unreachable: " + e);
		}

		try {
			MedalsManager.Instance.Ping();
		} catch (System.Exception e) {
			Debug.LogError("Medals Manager unreachable: " + e);
		}

		try {
			ChallengesManager.Instance.Ping();
		} catch (System.Exception e) {
			Debug.LogError("Challenges Manager unreachable: " + e);
		}

		// Creates the event object that the K key reuses, replacing any value serialized into the
		// field.
		CreateEvents();


		EventManager.Instance.Listen(EventType.KEY_DOWN, this.Say);

		if (challenge) {
			C_FinishXLevelsWithoutKill c1 = new C_FinishXLevelsWithoutKill();
			c1.Config(2);	
			ChallengesManager.Instance.AddChallenge(c1);

			C_FinishXLevelsWithoutKill c2 = new C_FinishXLevelsWithoutKill();
			c2.Config(10);	
			ChallengesManager.Instance.AddChallenge(c2);

			C_CollectXOrbs c3 = new C_CollectXOrbs();
			c3.Config(5);

			C_RunXCasesOnWater c6 = new C_RunXCasesOnWater();
			c6.Config(3);	
			ChallengesManager.Instance.AddChallenge(c6);
		}

		// The reset runs before the unlocks, so the listed items are added to a freshly reset
		// collection.
		if (resetCollection) {
			UserCollection.Instance.Reset();
		}

		if (addToUnlocked != null) {
			foreach (Unlockable u in addToUnlocked) {
				UserCollection.Instance.AddItemToCollection(u.ItemRealId);
			}
		}
	}

	void CreateEvents () {
		enemyKilledEvent = new TE_EnemyKilledEvent();
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Keypad5)) {
			// Fires KEY_DOWN with a keycode of 5, which the Say listener logs.
			EventManager.Instance.FireEvent(new TrackingEvent(EventType.KEY_DOWN, new Hashtable {{"keycode", 5}}));
		}

		if (Input.GetKeyDown (KeyCode.Keypad1)) {
			ChallengesManager.Instance.FillChallengeList();
		}
		
		//Start Level Debug
		if (Input.GetKeyDown (KeyCode.Keypad7)) {
			Debug.Log("DBG - Send event Start Level");
			EventManager.Instance.FireEvent(new TE_LevelStartEvent("undefined", 0, SectionType.EASY) );
		}

		//End Level Debug
		if (Input.GetKeyDown (KeyCode.Keypad8)) {
			Debug.Log("DBG - Send event End Level");
			EventManager.Instance.FireEvent(EventType.LEVEL_END);
		}

		//Kill Enemy Debug
		if (Input.GetKeyDown (KeyCode.K)) {
			Debug.Log("DBG - Send event Kill Enemy");
			// The same event object is refilled by Init and fired again on every press.
			enemyKilledEvent.Init(EnemyType.ARMORED, CaseType.FREE, CaseType.FREE, false, false);
			EventManager.Instance.FireEvent(enemyKilledEvent);
		}

		//Save Challenges
		if (Input.GetKeyDown (KeyCode.S)) {
			Debug.Log("Save Challenges");
			ChallengesManager.Instance.SaveAllChallenges();
		}

		//load Challenges
		if (Input.GetKeyDown (KeyCode.L)) {
			Debug.Log("Load Challenges");
			ChallengesManager.Instance.LoadAllChallenges();
		}

		//score
		if (Input.GetKeyDown (KeyCode.V)) {
			Debug.Log("Score 10 pts");
			// The local counter is separate from GameSession. The payload copies GameManager's
			// SCORE_UPDATE shape, so the third press sends point_scored 10 and new_score 30.
			score+=10;
			EventManager.Instance.FireEvent(EventType.SCORE_UPDATE, new Hashtable {{"point_scored", 10}, {"new_score", score}});
		}
	}


	void Say (TrackingEvent evt) {
		// Events without a keycode entry are ignored rather than read.
		if (evt.ContainsData("keycode")) {
			Debug.Log("Push Key " + evt.GetData<int>("keycode"));
		}
	}

}
