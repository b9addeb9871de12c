/*
 * Random treasure chest. On Start it either hides itself or sets its orb count from the difficulty
 * of its map section. When the Player touches it, a rise-and-open animation pays out one orb at a
 * time through Invoke timers spread over 1.5 s, and StopFX at 1.5 s stops the particles and saves
 * the user collection.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Pickable_Chest : Pickable {

    public GameObject TopLidGO;
    public LensFlare LensFlare;
    public GameObject OrbMeshGO;
    public int OrbsInChest;

    MapSection m_MapSection;

    float lastOrbFXTime;

    // Use this for initialization
    void Start()
    {
        coll = GetComponent<BoxCollider>();

        // Range(0, 100) yields 0 to 99. If the percentage were 30, rolls of 31 to 99 would hide
        // the chest, so it would survive 31 times in 100. Chests carrying an EnemyChest component
        // always stay.
        if (UnityEngine.Random.Range(0, 100) > GameConstants.ChestApparitionPercentage && GetComponent<EnemyChest>() == null)
        {
            coll.enabled = false;
            gameObject.SetActive(false);
        }
        else
        {
            // The z coordinate is cast to int before RoundToInt, so the section is chosen by
            // truncated z.
            m_MapSection = MapManager.Instance.GetMapSectionForZ(Mathf.RoundToInt((int)CurrentGridCase.z));
            OrbsInChest = SetOrbCountFromDifficulty(m_MapSection);
           
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The collider is turned off first so the effect fires only once.
            coll.enabled = false;
            ApplyPickableEffect();
        }
    }

    /// <summary>
    /// A null section or an unrecognized type logs an error and falls back to 5 orbs.
    /// </summary>
    public static int SetOrbCountFromDifficulty(MapSection s)
    {
        if(s == null)
        {
            Debug.LogError("Section is null. Can't set orbs in chest");
            return 5;
        }

        switch (s.m_SectionType)
        {
            case SectionType.EASY:
                return 5;
            case SectionType.MEDIUM:
                return 10;
            case SectionType.HARD:
                return 25;
            case SectionType.EXTREME:
                return 50;
            default:
                Debug.LogError("SectionType not recognized. Can't set orbs in chest");
                return 5;
        }
    }

    public override void ApplyPickableEffect()
    {

        SoundManager.Instance.Play(PickUpSound);
        LeanTween.cancel(gameObject);

        LeanTween.moveLocalY(gameObject, 15, 0.3f).setOnComplete(
                (x) =>
                {
                    SoundManager.Instance.Play(SoundManager.Instance.ChestOpenSound);

                    LeanTween.rotateLocal(TopLidGO, new Vector3(-90, 0, 0), 0.2f).setEase(LeanTweenType.easeInOutCubic);
                    LeanTween.value(gameObject, updateLensFlareIntensity, 0, 0.45f, 0.2f);

                    LeanTween.moveLocalY(OrbMeshGO, 15, 0.4f);


                    // Orbs are spaced evenly over 1.5 s: 10 orbs gives 0.15 s between them, with
                    // the last one landing at 1.5 s alongside StopFX. With 0 orbs no Invoke is
                    // scheduled.
                    float gap = 1.5f / OrbsInChest;

                    explosionScore.Play();
                    OrbRewardWidget.Instance.DisplayOrbReward(OrbsInChest);

                    for (int i = 0; i < OrbsInChest; i++)
                    {
                        Invoke("OrbFX", gap * (i + 1));
                    }
                    SoundManager.Instance.Play(SoundManager.Instance.OrbBonusSound);
                    Invoke("StopFX", 1.5f);

                    // The second argument grows with the count: 10 orbs gives 0.5 * 10 / 5 = 1.0.
                    FXManager.Instance.ShowOrbBonus(OrbsInChest, 0.5f * OrbsInChest / 5);

                    // A 2.5 s scale tween to unit size runs before the flare fades out and the
                    // chest shrinks away.
                    LeanTween.scale(gameObject, new Vector3(1, 1, 1), 2.5f).setOnComplete(
                        (y) =>
                        {
                            LeanTween.value(gameObject, updateLensFlareIntensity, 0.45f, 0, 0.25f);
                            LeanTween.scale(gameObject, Vector3.zero, 0.25f).setOnComplete(
                                (z) =>
                                {
                                    
                                });
                        }
                    );


                }
            );

        // Fired immediately on pickup, not after the animation.
        EventManager.Instance.FireEvent(EventType.PICKUP_CHEST);
    }

    void updateLensFlareIntensity(float value)
    {
        LensFlare.brightness = value;
    }

    void OrbFX()
    {
        GameManager.Instance.AddMoney(1);
    }

    void StopFX()
    {
        explosionScore.Stop();
        UserCollection.Instance.Save();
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
