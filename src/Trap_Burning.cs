using UnityEngine;
using UnityEngine.Networking;

public class Trap_Burning : Trap
{

    /// <summary>
    /// No trigger guard and the trap stays active, so each move onto it restarts burning with
    /// another timer of ScoreDuration.
    /// </summary>
    public override void ApplyTrapEffect()
    {
        PlayerControl.Instance.StartBurning();
        ScoreTimer scoreTimer = new ScoreTimer();
        scoreTimer.Init(ScoreDuration, PlayerControl.Instance.StopBurning);
    }

    void UNetVersion()
    {

    }
    /// <summary>
    /// This function must be override in child classes (it is responsible for serializing all relevant variables) https://doc.photonengine.com/en-us/pun/current/reference/serialization-and-data-types
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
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
