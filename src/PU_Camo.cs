using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// PU spawned close to path. When collected, the player will not be detected for x movements
/// </summary>
public class PU_Camo : PowerUp
{
    /// <summary>
    /// Counts player moves, not seconds; it is static, so all camouflage pickups share one timer.
    /// </summary>
    public static MovementTimer
        CurrentChrono = new MovementTimer();

    public override PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_CAMO;
        }
    }

    public override void TriggerPowerUp()
    {
        FXManager.Instance.PlayFeedbackText("Camouflage", SoundManager.Instance.CamoStart);
        PlayerControl.Instance.StartEnemyCostume();

        // CancelPowerUp runs when the move count runs out.
        CurrentChrono.Init(Duration, CancelPowerUp);
        
        InvokeRepeating("UpdateTimerDisplay", 0f, 0.25f);
    }

        public void UpdateTimerDisplay()
    {
        // The remaining move count is shown minus one; once it has run out, the display stops.
        PowerUpTimer.Instance.DisplayTime(CurrentChrono.RemainingMovements - 1, true);
        if (CurrentChrono.RemainingMovements <= 0)
        {
            CancelInvoke("UpdateTimerDisplay");
        }
    }

    public void CancelPowerUp()
    {
        SoundManager.Instance.Play(SoundManager.Instance.CamoEnd);
        PlayerControl.Instance.StopEnemyCostume();
        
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
