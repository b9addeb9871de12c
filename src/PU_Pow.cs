/*
 * Drops a "Bomb" prefab at the player's position, grows it to 1.25 scale over 0.25 s, and then
 * detonates it with a blast radius of 20.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// PU that spawn a bomb at the player position and detonates it.
/// </summary>
public class PU_Pow : PowerUp
{
    public override PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_POW;
        }
    }

    public override void TriggerPowerUp()
    {
        FXManager.Instance.PlayFeedbackText("POW!!", SoundManager.Instance.CamoStart, 1.0f);
        // Resources.Load returns an Object, which is cast to GameObject for the tween and the
        // GetComponent calls.
        GameObject bombGO = (GameObject)Instantiate(Resources.Load("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity  );

        // Detonation waits for the scale tween's completion callback. BlastRadius is set there,
        // overriding the prefab's value, just before Detonate runs.
        LeanTween.scale(bombGO, new Vector3(1.25f, 1.25f, 1.25f), 0.25f).setLoopOnce().setOnComplete(
        (t) =>
        {
            Debug.LogError("BOOM");
            bombGO.GetComponent<Bomb>().BlastRadius = 20;
            bombGO.GetComponent<Bomb>().Detonate();
        }
        
        );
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
