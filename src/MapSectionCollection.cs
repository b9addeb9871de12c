/*
 * Chooses the next map section and returns its path string, and builds a background decoration
 * path for the current difficulty. InitSpawnPattern must run first to fill the per-difficulty
 * lists and clear the counters. Transition and regular picks advance spawnedSections, which sets
 * the tier through GetDifficultyForSection. Regular sections must match the river count at the
 * previous section's end, while shops and orb shops are put in at intervals without moving the
 * counter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Collec", menuName =  "SectionManagment/ Collection", order = 0)]
public class MapSectionCollection : ScriptableObject {

	/// <summary>
	/// Prefixes put in front of section asset names in the returned strings; transition, shop and
	/// orb sections use the special path.
	/// </summary>
	private const string SectionPath = "SECTIONS/";
	private const string SpecialSectionPath = "SECTIONS/SPECIAL SECTIONS/";
	private const string BackgroundDecorationPath = "BACKGROUNDS/"; 

	/// <summary>
	/// Thresholds compared with a roll of 0 to 99 using &lt;, so a value of 10 lets rolls 0 to 9
	/// through.
	/// </summary>
	public static float StartRiverPercentage = 10f;
	public static float ContinueRiverPercentage = 25;

	public MapSection TransitionEASYtoMEDIUM;
	public MapSection TransitionMEDIUMtoHARD;
	public MapSection TransitionHARDtoEXTREME;

	public MapSection ShopEASY;
	public MapSection ShopMEDIUM;
	public MapSection ShopHARD;
	public MapSection ShopEXTREME;

	public MapSection OrbEASY;
	public MapSection OrbMEDIUM;
	public MapSection OrbHARD;
	public MapSection OrbEXTREME;

	public List<MapSection> Sections;
	public List<MissionPack> MissionPacks = new List<MissionPack>(); 

	/// <summary>
	/// The last transition or regular section, whose RiverCountOnEnd the next regular pick must
	/// match, and how many such sections have been spawned.
	/// </summary>
	MapSection lastSpawned = null;
	int spawnedSections = 0;

	private List<MapSection> EASY = new List<MapSection>();
	private List<MapSection> MEDIUM = new List<MapSection>();
	private List<MapSection> HARD = new List<MapSection>();
	private List<MapSection> EXTREME = new List<MapSection>();

	int lastShopSection = 0;
	int lastOrbSection = 0;

	public int GetTotalKeys()
	{
		int result = 0;
		foreach(MissionPack mp in MissionPacks)
		{
			result += mp.GetTotalKeysEarned();
		}
		return result;
	}

	/// <summary>
	/// Adds a suffix for the current tier to a randomly chosen name. For example, HARD with the
	/// third name gives BACKGROUNDS/Flying Mountain 3 SNOW, and EASY adds no suffix.
	/// </summary>
	public string GetBackgroundDecorationName()
	{
		SectionType sectionType = GetDifficultyForSection(spawnedSections);

		string mountainDecorationName = BackgroundDecorationNames[UnityEngine.Random.Range(0, BackgroundDecorationNames.Length)];

		switch(sectionType)
		{
		case SectionType.EASY :
			break;
		case SectionType.MEDIUM :
			mountainDecorationName += " NIGHT";
			break;
		case SectionType.HARD :
			mountainDecorationName += " SNOW";
			break;
		case SectionType.EXTREME :
			mountainDecorationName += " MYSTIC";
			break;
		default:
			break;
		}

		return BackgroundDecorationPath + mountainDecorationName;
	}

	/// <summary>
	/// Rebuilds the per-difficulty lists from Sections, skipping null entries, and restarts the
	/// section count and the shop and orb spacing.
	/// </summary>
	public void InitSpawnPattern()
	{
		spawnedSections = 0;
		lastSpawned = null;
		lastShopSection = 0;
		lastOrbSection = 0;
		EASY.Clear ();
		MEDIUM.Clear ();
		HARD.Clear ();
		EXTREME.Clear ();

		foreach(MapSection s in Sections)
		{
			if(s == null)
				continue;

			switch(s.m_SectionType)
			{
			case SectionType.EASY :
				EASY.Add (s);
				break;
			case SectionType.MEDIUM :
				MEDIUM.Add (s);
				break;
			case SectionType.HARD :
				HARD.Add (s);
				break;
			case SectionType.EXTREME :
				EXTREME.Add (s);
				break;
			default:
				break;
			}
		}
		
	}

	public string GetCompatibleSectionName()
	{
		// Reseeds Unity's shared random generator from the clock ticks, cut to int, plus the
		// count. Every later UnityEngine.Random call elsewhere also follows this seed.
		UnityEngine.Random.InitState((int)DateTime.Now.Ticks + spawnedSections);

		MapSection chosenSection = null;

		// Those conditions spawn specific special sections 
		// (they are the only way to reach the next difficulty tier)
		if(spawnedSections == GameConstants.SectionCountEASY)
		{
			chosenSection = TransitionEASYtoMEDIUM;
			PlayerPrefs.SetInt("Reached_Medium", 1);
		}
		else if(spawnedSections == (GameConstants.SectionCountEASY+GameConstants.SectionCountMEDIUM))
		{
			chosenSection = TransitionMEDIUMtoHARD;
		}
		else if(spawnedSections == (GameConstants.SectionCountEASY+GameConstants.SectionCountMEDIUM+GameConstants.SectionCountHARD))
		{
			chosenSection = TransitionHARDtoEXTREME;
		}

		// Transitions count toward spawnedSections like regular sections but skip the shop, orb
		// and river logic.
		if(chosenSection != null)
		{
			spawnedSections++;
			lastSpawned = chosenSection;
			return SpecialSectionPath + chosenSection.name;
		}
		else
		{
			SectionType sectionType = SectionType.EASY;

			// Here we got the other random spawns (shops, orbsShops, regular)
			// Orb shops are there to spawn 'orb' when an 'orb' is available (ad video.)

			int rolledValue = UnityEngine.Random.Range(0, 100);

			int nextSectionExitableFactor = 0; 
			int nextSectionEnterableFactor = 0; 


            // Then we can determine which type of section will be spawned (difficulty progression included)
            sectionType = GetDifficultyForSection(spawnedSections);

			// Needs more than five sections since the last shop, and a shop does not raise
			// spawnedSections, so a shop at 10 makes 16 the first count that can hold another. The
			// <= test on a roll of 0 to 99 lets ShopPercentage plus one values pass.
			if(spawnedSections > lastShopSection+5 && UnityEngine.Random.Range(0,100) <= GameConstants.ShopPercentage)
			{
				lastShopSection = spawnedSections;
				switch(sectionType)
				{
				case SectionType.EASY :
					chosenSection = ShopEASY;
					break;
				case SectionType.MEDIUM :
					chosenSection = ShopMEDIUM;
					break;
				case SectionType.HARD :
					chosenSection = ShopHARD;
					break;
				case SectionType.EXTREME :
					chosenSection = ShopEXTREME;
					break;
				default:
					break;
				}
				// Returns without changing spawnedSections or lastSpawned, so the next regular
				// section still matches the river end of the section before the shop.
				return SpecialSectionPath + chosenSection.name;
			}
			else if(SEC_AdManager.Instance.AdAvailableFreeMoney
					&& spawnedSections > lastOrbSection+5 && UnityEngine.Random.Range(0,100) <= GameConstants.OrbShopPercentage )
			{
				// Orb shops also need the ad reward to be available, and their spacing is tracked
				// apart from that of shops.
				lastOrbSection = spawnedSections;
				switch(sectionType)
				{
				case SectionType.EASY :
					chosenSection = OrbEASY;
					break;
				case SectionType.MEDIUM :
					chosenSection = OrbMEDIUM;
					break;
				case SectionType.HARD :
					chosenSection = OrbHARD;
					break;
				case SectionType.EXTREME :
					chosenSection = OrbEXTREME;
					break;
				default:
					break;
				}
				return SpecialSectionPath + chosenSection.name;
			}

			// Classic spawns : we need to express where a section can be spawned 
			// (at specific segment depending of the number of river on each end of the section)
			if(lastSpawned != null)
			{
				nextSectionExitableFactor = lastSpawned.RiverCountOnEnd; // Check where the last section can be exit first
			}


			// With no river at the last exit, a roll under StartRiverPercentage starts one. With
			// one river, a roll under ContinueRiverPercentage carries it on. Any other count keeps
			// the next end at zero rivers.
			if(nextSectionExitableFactor == 0)
			{
				if(rolledValue < StartRiverPercentage)
				{
					nextSectionEnterableFactor = 1;
				}
			}
			else if(nextSectionExitableFactor == 1)
			{
				
				if(rolledValue < ContinueRiverPercentage) 
				{
					nextSectionEnterableFactor = 1;
				}

			}

			// The EXTREME tier takes only sections with no river at either end.
			if(sectionType == SectionType.EXTREME) // No Enterable river & No cave to escape easily... that's the final stage bitch !
			{
				rolledValue = -1; // disable str id randomness
				nextSectionEnterableFactor = 0;
				nextSectionExitableFactor = 0;
			}

			List<MapSection> candidates = null;
			switch(sectionType)
			{
			case SectionType.EASY :
				candidates = EASY;
				break;
			case SectionType.MEDIUM :
				candidates = MEDIUM;
				break;
			case SectionType.HARD :
				candidates = HARD;
				break;
			case SectionType.EXTREME :
				candidates = EXTREME;
				break;
			default :
				Debug.LogError("ERROR");
				return "UNDEFINED";
			}

			// Now we will find all sections that match these conditions
			List<MapSection> compatibleCandidates = new List<MapSection>();
			// A candidate fits when its start matches the previous end and its end matches the
			// rolled end. For example, a previous end of 1 and a roll of 10, under 25, need start
			// 1 and end 1.
			foreach(MapSection candidate in candidates)
			{
				if(candidate.RiverCountOnStart == nextSectionExitableFactor 
					&& candidate.RiverCountOnEnd == nextSectionEnterableFactor)
				{
					compatibleCandidates.Add(candidate);
				}
			}

			if(compatibleCandidates.Count > 0)
			{
				chosenSection = compatibleCandidates[UnityEngine.Random.Range(0,compatibleCandidates.Count)];
				spawnedSections++;
				lastSpawned = chosenSection;
				return SectionPath + chosenSection.name;
			}
			else
			{
				// When nothing fits, the counters stay as they were and the caller gets UNDEFINED
				// as the name.
				Debug.LogError("No candidate found with theses criterias : difficulty " + sectionType + " riverOnStart " + nextSectionExitableFactor + " riverOnEnd " + nextSectionEnterableFactor);
				return "UNDEFINED";
			}
		}
	}

	/// <summary>
	/// Maps a section index onto the tiers by cumulative counts. With counts of 10, 10 and 10,
	/// indexes 0 to 9 are EASY, 10 to 19 MEDIUM, 20 to 29 HARD, and 30 and above EXTREME, so the
	/// transition picked at index 10 opens the MEDIUM tier.
	/// </summary>
	protected SectionType GetDifficultyForSection(int sectionNumber)
	{
		int border = GameConstants.SectionCountEASY;
		
		if(sectionNumber < border)
			return SectionType.EASY;
		
		border += GameConstants.SectionCountMEDIUM;

		if(sectionNumber < border)
			return SectionType.MEDIUM;

		border += GameConstants.SectionCountHARD;

		if(sectionNumber < border)
			return SectionType.HARD;
		
		return SectionType.EXTREME;
		
	}

	public static string[] BackgroundDecorationNames = 
	{
		"Flying Mountain 1",
		"Flying Mountain 2",
		"Flying Mountain 3",
		"Flying Mountain 4",
		"Flying Mountain 5",
		"Flying Mountain 6",
		"Flying Mountain 7"
	};
}
