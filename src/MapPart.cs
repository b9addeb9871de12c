using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Those pieces of the map will be overlapped when aligned. 
/// They are used in real multiplayer in order to have multiple players arriving at 
/// the same time.
/// Holds informations that the snap logic needs such as local map, is aligned and status.
/// </summary>
public class MapPart : Snappable
{
    public MapThemes PartTheme = MapThemes.NORMAL;
    public List<MapSection> EntirePart = new List<MapSection>();
    public List<int> MapSectionLengths = new List<int>();
    public List<Interactable> CurrentActiveMovingObjects = new List<Interactable>();

    public int CurrentPartLength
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

    /// <summary>
    /// z is part-local. It returns null when z is past the end of the part. An empty part always
    /// returns null.
    /// </summary>
    public MapSection GetMapSectionForZ(int z)
    {
        int Length = 0;
        for (int i = 0; i < MapSectionLengths.Count; i++)
        {
            Length += MapSectionLengths[i];
            if (z < Length)
            {
                return EntirePart[i];
            }
        }
        return null;
    }

    public float GetCaseHeight(Vector3 t)
    {
        return GetCaseHeight((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Unknown cases report height 500, the same sentinel MapManager uses, so callers treat both
    /// sources the same way.
    /// </summary>
    public float GetCaseHeight(int x, int y, int z)
    {
        MapSection currentMapSection = GetMapSectionForZ(z);
        if (currentMapSection != null)
        {
            return currentMapSection.GetCaseHeight(x, y, z - currentMapSection.GlobalMapOffset);
        }
        else
        {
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
            return currentMapSection.GetCaseType(x, y, z - currentMapSection.GlobalMapOffset);
        }
        else
        {
            return CaseType.OBSTACLE;
        }
    }

    public MovableObject GetMovableOnCase(Vector3 t)
    {
        return GetMovableOnCase((int)t.x, (int)t.y, (int)t.z);
    }

    /// <summary>
    /// Unlike MapManager, this has no null check and casts each Interactable to MovableObject.
    /// Matching uses x and z only.
    /// </summary>
    public MovableObject GetMovableOnCase(int x, int y, int z)
    {
        foreach (MovableObject obj in CurrentActiveMovingObjects)
        {
            if (obj.CurrentGridCase.x == x)
            if (obj.CurrentGridCase.z == z)
            {
                return obj;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Every section must share PartTheme. A mismatch returns -1 and leaves the part unchanged, so
    /// a caller can test for a negative return.
    /// </summary>
    public int AddSectionToPart(MapSection section)
    {
        if(section.m_SectionTheme != PartTheme)
        {
            Debug.LogError(name + " Can't add a section with a different Theme than the part.");
            return -1;
        }

        // Offsets are relative to the part, not the whole map, which overwrites any
        // GlobalMapOffset set earlier by MapManager.
        int Origin = CurrentPartLength;

        section.GlobalMapOffset = Origin;
        EntirePart.Add(section);
        MapSectionLengths.Add(section.SectionLength);
        CurrentActiveMovingObjects.AddRange(section.ActiveMovingObjects);
        return Origin + section.SectionLength;
    }

    #region UNET BOILERPLATE

    public delegate void AlertInPart();

    public event AlertInPart OnAlertTriggered;

    void UNetVersion()
    {
    }

    // If OnSerialize() or any SyncVar synchronization is used, Unet will set this flag and call this function to serialize updates on the server.
    // If a subclass serializes data and also wants to include data from the base class, it should call base.OnSerialize() first to include that data before its own.
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool dirty = false;

        // The base state is combined here with no extra data of its own. It must be read back in
        // the same order in OnDeserialize.
        bool defDirty = base.OnSerialize(writer, forceAll);

        return dirty | defDirty;
    }


    // This is called on the client when it receives an update from the server.
    // If OnSerialize serializes data and also wants to include data from the base class, it should call base.OnDeserialize() first to include that data before its own.
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }

    #endregion
}
