/*
 * Builds and queries a map made of sections laid end to end along z, using the parallel lists
 * EntireMap and MapSectionLengths. AddSectionToMap fills both lists and stamps each section's
 * GlobalMapOffset with the total length placed before it. Height, type and free queries find the
 * owning section by summing lengths, then pass it a z made local by subtracting that offset. Awake
 * seeds the lists from FirstSections, and InitMap either appends one mission's sections or spawns
 * random sections and keeps topping them up on a timer. A second timer destroys sections far
 * behind the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

/// <summary>
/// Kinds of grid cell that GetCaseType returns; OBSTACLE is also the answer for any z that no live
/// section covers.
/// </summary>
public enum CaseType
{
    FREE,
    OBSTACLE,
    WATER,
    BREAKABLE,
    HIDING_SPOT,
    WATER_HIDING_SPOT,
    LOW_OBSTACLE,
    NORMAL
}
/// <summary>
/// Section themes; InitMap has a decor object for NORMAL, NIGHT, SNOW and MYSTIC, and any other
/// theme (KARATE) falls back to the day decor.
/// </summary>
public enum MapThemes
{
    NORMAL,
    NIGHT,
    MYSTIC,
    KARATE,
    SNOW
}

public class MapManager : NetworkBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy their own component. GetMovablesOnTrajectory
    /// queries through this reference rather than through its own instance.
    /// </summary>
    public static MapManager Instance;

    //----------- MISSION MODE ATTRIBUTES
    public Mission CurrentMission = null;
    public MovableObject DEBUG_ControlThisInsteadOfPlayer = null;
    private Transform SECTIONS;
    private Transform BACKGROUND;
    public GameObject MissionDecorTutoGO;
    public GameObject MissionDecorDayGO;
    public GameObject MissionDecorNightGO;
    public GameObject MissionDecorSnowGO;
    public GameObject MissionDecorMysticGO;
    MapThemes missionTheme;
    public MapSectionCollection m_CollectionOfSections;
    public List<MapSection> FirstSections = new List<MapSection>();
    /// <summary>
    /// Index i lines up with MapSectionLengths[i]. Cleared sections are set to null rather than
    /// removed, so that alignment is kept.
    /// </summary>
    public List<MapSection> EntireMap = new List<MapSection>();
    /// <summary>
    /// Lengths in grid cases. Entries are never removed, so z coordinates stay global from the map
    /// start even after early sections are destroyed.
    /// </summary>
    public List<int> MapSectionLengths = new List<int>();
    /// <summary>
    /// Appended to by AddSectionToMap. Nothing shown removes entries, so objects destroyed with
    /// their section remain here; the null check in GetMovableOnCase skips them.
    /// </summary>
    public List<Interactable> CurrentActiveMovingObjects = new List<Interactable>();
    public MissionPack AllMissionsPack;
    /// <summary>
    /// With 30, SpawnSectionIfNeeded starts spawning once the player is within 90 cases of the map
    /// end.
    /// </summary>
    public static int MAXIMUM_DEPTH_OF_FIELD_CASES = 30; //number of cases that are kept in memory.
    /// <summary>
    /// Summed on every call; for example, lengths 20, 30 and 25 give 75.
    /// </summary>
    public int CurrentMapLength
    {
        get
        {
            int length = 0;
            for (int i = 0; i < MapSectionLengths.Count; i++)
            {
                length += MapSectionLengths[i];
            }
            return length;
        }
    }
    public int FreeFallHeight = 270;
    public bool MISSION_MODE = false;

    /// <summary>
    /// Starting at -1 means the first clear only runs once its target z reaches 24.
    /// </summary>
    int lastClearedZ = -1;


    /// <summary>
    /// On the server the map is built before SpawnObjects, so the mission and spawned sections
    /// already exist when network objects are spawned.
    /// </summary>
    public override void OnStartServer()
    {
        Debug.LogError("STARTING SERVER");
        InitMap();
        NetworkServer.SpawnObjects();
    }

    void OnStartLocalPlayer()
    {
        Debug.LogError("STARTING LOCAL PLAYER");
        // Destroys the GameObject of every section added after FirstSections. The matching
        // EntireMap and length entries stay in place.
        for (int i = FirstSections.Count; i < EntireMap.Count; i++)
        {
            Destroy(EntireMap[i].gameObject);
        }
    }

    #region API

    public void ClearSectionsBeforePlayer()
    {
        // Targets 20 cases behind the player's cached cell.
        ClearSectionFromZeroToZ((int)(PlayerControl.CachedGridCase.z) - 20);
    }

    public void ClearSectionFromZeroToZ(int z)
    {
        // Throttle: a pass runs only when z has moved at least 25 past the last cleared z. For
        // example, after 24 the next pass needs z of 49 or more.
        if (z < lastClearedZ + 25)
            return ;

        int currentZ = 0;
        for (int i = 0; i < MapSectionLengths.Count; i++)
        {
            currentZ += MapSectionLengths[i];
            // A section is destroyed only when its end lies strictly before z. For example, with
            // lengths 20 and 30 and z = 49, the ends are 20 and 50, so only the first section
            // goes.
            if (currentZ < z)
            {
                MapSection section = EntireMap[i];
                // Already-cleared slots are null, so repeated passes skip them.
                if (section != null)
                {
                    // PrepareDestroySection runs before the slot is nulled and the object is
                    // destroyed.
                    section.PrepareDestroySection();
                    EntireMap[i] = null;
                    Destroy(section.gameObject);
                }
            }
        }
        // Recorded even when nothing was destroyed, so the 25-case throttle still advances.
        lastClearedZ = z;
    }
    #endregion

    #region RETRIEVE 3D MAP DATA
    public float GetCaseHeight(Vector3 t)
    {
        return GetCaseHeight((int)t.x, (int)t.y, (int)t.z);
    }

    public float GetCaseHeight(int x, int y, int z)
    {
        MapSection currentMapSection = GetMapSectionForZ(z);
        if(currentMapSection != null)
        {
            // The section expects a z local to itself.
            return currentMapSection.GetCaseHeight(x,y,z- currentMapSection.GlobalMapOffset);
        }
        else
        {
            // Returned when z is past the map end or falls in a cleared section. A negative z
            // still maps to the first slot.
            return 500f;
        }
    }


    public CaseType GetCaseType(Vector3 t)
    {
        return GetCaseType((int)t.x, (int)t.y, (int)t.z);
    }

    public CaseType GetCaseType(int x, int y, int z)
    {
        MapSection currentMapSection = GetMapSectionForZ(z);
        if (currentMapSection != null)
        {
            return currentMapSection.GetCaseType(x, y, z- currentMapSection.GlobalMapOffset);
        }
        else
        {
            // Cells outside live sections count as blocked.
            return CaseType.OBSTACLE;
        }
    }

    /// <summary>
    /// Walks only one axis: x when the x delta is non-zero, otherwise z, stepping by ±1; y is
    /// ignored. The start cell is checked but the end cell is not. For example, x from 2 to 5
    /// checks 2, 3 and 4. Deltas are truncated to int. The player is never included.
    /// </summary>
    public List<Interactable> GetMovablesOnTrajectory(Vector3 start, Vector3 end)
    {
        List<Interactable> list = new List<Interactable>();

        Vector3 v;
        Interactable movable;
        Vector3 startOrigin = start;

        int valueX = (int)(end - start).x;
        int valueZ = (int)(end - start).z;

        if (valueX != 0)
        {
            for (int k = 0; k != valueX; k += valueX / Mathf.Abs(valueX))
            {
                v = startOrigin + new Vector3(k, 0, 0);

                movable = null;
                
                movable = MapManager.Instance.GetMovableOnCase(v);
                if(movable != null)
                {
                    list.Add(movable);
                }
            }

        }
        else if (valueZ != 0)
        {
            for (int k = 0; k != valueZ; k += valueZ / Mathf.Abs(valueZ))
            {
                v = startOrigin + new Vector3(0, 0, k);

                movable = null;

                movable = MapManager.Instance.GetMovableOnCase(v);
                if (movable != null)
                {
                    list.Add(movable);
                }
            }
        }
        return list;
    }
    
    public Interactable GetMovableOnCase(Vector3 t)
    {
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z);
    }
    public Interactable GetMovableOnCase(Vector3 t, bool includePlayer)
    {
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z, includePlayer);
    }
    public Interactable GetMovableOnCase(int x, int y, int z)
    {
        return GetMovableOnCase(x, y, z, false);
    }

    /// <summary>
    /// Matches on x and z only, ignoring y. The player is tested before the list, and the first
    /// list match in insertion order wins.
    /// </summary>
    public Interactable GetMovableOnCase(int x, int y, int z, bool includePlayer)
    {
        if(includePlayer)
        {
            if (PlayerControl.CachedGridCase.x == x && PlayerControl.CachedGridCase.z == z)
            {
                return PlayerControl.Instance;
            }
        }

        foreach (Interactable t in CurrentActiveMovingObjects)
        {
            if(t != null)
            if(t.CurrentGridCase.x == x)
            if(t.CurrentGridCase.z == z)
            {
                return t;
            }
        }
        return null;
    }
    /// <summary>
    /// For example, with lengths 20 and 30, z = 25 gives slot 1 (covering 20 to 49) and z = 50
    /// gives null. A cleared slot also yields null.
    /// </summary>
    public MapSection GetMapSectionForZ(int z)
    {
        int Length = 0;
        for (int i = 0; i < MapSectionLengths.Count; i++)
        {
            Length += MapSectionLengths[i];
            if (z < Length)
            {
                return EntireMap[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the new end z. For example, with a map length of 75 and a section length of 30, the
    /// offset is 75 and the return value is 105. The section's moving objects are registered at
    /// this point.
    /// </summary>
    public int AddSectionToMap(MapSection section)
    {
        int Origin = CurrentMapLength;

        section.GlobalMapOffset = Origin;
        EntireMap.Add(section);
        MapSectionLengths.Add(section.SectionLength);
        CurrentActiveMovingObjects.AddRange(section.ActiveMovingObjects);
        return Origin + section.SectionLength;
    }
    #endregion
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this);
        }
        if (AllMissionsPack == null)
        {
            Debug.LogError("ERROR : All Mission Pack not set!!!");
        }


        if (m_CollectionOfSections == null)
        {
            Debug.LogError("ERROR : Map Section Collection not set !!!");
        }

        // The lists are emptied before re-adding FirstSections, so serialized contents cannot
        // duplicate them and FirstSections get offsets starting at 0.
        EntireMap.Clear();
        MapSectionLengths.Clear();
        CurrentActiveMovingObjects.Clear();
        for (int i = 0; i < FirstSections.Count; i++)
        {
            AddSectionToMap(FirstSections[i]);
        }
    }

    public void InitMap()
    {
        if (MISSION_MODE)
        {
            // All decors are turned off first, so at most one is active after the theme switch
            // below.
            MissionDecorTutoGO.SetActive(false);
            MissionDecorDayGO.SetActive(false);
            MissionDecorNightGO.SetActive(false);
            MissionDecorSnowGO.SetActive(false);
            MissionDecorMysticGO.SetActive(false);
            AudioClip missionStartingSound = SoundManager.Instance.MissionStartSound;
            BackgroundMusicManager.Instance.SkipIntro();
            BackgroundMusicManager.Instance.FadeInVolume(missionStartingSound.length);
            
            
            // -1 selects the tutorial. Otherwise the value indexes the parallel MissionPaths and
            // MissionIds lists.
            if (GameConstants.MissionToLaunch!= -1)
            {
                string missionPath = System.IO.Path.Combine(AllMissionsPack.PrefabPath, AllMissionsPack.MissionPaths[GameConstants.MissionToLaunch]);
                CurrentMission = ((GameObject)Resources.Load(missionPath)).GetComponent<Mission>();
                
                CurrentMission.SetUniqueId(AllMissionsPack.MissionIds[GameConstants.MissionToLaunch]);

                // The displayed number is the index plus 1.
                FXManager.Instance.PlayFeedbackText("MISSION "+ (GameConstants.MissionToLaunch+1).ToString(), missionStartingSound);

                if(GoogleAnalyticsV3.instance!= null)
                {
                    GoogleAnalyticsV3.instance.LogEvent("Menu", "Start Mission", "MISSION "+CurrentMission.MissionNumber.ToString(),1);   
                }

                Analytics.CustomEvent("Start mission",new Dictionary<string, object>()   {
                    { "MissionId", CurrentMission.MissionUniqueID},
                    { "MissionNumber", CurrentMission.MissionNumber},
                });

            }
            else
            {
                // In the tutorial branch CurrentMission is not loaded here, so the instantiation
                // below uses whatever Mission is already assigned.
                MissionDecorTutoGO.SetActive(true);

                FXManager.Instance.PlayFeedbackText(LanguageManager.LocalizedText_HowToPlay, missionStartingSound);
            }

            m_CollectionOfSections.InitSpawnPattern();

            // The copy is placed where the current map ends, in world units. Its sections, not the
            // prefab's, are added to the map.
            GameObject missionGO = Instantiate(CurrentMission.gameObject, new Vector3(0, 0, CurrentMapLength * GridElement.CaseScale.z), Quaternion.identity);
            Mission misionCopy = missionGO.GetComponent<Mission>();
            missionGO.transform.parent = this.transform;

            for (int i = 0; i < misionCopy.SectionsInMission.Count; i++)
            {
                AddSectionToMap(misionCopy.SectionsInMission[i]);
            }
            
            // The first mission section decides the theme, and FirstSections rebuild their ground
            // in it.
            missionTheme = misionCopy.SectionsInMission[0].m_SectionTheme;
            foreach (MapSection section in FirstSections)
            {
                section.m_SectionTheme = missionTheme;
                section.BuildGroundFromGroundLayout();
            }

            // The active tutorial decor suppresses the themed decor.
            if (!MissionDecorTutoGO.activeSelf)
            {
                switch (missionTheme)
                {
                    case MapThemes.NORMAL:
                        MissionDecorDayGO.SetActive(true);
                        break;
                    case MapThemes.NIGHT:
                        MissionDecorNightGO.SetActive(true);
                        break;
                    case MapThemes.SNOW:
                        MissionDecorSnowGO.SetActive(true);
                        break;
                    case MapThemes.MYSTIC:
                        MissionDecorMysticGO.SetActive(true);
                        break;
                    default:
                        MissionDecorDayGO.SetActive(true);
                        break;
                }
            }

        }
        else
        {
            if (m_CollectionOfSections == null)
            {
                Debug.LogError("COLLECTION OF SECTION IS NOT SET!!");
                return;
            }
            m_CollectionOfSections.InitSpawnPattern();

            // Endless mode: five sections up front, then a check every 0.1 s after a 3 s delay.
            for (int i = 0; i < 5; i++)
                SpawnNewSection();
            
            InvokeRepeating("SpawnSectionIfNeeded", 3f, 0.1f);
        }
    }

    // Use this for initialization
    void Start()
    {
        // In this mode Start does nothing else; the map is then built only through OnStartServer,
        // and auto-clearing is not started.
        if(GameConstants.MULTIPLAYER_DEBUG)
        {
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
            Debug.LogError("MULTIPLAYER MODE ENABLED!!!!!");
            return;
        }

        InitMap();

        if(MISSION_MODE)
        {
            ThemeManager.Instance.ShowThemeInstantly(missionTheme);
        }
        else
        {
            ThemeManager.Instance.ShowThemeInstantly(MapThemes.NORMAL);
        }

        StartAutoClearSections();
    }

	public void StartAutoClearSections()
    {
        // Cancelling first keeps repeated calls from stacking several timers.
        CancelInvoke("ClearSectionsBeforePlayer");
        InvokeRepeating("ClearSectionsBeforePlayer", 1f, 3.0f);
    }

    public void StopAutoClearSections()
    {
        CancelInvoke("ClearSectionsBeforePlayer");
    }

    public void SpawnMultipleSections()
    {
        // Sum of the three difficulty counts plus 5 extra.
        int maxToSpawn = GameConstants.SectionCountEASY + GameConstants.SectionCountMEDIUM + GameConstants.SectionCountHARD + 5;
        for (int i = 0; i < maxToSpawn; i++)
        {
            SpawnNewSection();
        }
    }
	
	public void SpawnSectionIfNeeded()
    {
        // Spawns at most one section per tick, so at the 0.1 s interval the rate is capped at ten
        // per second.
        if(PlayerControl.CachedGridCase.z > CurrentMapLength - (MAXIMUM_DEPTH_OF_FIELD_CASES* 3))
            SpawnNewSection();
    }

    public void FreeCase(Vector3 t)
    {
        FreeCase((int)t.x, (int)t.y, (int)t.z);
    }

    public void FreeCase(int x, int y, int z)
    {
        MapSection currentMapSection = GetMapSectionForZ(z);
        if (currentMapSection != null)
        {
            // Cases outside any live section are ignored silently.
            currentMapSection.FreeCase(x, y, z - currentMapSection.GlobalMapOffset);
        }
    }

    public string GetNextMissionPath(Mission m)
    {
        if (m == null)
            return null;
        if (AllMissionsPack == null)
        {
            // Logs only; execution continues.
            Debug.LogError("ERROR : All Mission Pack not set!!!");
        }
        // The loop stops before the last ID, so the final mission yields null. A match at i
        // returns the path at i + 1.
        for(int i = 0; i < AllMissionsPack.MissionIds.Count - 1; i++)
        {
            if(m.MissionUniqueID.Equals(AllMissionsPack.MissionIds[i]))
            {
                return AllMissionsPack.MissionPaths[i+1];
            }
        }
        return null;
    }

    public void SpawnNewSection()
    {
        if (m_CollectionOfSections == null)
        {
            Debug.LogError("COLLECTION OF SECTION IS NOT SET!!");
            return;
        }

        string sectionPath;
        Vector3 spawnOrigin;

        if (EntireMap.Count == 0)
        {
            sectionPath = m_CollectionOfSections.GetCompatibleSectionName();
            spawnOrigin = Vector3.zero;
        }
        else
        {
            MapSection previousSection = EntireMap[EntireMap.Count - 1];

            sectionPath = m_CollectionOfSections.GetCompatibleSectionName();
            // Multiplying by CaseScale.z turns the case count into world units, so the section
            // starts where the map ends.
            spawnOrigin = new Vector3(0, 0, (CurrentMapLength) * GridElement.CaseScale.z);
        }
        // If the resource is missing, nothing is spawned or added.
        if (Resources.Load(sectionPath) == null) return;

        GameObject routeObject = (GameObject)Instantiate(Resources.Load(sectionPath), spawnOrigin, Quaternion.identity);
        MapSection spawnedSection = routeObject.GetComponent<MapSection>();
        routeObject.transform.parent = transform.Find("SECTIONS");

        // 50% chance of a left-side decoration; the int overload excludes its maximum, so x is
        // from -75 to -56.
        if(Random.Range(0,100) < 50)
        {
            sectionPath = m_CollectionOfSections.GetBackgroundDecorationName();
            spawnOrigin.x = Random.Range(-75, -55);
            spawnOrigin.y = Random.Range(-30f, 40f);

            spawnOrigin.z += Random.Range(-20f, 20f);
            float randomScale = Random.Range(0.5f, 2f);

            GameObject backgroundDecoration = (GameObject)Instantiate(Resources.Load(sectionPath), spawnOrigin, Quaternion.identity);

            backgroundDecoration.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            // Parented to the section, so it is destroyed when the section is cleared.
            backgroundDecoration.transform.parent = routeObject.transform;
        }

        // 40% chance of a right-side decoration; z shifts again from the already-shifted origin.
        if (Random.Range(0, 100) < 40)
        {
            sectionPath = m_CollectionOfSections.GetBackgroundDecorationName();
            spawnOrigin.x = Random.Range(55, 75);
            spawnOrigin.y = Random.Range(-30f, -50f);

            spawnOrigin.z += Random.Range(-20f, 20f);
            float randomScale = Random.Range(1, 2f);

            GameObject backgroundDecoration = (GameObject)Instantiate(Resources.Load(sectionPath), spawnOrigin, Quaternion.identity);
            
            backgroundDecoration.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            backgroundDecoration.transform.parent = routeObject.transform;
        }
        
        // Registered last; its offset equals the map length used for spawnOrigin above, so grid
        // and world positions agree.
        AddSectionToMap(spawnedSection);
    }

    public void BuildGroundForAllSections()
    {
        // Covers every MapSection under this object, including mission copies and spawned
        // sections.
        MapSection[] routes = this.GetComponentsInChildren<MapSection>();
        
        foreach(MapSection ms in routes)
        {
            ms.BuildGroundFromGroundLayout();
        }
    }

    #region UNET BOILERPLATE
    void UNetVersion()
    {
    }

    // If OnSerialize() or any SyncVar synchronization is used, Unet will set this flag and call this function to serialize updates on the server.
    // If a subclass serializes data and also wants to include data from the base class, it should call base.OnSerialize() first to include that data before its own.
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Nothing is written and false is returned, so this component sends no state.
        bool dirty = false;

        return dirty;
    }


    // This is called on the client when it receives an update from the server.
    // If OnSerialize serializes data and also wants to include data from the base class, it should call base.OnDeserialize() first to include that data before its own.
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }

    #endregion
}
