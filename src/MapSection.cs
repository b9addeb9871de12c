/*
 * Keeps one strip of the map, AmplitudeX cases wide and SectionLength cases deep, and turns its
 * child objects into two flat caches that gameplay queries by grid case. GetCaseHeight reads a
 * height map and GetCaseType reads a case-type map, both indexed through
 * GetCacheIndexFromCasePosition. InitializeHeightMapAndStaticMapAndActiveMovables fills them in
 * order: heights first, then the scanned special and breakable cases, then the moving objects. On
 * each MOVE event the player's cached grid z is compared with the section's z range, and the
 * section is switched off or on with its enemies paused or resumed. Editor helpers build GROUND
 * from a layout grid and group flat blocks into squares.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSection : Snappable {

    /// <summary>
    /// Layout grid read by the editor builder: each row becomes one x column across the section and
    /// each cell one z step, so rows index x and cells index z.
    /// </summary>
    public GroundLayout m_GroundLayoutToBuild;
    /// <summary>
    /// Ground block objects created for G cells, by [row, cell]. Only BuildGroundFromGroundLayout
    /// fills it and the square optimizer reads it, so the builder must run first in the same
    /// session.
    /// </summary>
    private GameObject[,] m_GroundLayoutDone;

    public SectionType m_SectionType;
    public MapThemes m_SectionTheme;

    /// <summary>
    /// Case type per grid case, using the same index layout as m_HeightMap; rebuilt by
    /// CacheStaticMap, and FreeCase changes it afterwards.
    /// </summary>
    public CaseType[] m_CachedStaticObstacle;

    /// <summary>
    /// Depth of the section in cases; the caches hold AmplitudeX * SectionLength entries and valid
    /// local z runs from 0 to SectionLength - 1.
    /// </summary>
    public int SectionLength = 10;
    public int RiverCountOnStart = 0;
    public int RiverCountOnEnd = 0;

    public Transform GROUND;
    public bool SectionIsFlatByDefault = true;
    /// <summary>
    /// World y of the ground block found in each case, or 999 where none was found.
    /// </summary>
    public float[] m_HeightMap;

    /// <summary>
    /// Replaced by InitializeHeightMapAndStaticMapAndActiveMovables; entries with an Enemy
    /// component are paused and resumed as the section is switched off and on.
    /// </summary>
    public List<Interactable> ActiveMovingObjects = new List<Interactable>();

    public List<SpecialCase> SpecialCases = new List<SpecialCase>();
    public List<Breakable> BreakableCases = new List<Breakable>();

    /// <summary>
    /// Start z of the section in global cases; used to turn global case z into local z and to place
    /// the visibility window.
    /// </summary>
    public int m_GlobalMapZOffset = 0;
    /// <summary>
    /// Cached in Start and used by the visibility check, so that check needs Start to have run.
    /// </summary>
    private GameObject m_SelfGameObject;

    public int GlobalMapOffset
    {
        get
        {
            return m_GlobalMapZOffset;
        }
        set
        {
            m_GlobalMapZOffset = value;
        }
    }

    
    /// <summary>
    /// Sets every cell of one layout row, which is one x column running the full depth, to the same
    /// ground type; index must be a valid row.
    /// </summary>
    public void fillRow(int index, GroundType t)
    {
        for (int i = 0; i < m_GroundLayoutToBuild.rows[index].cells.Length; i++)
        {
            m_GroundLayoutToBuild.rows[index].cells[i] = t;
        }
    }

    /// ///////////////////////////////////////////////
    ///	GAMEPLAY OPTIMIZATION : 
    /// //////////////////////////////////////////////

    void Start()
    {
        // Movement events drive the visibility check. This class does not remove the listener when
        // it deactivates itself, so an inactive section still gets MOVE events and can switch
        // itself back on.
        m_SelfGameObject = gameObject;

        // Register to Movement Event
        EventManager.Instance.Listen(EventType.MOVE, ForceCheckPlayerPosition);
    }

    void OnDestroy()
    {
        // Unregister from Movement Event
        EventManager.Instance.Forget(EventType.MOVE, ForceCheckPlayerPosition);
    }

    /// <summary>
    /// Lets the owner remove the MOVE listener before the object is destroyed; OnDestroy calls
    /// Forget again afterwards.
    /// </summary>
    public void PrepareDestroySection()
    {
        // Unregister from Movement Event
        EventManager.Instance.Forget(EventType.MOVE, ForceCheckPlayerPosition);
    }

    public void ForceCheckPlayerPosition(TrackingEvent t)
    {
        CheckIfImportantOrDestroyed();
    }

    /// <summary>
    /// Shows the section only while the player's grid z lies within MAXIMUM_DEPTH_OF_FIELD_CASES
    /// (call it D) of its span. With an offset of 20 and a length of 10, player z from 20 - D to 30
    /// + D keeps it on; below that the first branch switches it off, above it the second. The
    /// activeSelf tests make each branch act once per change, so repeated MOVE events do not pause,
    /// resume or destroy again.
    /// </summary>
    public void CheckIfImportantOrDestroyed()
    {
        // If this section DEPTH position is behind the last vision case of player
        if (PlayerControl.CachedGridCase.z < m_GlobalMapZOffset - MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
        {
            // The section begins more than D cases beyond the player's z: it is hidden and its
            // enemies paused, but pickables are kept.
            if(m_SelfGameObject.activeSelf)
            {
                m_SelfGameObject.SetActive(false);

                foreach (Interactable i in ActiveMovingObjects)
                {
                    if (i.GetComponent<Enemy>() != null)
                    {
                        i.GetComponent<Enemy>().PausePath();
                    }
                }
            }
        }
        else if (PlayerControl.CachedGridCase.z > (m_GlobalMapZOffset + SectionLength + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES))
        {
            // The player is more than D cases past the section's end: besides hiding and pausing,
            // every child of the PICKABLES child is destroyed, so they are gone if the section is
            // shown again.
            if (m_SelfGameObject.activeSelf)
            {
                m_SelfGameObject.SetActive(false);

                foreach (Interactable i in ActiveMovingObjects)
                {
                    if (i.GetComponent<Enemy>() != null)
                    {
                        i.GetComponent<Enemy>().PausePath();
                    }
                }

                // Destroy Pickables
                if (transform.Find("PICKABLES") != null)
                {
                    foreach (Transform t in transform.Find("PICKABLES"))
                    {
                        Destroy(t.gameObject);
                    }
                }
            }
        }
        else
        {
            // Back within range: a hidden section is reactivated and its enemies resume their
            // paths.
            if (m_SelfGameObject.activeSelf == false)
            {
                m_SelfGameObject.SetActive(true);

                foreach (Interactable i in ActiveMovingObjects)
                {
                    if (i.GetComponent<Enemy>() != null)
                    {
                        i.GetComponent<Enemy>().ResumePath();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the caches from the current children. Order matters: the height map needs GROUND,
    /// and CacheStaticMap reads the SpecialCases and BreakableCases lists gathered just before it.
    /// </summary>
    public void InitializeHeightMapAndStaticMapAndActiveMovables()
    {
        // Falls back to a child named GROUND; without one, nothing is rebuilt and the previous
        // caches and offset stay as they were.
        if (GROUND == null)
        {
            GROUND = transform.Find("GROUND");
        }

        if (GROUND == null)
        {
            Debug.LogError(name + "You must fill the GROUND public reference. Aborting.");
            return;
        }

        // The section start z in cases, from the world position, as MapManager.AddSectionToMap
        // writes it.
        m_GlobalMapZOffset = Mathf.RoundToInt(transform.position.z * GridElement.CaseScaleInv.z);

        CacheHeightMap();
                     
        // Scan free areas
        SpecialCases = new List<SpecialCase>(transform.GetComponentsInChildren<SpecialCase>());

        BreakableCases = new List<Breakable>(transform.GetComponentsInChildren<Breakable>());

        CacheStaticMap();

        // GetComponentsInChildren without includeInactive skips components on inactive objects, so
        // these lists hold only active components.
        ActiveMovingObjects = new List<Interactable>(transform.GetComponentsInChildren<Interactable>());
    }


    

    public float GetCaseHeight(Vector3 t)//Taken as a gridcase position (ie. Vector3 = float.int.int)
    {
        return GetCaseHeight((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Outside the section's x or z range, 999 is returned, the same sentinel CacheHeightMap uses
    /// for missing ground. Ground built by BuildGroundFromGroundLayout sits at y = -CaseScale.y, so
    /// a flat case reads 0 here, while a case with no ground reads 999 plus CaseScale.y. y selects
    /// nothing in the cache.
    /// </summary>
    public float GetCaseHeight(int x, int y, int z)//Taken as a gridcase position
    {
        if (x < -AmplitudeX/2 || x > AmplitudeX / 2)
        {
            return 999;
        }

        if (z < 0 || z >= SectionLength)
        {
            return 999;
        }

        return m_HeightMap[GetCacheIndexFromCasePosition(x, y, z)] + GridElement.CaseScale.y;// heightmap value has offset, as it is a realworld position, we need to add to y.
    }

    public CaseType GetCaseType(Vector3 t)//Taken as a gridcase position (ie. Vector3 = float.int.int)
    {
        return GetCaseType((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Anything outside the section reads as OBSTACLE, so callers can treat the section edge as
    /// blocked.
    /// </summary>
    public CaseType GetCaseType(int x, int y, int z)//Taken as a gridcase position
    {
        if (x < -AmplitudeX / 2 || x > AmplitudeX / 2)
        {
            return CaseType.OBSTACLE;
        }

        if (z < 0 || z >= SectionLength)
        {
            return CaseType.OBSTACLE;
        }

        return m_CachedStaticObstacle[GetCacheIndexFromCasePosition(x, y, z)];
    }

    public int GetCacheIndexFromCasePosition(Vector3 t)
    {
        return GetCacheIndexFromCasePosition((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Row-major index with x centred on 0: AmplitudeX / 2 is 4 when AmplitudeX is 9, so x runs
    /// from -4 to 4. For example x = 4, z = 2 gives 4 + 4 + 18 = 26. y is ignored. The range checks
    /// accept 2 * (AmplitudeX / 2) + 1 x values, which equals the row width only when AmplitudeX is
    /// odd.
    /// </summary>
    public int GetCacheIndexFromCasePosition(int x, int y, int z)
    {
        return x + AmplitudeX/2 + (z * AmplitudeX);
    }

    /// <summary>
    /// Starts every case as FREE, then lays in special cases and then breakables; a breakable
    /// overwrites whatever its case holds, while special cases only fill FREE or WATER cases.
    /// </summary>
    public void CacheStaticMap()
    {
        // Integrate the static obstacles
        m_CachedStaticObstacle = new CaseType[AmplitudeX * SectionLength];

        for (int i = 0; i < AmplitudeX * SectionLength; i++)
        {
            m_CachedStaticObstacle[i] = CaseType.FREE;
        }

        int index;
        Vector3 v;

        foreach (SpecialCase c in SpecialCases)
        {
            foreach (Vector3 o in c.OccupiedCases)
            {
                // OccupiedCases are in global z, so the section offset (in cases) is subtracted to
                // get local z.
                v = new Vector3(o.x, o.y, o.z - GlobalMapOffset);

                // Occupied cases that fall outside this section are skipped.
                if (v.x < -AmplitudeX /2 || v.x > AmplitudeX / 2 || v.z < 0 || v.z >= SectionLength)
                {
                    continue;
                }

                index = GetCacheIndexFromCasePosition(v);

                // The first special case to claim a case keeps it, except that WATER can be
                // replaced; any other conflict is only logged.
                if (m_CachedStaticObstacle[index] == CaseType.FREE)
                {
                    m_CachedStaticObstacle[index] = c.CaseType;
                }
                else if (m_CachedStaticObstacle[index] == CaseType.WATER)
                {
                    Debug.LogWarning("Overwriting WATER Case with " + c.CaseType.ToString());
                    //Overwrite old water case with new better SpecialCase
                    m_CachedStaticObstacle[index] = c.CaseType;
                }
                else
                {
                    Debug.LogWarning("Warning : trying to overwrite casetype : " + m_CachedStaticObstacle[index] + " with " + c.CaseType + " pos " + o + " index is " + index + " with " + AmplitudeX * SectionLength + " cases");
                }
            }
        }

        // MANAGE Breakables !
        foreach (Breakable b in BreakableCases)
        {
            // Breakable positions are in global z too, so the section offset is removed the same
            // way.
            v = b.CurrentGridCase;
            v.z -= GlobalMapOffset;

            if (v.x < -AmplitudeX / 2 || v.x > AmplitudeX / 2 || v.z < 0 || v.z >= SectionLength)
            {
                continue;
            }

            index = GetCacheIndexFromCasePosition(v);

            m_CachedStaticObstacle[index] = CaseType.BREAKABLE;
        }
    }

    /// <summary>
    /// Only a BREAKABLE case becomes FREE; other types are kept. There is no range check here, so
    /// the coordinates must lie inside the section.
    /// </summary>
    public void FreeCase(int x, int y, int z)
    {
        int index = GetCacheIndexFromCasePosition(x, y, z);
        if (m_CachedStaticObstacle[index] == CaseType.BREAKABLE)
        {
            m_CachedStaticObstacle[index] = CaseType.FREE;
        }
    }





    /// <summary>
    /// Records the world y of the ground block in each case, then adds SpecialHeightBlock heights
    /// and lowers water cases by one world unit. Cases with no block stay at 999, and a height
    /// block or water case there shifts that sentinel.
    /// </summary>
    public void CacheHeightMap()
    {
        float terrainHeightNone = 999;

        // Integrate the heightmap
        m_HeightMap = new float[AmplitudeX * SectionLength];

        // Initialize every case as unlimited for now
        for (int i = 0; i < AmplitudeX * SectionLength; i++)
        {
            m_HeightMap[i] = terrainHeightNone;
        }

        // GROUND and every child are marked static, including the children skipped below.
        GROUND.gameObject.isStatic = true;

        // Scanning every ground block to find their height
        int index = 0;
        Vector3 v;
        foreach (Transform child in GROUND)
        {
            child.gameObject.isStatic = true;
            // Inactive blocks, cascades and underground cliffs give no height; for CB and CE
            // layout cells the water block placed with the cascade supplies it.
            if (child.gameObject.activeSelf == false || child.GetComponent<Cascade>() != null || child.GetComponent<UndegroundCliff>() != null)
            {
                continue;
            }

            v = GetGridCaseFromRealWorldPositionInSection(child.position);

            if (v.x < -AmplitudeX / 2 || v.x > AmplitudeX / 2)
            {
                continue;
            }

            if (v.z < 0 || v.z >= SectionLength)
            {
                continue;
            }

            index = GetCacheIndexFromCasePosition(v);

            // When two blocks share a case, the first height found is kept and an error is logged.
            if (m_HeightMap[index] == terrainHeightNone)
            {
                m_HeightMap[index] = child.position.y;
            }
            else
            {
                Debug.LogError(name + " ERROR : Two objects are overlapping on the heightmap. Grid Case : " + v +
                    " with index : " + index +
                    " has height : " + m_HeightMap[index] +
                    " Check GO : " + child.name + " at position " + child.transform.localPosition);
            }

        }

        // And every additional blocks
        foreach (SpecialHeightBlock b in this.GetComponentsInChildren<SpecialHeightBlock>())
        {
            v = GetGridCaseFromRealWorldPositionInSection(b.transform.position);

            if (v.x < -AmplitudeX / 2 || v.x > AmplitudeX / 2)
            {
                continue;
            }

            if (v.z < 0 || v.z >= SectionLength)
            {
                continue;
            }

            index = GetCacheIndexFromCasePosition(v);

            // Added on top of whatever the case already holds, including the 999 sentinel.
            m_HeightMap[index] += b.AdditionalHeight;
        }

        // And every hole blocks
        foreach (WaterCase b in this.GetComponentsInChildren<WaterCase>())
        {
            v = GetGridCaseFromRealWorldPositionInSection(b.transform.position);

            if (v.x < -AmplitudeX / 2 || v.x > AmplitudeX / 2)
            {
                continue;
            }

            if (v.z < 0 || v.z >= SectionLength)
            {
                continue;
            }

            index = GetCacheIndexFromCasePosition(v);

            // Lowers by one world unit, not by CaseScale.y.
            m_HeightMap[index] -= 1;
        }
    }


    /// <summary>
    /// Rounds the position and the section origin to grid cases separately, then subtracts, so the
    /// result is local to the section. With a case scale of 1, a block at world z 23.2 in a section
    /// at z 20 gives local z 23 - 20 = 3.
    /// </summary>
    public Vector3 GetGridCaseFromRealWorldPositionInSection(Vector3 realWorldPosition)
    {
        float x = Mathf.RoundToInt(realWorldPosition.x * GridElement.CaseScaleInv.x)
            - Mathf.RoundToInt(transform.position.x * GridElement.CaseScaleInv.x);

        float y = Mathf.RoundToInt(realWorldPosition.y * GridElement.CaseScaleInv.y)
            - Mathf.RoundToInt(transform.position.y * GridElement.CaseScaleInv.y);

        float z = Mathf.RoundToInt(realWorldPosition.z * GridElement.CaseScaleInv.z)
            - Mathf.RoundToInt(transform.position.z * GridElement.CaseScaleInv.z);
        
        return new Vector3(x, y, z);
    }







    /******************************************************
     *                      MODIFIERS
     *************************************************/
    public void MakeItRain()
    {
        SoundManager.Instance.Play(SoundManager.Instance.OrbRainSound);

        // Every GROUND child, inactive ones included, has a 20 in 100 chance (the int Random.Range
        // gives 0 to 99) of spawning a score orb 100 units above it, which tweens down to 9 units
        // above the block over 1 to 2 seconds.
        foreach (Transform child in GROUND)
        {
            if (Random.Range(0, 100) < 20)
            {
                GameObject g = (GameObject)Instantiate(Resources.Load("PICKABLES/Orb Score"), child.position + new Vector3(0, 100, 0), Quaternion.identity);
                LeanTween.moveY(g, child.position.y + 9, Random.Range(1f, 2f));
            }
        }
    }

    /******************************************************
     *                      EDITOR PURPOSE
     *************************************************/
    public static int AmplitudeX = 9;

    /// <summary>
    /// Editor builder that replaces GROUND with fresh blocks from m_GroundLayoutToBuild and then
    /// rebuilds every cache. GROUND must already be set, because it is destroyed first.
    /// </summary>
    public void BuildGroundFromGroundLayout()
    {
        SectionIsFlatByDefault = false;

        DestroyImmediate(GROUND.gameObject);

        // Creating new one
        GameObject g = new GameObject();
        // Position is set before parenting, and assigning parent keeps world position, so GROUND
        // sits at the world origin and blocks are placed in world coordinates.
        g.transform.position = Vector3.zero;
        g.transform.parent = transform;
        g.name = "GROUND";
        GROUND = g.transform;

        
        // Build GROUND
        int rows = m_GroundLayoutToBuild.rows.Length;
        // Section length is taken from the first row; rows that are longer are still built from
        // their own length, but only the cells within the first row's length are recorded in
        // m_GroundLayoutDone.
        int columns = m_GroundLayoutToBuild.rows[0].cells.Length;
        SectionLength = columns;
       
        m_GroundLayoutDone = new GameObject[rows, columns];

        for (int i = 0; i < rows; i++)
        {
            columns = m_GroundLayoutToBuild.rows[i].cells.Length;

            for (int j = 0; j < columns; j++)
            {
                GroundType t = m_GroundLayoutToBuild.rows[i].cells[j];

                // Rows are centred on x = 0: with 9 rows, row i lies at (i - 4) cases. Blocks sit
                // one case below y = 0, which is why flat ground reads height 0 in GetCaseHeight.
                Vector3 v = new Vector3(
                    ((-rows / 2) + i) * GridElement.CaseScale.x,
                    -GridElement.CaseScale.y,
                    transform.position.z + j * GridElement.CaseScale.z);

                switch (t)
                {
                    // Even and odd cells alternate the plain and Dark block along z.
                    case GroundType.G:
                        // Add Ground Blocks
                        if (j % 2 == 0)
                        {
                            g = (GameObject)Instantiate(Resources.Load(GetGroundBlockNameFromTheme(m_SectionTheme)), v, Quaternion.identity);
                        }
                        else
                        {
                            g = (GameObject)Instantiate(Resources.Load(GetGroundBlockNameFromTheme(m_SectionTheme) + " Dark"), v, Quaternion.identity);
                        }
                        g.transform.parent = GROUND;
                        
                        // Add undergrounds
                        if (i == rows - 1)
                        {
                            // Underground pieces go only under the last row, each a randomly
                            // chosen variant.
                            GameObject underground = (GameObject)Instantiate(Resources.Load(GetUndergroundGroundBlockNameFromTheme(m_SectionTheme)), v, Quaternion.identity);
                            underground.transform.parent = GROUND;
                        }

                        // Only G cells are recorded, and only within the first row's length.
                        if (j < m_GroundLayoutDone.GetLength(1))
                        {
                            m_GroundLayoutDone[i, j] = g;
                        }

                        break;
                    case GroundType.X:
                        // Nothing to do
                        break;

                    case GroundType.W:
                        // Add Water Mass
                        if(this.m_SectionTheme == MapThemes.MYSTIC)
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), v, Quaternion.identity);
                        }
                        else
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), v, Quaternion.identity);
                        }

                        g.transform.parent = GROUND;
                        break;
                    // The tall block is placed at the same v; CacheHeightMap records its height
                    // from its position like any other block.
                    case GroundType.H:
                        // Add Tall Ground Block
                        g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Ground Block 1x3x1"), v, Quaternion.identity);
                        g.transform.parent = GROUND;
                        break;
                    // A water block and a cascade piece share the case; CacheHeightMap ignores the
                    // cascade, so the water block supplies the height.
                    case GroundType.CB:
                        // Add Cascade
                        if (this.m_SectionTheme == MapThemes.MYSTIC)
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block Begin Mystic"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                        }
                        else
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block Begin"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                        }
                        break;
                    case GroundType.CE:
                        // Add Cascade
                        if (this.m_SectionTheme == MapThemes.MYSTIC)
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1 Mystic"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block End Mystic"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                        }
                        else
                        {
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Water Block Simple 1x1x1"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                            g = (GameObject)Instantiate(Resources.Load("GROUND BLOCKS/Cascade Block End"), v, Quaternion.identity);
                            g.transform.parent = GROUND;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // Rebuilds heights, static cases and movables from the new GROUND children.
        InitializeHeightMapAndStaticMapAndActiveMovables();
    }

    /// <summary>
    /// Maps a theme to its ground block resource path; the builder appends " Dark" for odd cells,
    /// so each theme needs both variants. Unknown themes log an error and use the NORMAL block.
    /// </summary>
    public static string GetGroundBlockNameFromTheme(MapThemes t)
    {
        switch (t)
        {
            case MapThemes.NORMAL:
                return "GROUND BLOCKS/Ground Block Simple 1x1x1";

            case MapThemes.NIGHT:
                return "GROUND BLOCKS/Ground Block Night 1x1x1";

            case MapThemes.SNOW:
                return "GROUND BLOCKS/Ground Block Snow 1x1x1";

            case MapThemes.MYSTIC:
                return "GROUND BLOCKS/Ground Block Volcanic 1x1x1";

            default:
                Debug.LogError("Could not find corresponding block for theme : " + t);
                return "GROUND BLOCKS/Ground Block Simple 1x1x1";
        }
    }

    /// <summary>
    /// The int Random.Range(1, 7) excludes 7, so each call picks one of six underground variants.
    /// </summary>
    public static string GetUndergroundGroundBlockNameFromTheme(MapThemes t)
    {
        switch (t)
        {
            case MapThemes.NORMAL:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7);

            case MapThemes.NIGHT:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Dark";

            case MapThemes.SNOW:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Snow";

            case MapThemes.MYSTIC:
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7) + " Mystic";

            default:
                Debug.LogError("Could not find corresponding block for theme : " + t);
                return "UNDEGROUND/Undeground 1x1 " + Random.Range(1, 7);
        }
    }










    public void ApplyCosmeticOverhaul()
    {
        PlaceCascades();   
    }

    protected void PlaceCascades()
    {
        
    }

    /// <summary>
    /// Editor helper that, starting from every layout cell in turn, grows squares of flat G blocks
    /// and marks each square found by lifting its blocks. It needs m_GroundLayoutDone from
    /// BuildGroundFromGroundLayout and rows that match AmplitudeX, since GetCaseHeight is queried
    /// with row - AmplitudeX / 2 as x.
    /// </summary>
    public void OptimizeGroundBlocks()
    {
        int rows = m_GroundLayoutToBuild.rows.Length;
        int columns = m_GroundLayoutToBuild.rows[0].cells.Length;

        // Blocks not yet taken by a square; shared across all starting cells, and a block is
        // removed from it once a square claims it.
        List<GameObject> availables = new List<GameObject>();

        // All positionnable cases
        List<GameObject> toBeOptimized = new List<GameObject>();

        foreach (Transform child in GROUND)
        {
            availables.Add(child.gameObject);
        }

        Debug.Log("Begin Optimization with availables : " + availables.Count + ", " + rows + " rows and " + columns + " cells");

        // Resets the lift so the first square found is raised by 5.
        DEBUG_Y = 5;//SHOW UI
        for (int x = 0; x < rows; x++)
        {
            for(int z = 0; z < columns; z++)
            {
                toBeOptimized.Clear();
                TryOptimizeSquare(0, x, z, availables, toBeOptimized);
            }
        }
    }

    private float DEBUG_Y = 5;
    /// <summary>
    /// A square of size n covers (n + 1) x (n + 1) cells with (x, z) as its lowest corner. Growing
    /// to n + 1 checks the new column at z + n + 1, the new row at x + n + 1 and their corner; each
    /// must read height 0, be G and still be available. If all pass they are claimed and the search
    /// recurses; otherwise a square already grown past size 0 is applied with its origin cell.
    /// </summary>
    private void TryOptimizeSquare(int currentSquareSize, int x, int z, List<GameObject> availbleToOptimize, List<GameObject> toBeOptimized)
    {
        Debug.LogWarning("Remaining available : " + availbleToOptimize.Count);
        // Try a square of size 1
        int nextSquareSize = currentSquareSize + 1;//1

        int rows = m_GroundLayoutToBuild.rows.Length;
        int columns = m_GroundLayoutToBuild.rows[0].cells.Length;

        List<GameObject> additionalCase = new List<GameObject>();

        // The next ring must stay strictly inside the layout.
        if ((x + nextSquareSize) < rows && (z + nextSquareSize) < columns)
        {
            if (GetCaseHeight(x - AmplitudeX / 2, 0, z) == 0 && m_GroundLayoutToBuild.rows[x].cells[z] == GroundType.G)
            {
                Debug.Log("Trying from x: " + x + " z: " + z + " \nXmax : " + rows + " Zmax : " + columns);

                bool validation = true;
                for (int i = 0; i < nextSquareSize; i++)// 0
                {
                    if (GetCaseHeight(x+i - AmplitudeX / 2, 0, z + nextSquareSize) != 0 || m_GroundLayoutToBuild.rows[x + i].cells[z + nextSquareSize] != GroundType.G || availbleToOptimize.Contains(m_GroundLayoutDone[x+i, z+nextSquareSize]) == false)
                    {
                        Debug.LogError("1");
                        validation = false;
                    }
                    else
                    {
                        additionalCase.Add(m_GroundLayoutDone[x + i, z + nextSquareSize]);
                    }

                    if (GetCaseHeight(x + nextSquareSize - AmplitudeX / 2, 0, z + i) != 0 || m_GroundLayoutToBuild.rows[x + nextSquareSize].cells[z + i] != GroundType.G || availbleToOptimize.Contains(m_GroundLayoutDone[x + nextSquareSize, z+i]) == false)
                    {
                        Debug.LogError("2");
                        validation = false;
                    }
                    else
                    {
                        additionalCase.Add(m_GroundLayoutDone[x + nextSquareSize, z + i]);
                    }
                }

                if (GetCaseHeight(x + nextSquareSize - AmplitudeX / 2, 0, z + nextSquareSize) != 0 || m_GroundLayoutToBuild.rows[x + nextSquareSize].cells[z + nextSquareSize] != GroundType.G || availbleToOptimize.Contains(m_GroundLayoutDone[x + nextSquareSize, z + nextSquareSize]) == false)
                {
                    Debug.LogError("3");
                    validation = false;
                }
                else
                {
                    additionalCase.Add(m_GroundLayoutDone[x + nextSquareSize, z + nextSquareSize]);
                }


                if (validation)
                {
                    Debug.Log("Going further");
                    // Go further, each next size of square will be validated
                    toBeOptimized.AddRange(additionalCase);
                    foreach (GameObject addC in additionalCase)
                    {
                        availbleToOptimize.Remove(addC);   
                    }

                    TryOptimizeSquare(nextSquareSize, x, z, availbleToOptimize, toBeOptimized);
                }
                else
                {
                    // We know then check if we can use current square
                    if (currentSquareSize > 0)
                    {
                        toBeOptimized.Add(m_GroundLayoutDone[x, z]);
                        availbleToOptimize.Remove(m_GroundLayoutDone[x, z]);

                        ApplyGroundOptimization(currentSquareSize, x, z, toBeOptimized);
                    }
                    else
                    {
                        Debug.Log("No optimization from this starting point.");
                    }
                }

            }
            else
            {
                Debug.Log("Case is not optimizable  x: " + x + " z: " + z + " \nheight : " + GetCaseHeight(x, 0, z ) + " type : " + m_GroundLayoutToBuild.rows[x].cells[z]);
            }
        }
        else
        {
            Debug.Log("Can't optimize more x: " + x + " z: " + z + " \nXmax : " + rows + " Zmax : " + columns);
        }
    }

    /// <summary>
    /// Only shows the result: each block is raised by DEBUG_Y, which grows by 5 per square, so
    /// successive squares stack at 5, 10, 15 units.
    /// </summary>
    private void ApplyGroundOptimization(int n, int x, int z, List<GameObject> toBeOptimized)
    {
        Debug.LogError("OPTIMIZATION SIZE " + n + " at x " + x + " z " + z + " with " + toBeOptimized.Count + " gameobjects");

        // Only move it for now
        foreach (GameObject go in toBeOptimized)
        {
            go.transform.position += new Vector3(0, DEBUG_Y, 0);
        }
        DEBUG_Y += 5;
    }















    /////////////////////////
    /// UNET Test
    /////////////////////////
    private void UNetVersion()
    {
    }

    ///////////////////////////////
    /// UNET NETWORK DESYNQUED POS
    ////////////////////////////

    public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
    {
        // Returns the base result unchanged, so only the base class's synchronised state is
        // written; OnDeserialize likewise only forwards to base.
        bool wroteSyncVar = base.OnSerialize(writer, forceAll);

        return wroteSyncVar;
    }

    public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
