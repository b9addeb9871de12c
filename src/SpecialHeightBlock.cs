using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Little cheat so it detects the "floor" layer (but then it won't act as a block, even though the name says otherwhise)
/// </summary>
public class SpecialHeightBlock : GridElement
{
    /// <summary>
    /// Extra height added to this grid position.
    /// </summary>
    public float AdditionalHeight;

    void UNetVersion()
    {

    }
    /// <summary>
    /// This function must be override in child classes (it is responsible for serializing all relevant variables) https://doc.photonengine.com/en-us/pun/current/reference/serialization-and-data-types
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Only base state is written, so AdditionalHeight is not sent over the network.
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
