/*
 * Spawn slot for a power-up. On Start it either uses a forced type or rolls against
 * PowerUpApparitionPercentage, then adds the chosen PowerUp subclass to its own object and becomes
 * that power-up's Appearance. When the PowerUp is touched, TriggerPickUp animates the object
 * toward the power-up button and stores the power-up with PowerUpManager instead of triggering it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PowerUpPlaceHolder : Snappable
{
    public ParticleSystem PickUpParticles;

    public AudioClip PickUpSound;
    public PowerUpType TypeForced;

    public bool ForcePowerUpType = false;
    public int ForceDuration = 12;

    // Use this for initialization
    void Start()
    {
        if (ForcePowerUpType)
        {
            // An undefined forced type is picked at random, the same way as on the unforced path.
            if (TypeForced == PowerUpType.PU_UNDEFINED)
                TypeForced = (PowerUpType)UnityEngine.Random.Range(0, 5);

            ReplaceWithPowerUp(TypeForced, ForceDuration);
        }
        else
        {
            TryReplaceWithPowerUp();
        }
    }

    /// <summary>
    /// On first set up, this randomly tries to create power up prefabs.
    /// </summary>
    public void TryReplaceWithPowerUp()
    {
        // Range(0, 100) yields 0 to 99. With a percentage of 20, rolls of 0 to 20 keep the slot,
        // 21 chances in 100, and the rest deactivate it.
        if (UnityEngine.Random.Range(0, 100) > GameConstants.PowerUpApparitionPercentage)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The int Range upper bound is exclusive, so values 0 to 4 can be picked: each type.
            PowerUpType type = (PowerUpType)UnityEngine.Random.Range(0, 5);
            ReplaceWithPowerUp(type, GameConstants.PowerUpDuration);
        }
    }

    /// <summary>
    /// Only camo, clone and speed receive the duration; rain and pow keep Duration at 0. An
    /// unrecognized type only logs an error, and no PowerUp component is added.
    /// </summary>
    public void ReplaceWithPowerUp(PowerUpType puType, int duration)
    {
        switch (puType)
        {
            case PowerUpType.PU_CAMO:
                {
                    PowerUp pu = gameObject.AddComponent<PU_Camo>();
                    pu.Appearance = this;
                    pu.Duration = duration;
                }
                break;
            case PowerUpType.PU_CLONE:
                {
                    PowerUp pu = gameObject.AddComponent<PU_Clone>();
                    pu.Appearance = this;
                    pu.Duration = duration;
                }
                break;
            case PowerUpType.PU_MAKE_IT_RAIN:
                {
                    PowerUp pu = gameObject.AddComponent<PU_OrbRain>();
                    pu.Appearance = this;
                }
                break;
            case PowerUpType.PU_POW:
                {
                    PowerUp pu = gameObject.AddComponent<PU_Pow>();
                    pu.Appearance = this;
                }
                break;
            case PowerUpType.PU_SPEED:
                {
                    PowerUp pu = gameObject.AddComponent<PU_Speed>();
                    pu.Duration = duration;
                    pu.Appearance = this;
                }
                break;
            default:
                Debug.LogError("ERROR WITH TYPE OF POWER UP");
                break;
        }
    }


    public void TriggerPickUp(PowerUp pu)
    {
        SoundManager.Instance.Play(PickUpSound);
        // Cancels every tween on this object, including the bob started in PowerUp.Start, before
        // the pickup animation.
        LeanTween.cancel(gameObject);

        LeanTween.moveLocalY(gameObject, 15, 0.2f);
        // The scale pulses toward 1.5 with a ping-pong loop. Its completion callback then stores
        // the power-up and sends the object to the button's world position while shrinking it to
        // zero over 0.5 s.
        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setLoopPingPong(2).setOnComplete(
            (x) =>
            {
                PickUpParticles.Play();
                SoundManager.Instance.Play(SoundManager.Instance.PowerUpSound);
                FXManager.Instance.HeavyScreenShake();
                PowerUpManager.Instance.StorePowerUp(pu);
                LeanTween.move(gameObject, Button_AvailablePowerUp.Instance.WorldPosition, 0.5f);
                LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete(
                    (w) =>
                    {

                    });
            }
        );

        // Fired at once, before the pulse tween finishes.
        EventManager.Instance.FireEvent(EventType.PICKUP_POWERUP);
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
