using UnityEngine;
using UnityEngine.Networking;

public class Trap_SlowDown : Trap
{

    public AudioClip m_TrapSoundEffect;
    public bool AlreadyTriggered = false;

    public override void ApplyTrapEffect()
    {
        if (AlreadyTriggered == true)
        {
            return;
        }
        AlreadyTriggered = true;
        FXManager.Instance.PlayFeedbackText("TRIGGERED TRAP!");
        PlayerControl.Instance.StartSlowDown();
        // The trap sinks 0.9 units over a quarter second to show it has been used.
        LeanTween.moveLocalY(this.gameObject, -0.9f, 0.25f);
        // Both this and AlreadyTriggered are set, so the effect fires once and later moves do not
        // call it at all.
        m_TrapActive = false;
        SoundManager.Instance.Play(m_TrapSoundEffect);
        ScoreTimer scoreTimer = new ScoreTimer();
        scoreTimer.Init(ScoreDuration, PlayerControl.Instance.StopSlowDown);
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
