/*
 * ScriptableObject describing a pack of missions whose ids, paths and perfect times are parallel
 * lists matched by index, and whose keys earned come from each mission's saved result, up to three
 * per mission.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class MissionPack : ScriptableObject
{
	public string PackUniqueId;
	public string PackName;
	public Sprite PackArtwork;
	public string PrefabPath = "MISSIONS/";
	public int KeysToUnlock = 0;

	public List<string> MissionIds = new List<string>();

	public List<string> MissionPaths = new List<string>();	
	public List<float> MissionPerfectTimes = new List<float>();

	public int GetTotalKeysEarned()
	{
		int score = 0;
		foreach(string id in MissionIds)
		{
			MissionResult result = UserCollection.Instance.GetMissionResult(id);
			if (result.Completed) score++;
			// MissionPerfectTimes must be at least as long as MissionIds, since the perfect time
			// is read at the id's index.
			if (result.CompletionTime != -1 && result.CompletionTime < MissionPerfectTimes[MissionIds.IndexOf(id)]) score++;
			if (result.CompletedNoKill) score++;
		}


		return score;
	}

	public int GetTotalKeys()
	{
		return MissionIds.Count * 3;
	}

	public bool IsUnlocked
	{
		get
		{
			return (MapManager.Instance.m_CollectionOfSections.GetTotalKeys() >= KeysToUnlock);
		}
	}

	public void AttributeIds()
	{
		//we can't attribute ids if no pack unique id was set.
		if(string.IsNullOrEmpty(PackUniqueId))
		{
			Debug.LogError("Pack Unique Id must not be null. Aborting.");
		}
		else
		{
			MissionIds.Clear();
			for (int i = 0; i < MissionPaths.Count; i++)
			{
				// For PackUniqueId "forest" and two paths this gives "pack_forest_mission_0" and
				// "pack_forest_mission_1".
				string missionUniqueId = "pack_" + PackUniqueId + "_mission_" + i;
				MissionIds.Add(missionUniqueId);
			}
		}
	}

	public int GetMissionIndex(string id)
	{
		for(int i = 0; i < MissionIds.Count; i++)
		{
			if(MissionIds[i].Equals(id))
			{
				return i;
			}
		}
		// An unknown id also yields 0, the same as the first mission.
		return 0;
	}

}
