using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Grid element the player can step onto; subclasses override the enter and exit hooks and the case
/// type.
/// </summary>
public class SpecialCase : Snappable
{

    public virtual CaseType CaseType
    {
        get
        {
            return CaseType.FREE;
        }
    }

    /// <summary>
    /// Default footprint is just the element's own grid case; larger elements override this to list
    /// every case they cover.
    /// </summary>
    public virtual List<Vector3> OccupiedCases
    {
        get
        {
            return new List<Vector3>() { CurrentGridCase };
        }
    }

    public virtual void PlayerEnteredCase()
    {
        Debug.LogWarning("This function should be overriden");
    }
    public virtual void PlayerExitedCase()
    {
        Debug.LogWarning("This function should be overriden");
    }



    void UNetVersion()
    {

    }
    /// <summary>
    /// This function must be override in child classes (it is responsible for serializing all relevant variables) https://doc.photonengine.com/en-us/pun/current/reference/serialization-and-data-types
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Adds no fields of its own; subclasses with state must write them after the base call and
        // read them in the same order in OnDeserialize.
        bool modified = false;

        modified |= base.OnSerialize(writer, forceAll);

        return modified;
    }
    /// <summary>
    /// This function must be override in child classes (it is responsible for fetching all data)
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
