using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain data for one run; timestamps of -1 mean unset, which drives IsInProgress and HasEnded.
/// </summary>
public class GameSession  {

	//start and end time of the session
	public float StartTime = -1f;
	public float EndTime = -1f;
	public int ContinueUsed = 0;
	
	//score to date
	public int Score = 0;
	public int Money = 0;

	//map progression and stats
	public int MapSectionsCleared = 0;
	public int EnemiesKilled = 0;
	public int ItemsStolen = 0;
	public List<Pickable_Item> StolenItems = new List<Pickable_Item>();

	//total play time
	public float TotalTime {
		// Before start it is 0, while running it counts up to now, and after end it is fixed at
		// EndTime minus StartTime.
		get { 
			if (IsInProgress) {
				return Time.time - StartTime;
			}
			else if (HasEnded) {
				return (EndTime - StartTime);
			}
			else {
				return 0;
			}
		}
	}

	//Is the session in progress
	public bool IsInProgress {
		get { 
			return StartTime >= 0 && EndTime < 0; 
		}
	}

	//Has the session ended 
	public bool HasEnded {
		get { 
			return StartTime >= 0 && EndTime > 0; 
		}
	}

	//start the session
	public void StartSession () {
		// Clears the end time and resets counters but not ItemsStolen or StolenItems, which persist
		// across sessions on the same object.
		StartTime = Time.time;
		EndTime = -1f;
		EnemiesKilled = 0;
		Score = 0;
		Money = 0;
		// Each call adds listeners again, so starting the same session object twice registers the
		// handlers twice.
		StartRecordingSessionEvents();
	}

	public void ResumeSession () {
		EndTime = -1f;
	}
	
	//end the session
	public void EndSession () {
		EndTime = Time.time;
		if (StartTime > EndTime) {
			Debug.LogError("Session start time > end time. This should never happen.");
		}
	}

	//add score
	public void AddScore (int n) {
		// Score added while the session is not running is dropped with a warning.
		if (IsInProgress) {
			Score += n;
		}
		else {
			Debug.LogWarning("Trying to add score to a session not in progress. Aborting.");
		}
	}

	//add money
	public void AddMoney (int n) {
		if (IsInProgress) {
			Money += n;
		}
		else {
			Debug.LogWarning("Trying to add score to a session not in progress. Aborting.");
		}
	}

	public void UseContinue () {
		if (IsInProgress) {
			Debug.LogError("Can't continue a session already in progress. Aborting.");
			return;
		}

		EndTime = -1f;
	}

	void StartRecordingSessionEvents () {
		EventManager.Instance.Listen(EventType.KILL_ENEMY, this.OnEnemyKilled);
		EventManager.Instance.Listen(EventType.PICKUP_ITEM, this.OnPickupItem);
	}



	public void OnEnemyKilled (TrackingEvent evt) {
		TE_EnemyKilledEvent e = (TE_EnemyKilledEvent)evt;

		EnemiesKilled ++;
	}


	/// <summary>
	/// This path and OnScoreOrbPickedUp add to the totals without checking IsInProgress.
	/// </summary>
	public void OnItemStolen (Pickable_Item item) {
		StolenItems.Add(item);
		Score += item.ScoreAddedOnPickup;
		Money += item.MoneyAddedOnPickup;
	}

	public void OnPickupItem (TrackingEvent evt) {
	}

	public void OnScoreOrbPickedUp (int scoreValue) {
		Score += scoreValue;
	}

	public void OnSectionCleared (TrackingEvent evt) {
		
		SectionType sectionType = evt.GetData<SectionType>("section_type");
	}

	public void OnPlayerDied (EnemyType killedBy) {

	}

}
