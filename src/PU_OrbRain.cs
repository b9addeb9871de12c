/*
 * Power-up that shows feedback text and calls MakeItRain on the map section containing the
 * player's cached z grid coordinate; it never reads a duration.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Primes the section to generate orbs proc.
/// </summary>
public class PU_OrbRain : PowerUp {

    public override PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_MAKE_IT_RAIN;
        }
    }

    public override void TriggerPowerUp()
    {
        FXManager.Instance.PlayFeedbackText("Make it rain!");
        // Reads the static CachedGridCase, which PlayerClone also updates on each move, so during
        // a clone this targets the clone's section.
        MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z).MakeItRain();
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
