/*
 * ScriptableObject listing mission packs; GetMissionCount adds up the MissionPaths counts of every
 * pack, so packs with 4 and 6 paths give 10.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu()]
public class MissionCollection : ScriptableObject {

	private const string MissionPath = "MISSIONS/";

	public List<MissionPack> MissionPacks;

	public int GetMissionCount
	{
		get
		{
			int total = 0;
			foreach(MissionPack pack in MissionPacks)
			{
				total += pack.MissionPaths.Count;
			}
			return total;
		}
	}

	
    public string GetMissionPrefabName(string Mission)
    {
        return "UNDEFINED";
    }
}
