using UnityEngine;
using UnityEngine.Networking;

public class Trap_Confusion : Trap
{

    public bool AlreadyTriggered = false;

    public override void ApplyTrapEffect()
    {
        // The flag stops repeat triggers, but m_TrapActive stays true so TryDetectPlayer still
        // calls in here.
        if (AlreadyTriggered == true)
        {
            return;
        }
        AlreadyTriggered = true;
        FXManager.Instance.PlayFeedbackText("TRIGGERED TRAP!");
        PlayerControl.Instance.StartConfusion();
        ScoreTimer scoreTimer = new ScoreTimer();
        scoreTimer.Init(ScoreDuration, PlayerControl.Instance.StopConfusion);
        // Gas effect is placed at the trap's x and z but at a fixed height of -2.5.
        FXManager.Instance.gasReleaseParticles.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, -2.5f, this.gameObject.transform.position.z);
        FXManager.Instance.gasReleaseParticles.Play();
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
