using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// This class is the one that saves and loads Challenges when needed.
/// </summary>
public class ChallengeLoader {
	
	private const string saveFilename = "chlngs.sec";
	private ChallengesManager challengeManager;

	/// <summary>
	/// Constructor of ChallengeLoader
	/// </summary>
	/// <param name="challengeManager">Challenge manager that build a ChallengeLoader</param>
	public ChallengeLoader(ChallengesManager challengeManager) {
		this.challengeManager = challengeManager;
	}
	
	public string GetSaveFilePath() {
		// Unity's persistentDataPath is kept between runs of the app, so the save survives
		// restarts.
		return Path.Combine(Application.persistentDataPath, saveFilename);
	}
	
	/// <summary>
	/// This function saves the daily and weekly challenges of the ChallengeManager script
	/// into a ChallengeState and writes it in a binary file.
	/// </summary>
	public void SaveAllChallenges() {
		BinaryFormatter formatter = new BinaryFormatter();
		// File.Create overwrites any earlier save before serialization begins.
		FileStream fs = File.Create(GetSaveFilePath());
		
		bool success = true;
		String message = "";
		
		ChallengeState challengeState = new ChallengeState();
		
		foreach(Challenge c in challengeManager.runningChallenges) {
		}
		
		// The manager's getters log an error and return null for an empty slot, and that null is
		// stored as it is.
		challengeState.Daily1 = challengeManager.Daily1;
		challengeState.Daily2 = challengeManager.Daily2;
		challengeState.Weekly = challengeManager.Weekly;
		
		try {
			formatter.Serialize(fs, challengeState);
			message = "Saved file to : " + GetSaveFilePath();
		} catch (Exception ex) {
			success = false;
			message = "Unable to serialize Challenges: " + ex.ToString();
		}
		// The stream is closed after the try block, so it is closed whether serialization
		// succeeded or threw.
		fs.Close();
		
		// Listeners read a bool under "success" and a string under "message".
		EventManager.Instance.FireEvent(EventType.CHALLENGE_SAVED, new Hashtable { { "success", success }, { "message", message } });
	}
	
	/// <summary>
	/// This function loads all the challenges from the save file and
	/// push it into the challange manager.
	/// </summary>
	public void LoadAllChallenges() {
		
		bool success = true;
		String message = "";
		ChallengeState challengeState = null;
		
		// With no save file the load counts as failed and the state stays null, so the manager
		// keeps its empty slots.
		if(File.Exists(GetSaveFilePath())) {
			BinaryFormatter formatter = new BinaryFormatter();
			FileStream fs = File.Open(GetSaveFilePath(), FileMode.Open);
			try {
				challengeState = (ChallengeState)formatter.Deserialize(fs);
				message = "Loaded file from : " + GetSaveFilePath();
			} catch (Exception ex) {
				success = false;
				message = "Unable to deserialize Challenges: " + ex.ToString();
				Debug.Log(message);
			}
			fs.Close();
		} else {
			success = false;
			message = "No file to load at path : " + GetSaveFilePath();
			Debug.LogWarning(message);
		}
		
		// The manager is only changed after a successful read. Otherwise FillChallenges later
		// generates new challenges.
		if (success && challengeState != null) {
			challengeManager.RestoreAllChallenges(challengeState);
		}
		
		// CHALLENGE_LOADED is fired in every case, including a missing or unreadable file.
		EventManager.Instance.FireEvent(EventType.CHALLENGE_LOADED, new Hashtable { { "success", success }, { "message", message } });
	}

	public void SaveChallengeMemory() {
		Debug.Log("TODO Save memory");
	}

	public void LoadChallengeMemory() {
		Debug.Log("TODO Load memory");
	}

}
