
/*
 * Holds plain data for one map section: its name, difficulty, and river counts at start and end.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


using UnityEngine.Advertisements;

public class MapSectionCollectionItem
{
    public string SectionName = "UNDEFINED";
    public SectionType Difficulty = SectionType.EASY;
    public int RiverCountOnStart = 0;
	public int RiverCountOnEnd = 0;
}
