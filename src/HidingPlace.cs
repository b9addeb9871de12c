using UnityEngine;

using UnityEngine.Networking;

/// <summary>
/// Special case that allows the player to hide from mobs
/// </summary>

public class HidingPlace : SpecialCase
{
    public GameObject m_Empty;
    public GameObject m_Full;

    //Property
    public override CaseType CaseType
    {
        get
        {
            return CaseType.HIDING_SPOT;
        }
    }

    /// <summary>
    /// Empty marker member with no callers here.
    /// </summary>
    void UNetVersion() {}

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool dirty = false;
        // Any dirty flag reported by the base is passed back, so the base state still syncs.
        dirty |= base.OnSerialize(writer, forceAll);

        return dirty;

    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}

/// <summary>
    /// Special case that allows the player to hide from mobs
    /// </summary>

public class HidingPlaceWater : SpecialCase
{
    //Property
    public override CaseType CaseType
    {
        get
        {
            return CaseType.WATER_HIDING_SPOT;
        }
    }

    void UNetVersion() {}

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool dirty = false;
        dirty |= base.OnSerialize(writer, forceAll);

        return dirty;

    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
