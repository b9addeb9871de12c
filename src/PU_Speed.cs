/*
 * Speed boost: lowers the player's PowerUpMultiplier to 0.3, turns on slow motion and a vignette,
 * and reverts all three when a realtime Chronometer expires. A static reference to the most
 * recently started chronometer lets a new boost absorb the time left on the previous one.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// PU that increases player exploration speed and slows all enemies for a time.
/// </summary>
public class PU_Speed : PowerUp
{
    static Chronometer RunningChrono;
    Chronometer CurrentChrono;

    public override PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_SPEED;
        }
    }

    public override bool IsReadyNow
    {
        get
        {
            // Ready only while Time.timeScale is exactly 1.
            if (Time.timeScale == 1f)
                return true;
            else
                return false;
        }
    }

    public override void TriggerPowerUp()
    {
        FXManager.Instance.PlayFeedbackText("Speed boost!");

        PlayerControl.Instance.PowerUpMultiplier = 0.3f;
        TimeManager.Instance.EnableSlowMo();

        CurrentChrono = gameObject.AddComponent<Chronometer>();

        float remainingTimeFromCrono = 0f;

        // Stacking example: with a Duration of 12 and 5 s left on the running boost, the new
        // chronometer gets 17 s and the old one is stopped.
        if (RunningChrono != null)
        {
            remainingTimeFromCrono = RunningChrono.remainingTime;
            RunningChrono.StopChrono();
        }
        RunningChrono = CurrentChrono;

        CurrentChrono.Init(Duration + remainingTimeFromCrono, ChronometerMode.REALTIME, CancelPowerUp);
        CurrentChrono.StartChrono();

        FXManager.Instance.ShowVignette();

        InvokeRepeating("UpdateTimerDisplay", 0f, 0.25f);
    }

    public void UpdateTimerDisplay()
    {
        // The cast truncates, so 3.9 s left shows 3.
        PowerUpTimer.Instance.DisplayTime((int)(CurrentChrono.remainingTime));
        
    }

    public void CancelPowerUp()
    {
        // Reverts the three effects set in TriggerPowerUp and stops the repeating timer display.
        TimeManager.Instance.DisableSlowMo();
        FXManager.Instance.HideVignette();
        PlayerControl.Instance.PowerUpMultiplier = 1f;
        CancelInvoke("UpdateTimerDisplay");
    }

    #region Lobby UNET callbacks

    void UNetVersion()
    {
    }


    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        var dirty = false;

        dirty |= base.OnSerialize(writer, forceAll);
        return dirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
    #endregion
}
