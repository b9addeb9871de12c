using UnityEngine;
using UnityEngine.Networking;

public class Trap_AlertEnemies : Trap
{

    public AudioClip m_TrapSoundEffect;

    /// <summary>
    /// Alerts enemies for 15 seconds, fixed here instead of using ScoreDuration.
    /// </summary>
    public override void ApplyTrapEffect()
    {
        FXManager.Instance.PlayFeedbackText("TRIGGERED ALARM!");
        Enemy.TriggerAlert();
        FXManager.Instance.DisplayAlarm();
        LeanTween.moveLocalY(this.gameObject, -0.9f, 0.25f);
        // Disabling here makes the alarm fire once, even though it has no AlreadyTriggered flag.
        m_TrapActive = false;
        SoundManager.Instance.Play(m_TrapSoundEffect);
        ScoreTimer scoreTimer = new ScoreTimer();
        scoreTimer.Init(15, StopAlert);
    }

    public void StopAlert()
    {
        FXManager.Instance.StopDisplayAlarm();
        Enemy.StopAlert();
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
