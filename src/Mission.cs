/*
 * Links a scene mission to its saved record in UserCollection by m_MissionUniqueID; Result loads
 * that record on first read and caches it until ForceResultUpdate clears the cache, and the
 * completion and key properties all read through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour
{
	public string m_MissionUniqueID;
	
	protected int m_MissionNumber = 1; // pour la rétrocompatibilité de l'unityeditor
	[System.NonSerialized]
	public MissionResult m_MissionResult = null;

	public float TimeForPerfect;

	public List<MapSection> SectionsInMission = new List<MapSection>();


	public int MissionNumber
	{
		get
		{
			return MapManager.Instance.AllMissionsPack.GetMissionIndex(m_MissionUniqueID);
		}
	}

	public string MissionUniqueID
	{
		get
		{
			return m_MissionUniqueID;
		}
	}

	public void SetUniqueId(string id)
	{
		m_MissionUniqueID = id;
	}

	[System.NonSerialized]
	public bool loaded = false;

	public MissionResult Result
	{
		get
		{
			// A null record is requested again on each read; an empty id is logged but still
			// passed to UserCollection.
			if(!loaded || m_MissionResult == null)
			{
				if(string.IsNullOrEmpty(m_MissionUniqueID))
				{
					Debug.LogError("ERROR NO MissionUniqueId set");
				}
				m_MissionResult = UserCollection.Instance.GetMissionResult(m_MissionUniqueID);
				loaded = true;
									
				if (m_MissionResult == null)
				{
					Debug.LogError("ERROR WHILE LOADING MISSION RESULT GOD DAMN IT TO FUCKIN HELL");
				}
			}
			return m_MissionResult;
		}
	}

	public void ForceResultUpdate()
	{
		m_MissionResult = null;
		loaded = false;
	}

	private void Awake()
	{
        loaded = false;
    }

	public bool Completed
	{
		get
		{
            return Result.Completed;
		}
    }
	public bool PerfectTime
	{
		get
		{
			// -1 means no recorded time; otherwise the time must be strictly under TimeForPerfect.
			if (Result.CompletionTime == -1) return false;
			return (Result.CompletionTime < TimeForPerfect);
		}
	}
	public bool SpecialObjectiveCompleted
	{
		get
		{
			return false;
		}
	}
	public bool CompletedNoKill
	{
		get
		{
			return Result.CompletedNoKill;
		}
	}
	public int KeysEarned
	{
		get
		{
			// One key each for completion, perfect time and no kill: finishing in 40 with
			// TimeForPerfect 45 and a kill gives 2.
			int amount = 0;
			if (Completed) amount++;
			if (PerfectTime) amount++;
			if (CompletedNoKill) amount++;
			return amount;
		}
	}

	public void SaveScore(MissionResult mr)
	{		
		UserCollection.Instance.UpdateMissionResult(m_MissionUniqueID, mr);
	}
}
