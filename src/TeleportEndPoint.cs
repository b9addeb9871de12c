using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One end point per difficulty, registered statically so teleports can find the target for MEDIUM,
/// HARD or EXTREME.
/// </summary>
public class TeleportEndPoint : Snappable
{
    public static TeleportEndPoint InstanceMEDIUM;
    public static TeleportEndPoint InstanceHARD;
    public static TeleportEndPoint InstanceEXTREME;

    public SectionType DifficultyEndPoint;

    void Awake()
    {
        // A later end point with the same difficulty overwrites the earlier one; any other
        // difficulty registers nothing.
        if (DifficultyEndPoint == SectionType.MEDIUM)
        {
            InstanceMEDIUM = this;
        }
        else if (DifficultyEndPoint == SectionType.HARD)
        {
            InstanceHARD = this;
        }
        else if (DifficultyEndPoint == SectionType.EXTREME)
        {
            InstanceEXTREME = this;
        }
    }
    void UNetVersion()
    {

    }
    /// <summary>
    /// This function must be override in child classes (it is responsible for serializing all relevant variables) https://doc.photonengine.com/en-us/pun/current/reference/serialization-and-data-types
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Only base state is serialized; DifficultyEndPoint is not sent, so clients rely on their
        // own scene value.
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
