/*
 * Daily reward chest gated by a cooldown. Awake loads the next opening time from a small binary
 * file, and CheckCooldown in Start either enables the chest with its orb count or hides it and
 * shows a placeholder orb. Awake runs before Start, so CheckCooldown compares against the loaded
 * time. Opening plays the same rise-and-open animation as the regular chest and pays orbs out over
 * 2 s. PlanNextReward then pushes the time forward, schedules a notification when allowed and
 * rewrites the file.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.IO;
using System;

/// <summary>
/// Daily chest on a cooldown; its next opening time is stored in a binary file and a reminder
/// notification is scheduled when it opens (if the notification setting is on).
/// </summary>
public class Pickable_DailyReward : Pickable
{

    public GameObject TopLidGO;
    public LensFlare LensFlare;
    public GameObject OrbMeshGO;
    public int OrbsInChest;

    MapSection m_MapSection;

    public GameObject Orb_IfUnavailableGO;
    public DateTime NextRewardTime;
    public LensFlare ChestFlare;
    float lastOrbFXTime;

    const string saveFilename = "dr.sec";

    #region Initialization

    void Awake()
    {
        LoadDailyRewardInfo();
        NotificationManager.ClearBadge();
    }

    void Start()
    {
        coll = GetComponent<BoxCollider>();
        CheckCooldown();
    }
    #endregion

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            coll.enabled = false;

            ApplyPickableEffect();
        }
    }

    public void CheckCooldown()
    {
        // Available once the current local time passes NextRewardTime. The orb count is the base
        // amount plus the long-run boost, truncated to int.
        if (DateTime.Now > NextRewardTime)
        {
            OrbsInChest = GameConstants.DailyReward_Amounts;
            OrbsInChest += (int)LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.MAGIC_CHEST_BOOST);


            coll.enabled = true;
            gameObject.SetActive(true);

            Orb_IfUnavailableGO.SetActive(false);
        }
        else
        {
            // Deactivating its own object keeps the chest hidden until something calls
            // CheckCooldown again.
            coll.enabled = false;
            gameObject.SetActive(false);
            Orb_IfUnavailableGO.SetActive(true);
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
              
              LeanTween.value(gameObject, updateChestLensFlareIntensity, 0.45f, 0, 0.25f);
              LeanTween.moveLocalY(OrbMeshGO, 15, 0.4f);


              // Payout spread: 20 orbs gives 0.1 s between orbs, with the last one at 2 s together
              // with StopFX.
              float gap = 2.0f / OrbsInChest;
              explosionScore.Play();
              OrbRewardWidget.Instance.DisplayOrbReward(OrbsInChest);

              for (int i = 0; i < OrbsInChest; i++)
              {
                  Invoke("OrbFX", gap * (i + 1));
              }
              Invoke("StopFX", 2f);

              // The cooldown is saved inside the rise tween's callback, 0.3 s after the touch, not
              // at the moment of pickup.
              PlanNextReward();

              SoundManager.Instance.Play(SoundManager.Instance.OrbBonusSound);
              FXManager.Instance.PlayFeedbackText(LanguageManager.LocalizedText_MagicChestCooldown, null, 5f);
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


        // Analytics events are sent right away, before the tweened payout. The Google event's
        // value is the orb count.
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("Orb Flow", "Open Daily Reward", "", OrbsInChest);
        }
        UnityEngine.Analytics.Analytics.CustomEvent("Open Daily Reward", new System.Collections.Generic.Dictionary<string, object>());
    }

    public void PlanNextReward()
    {
        // The notification delay is in seconds: a 240-minute cooldown schedules it 14400 s ahead,
        // matching NextRewardTime.
        NextRewardTime = DateTime.Now + TimeSpan.FromMinutes(GameConstants.MagicChestMinutesCooldown);
        if (UserConfig.Notifications)
            NotificationManager.ScheduleNotification(LanguageManager.LocalizedText_MagicChestNotificationTicker, LanguageManager.LocalizedText_MagicChestNotificationText, GameConstants.MagicChestMinutesCooldown * 60);
        SaveDailyRewardInfo();
    }

    void updateLensFlareIntensity(float value)
    {
        LensFlare.brightness = value;
    }
    void updateChestLensFlareIntensity(float value)
    {
        ChestFlare.brightness = value;
    }

    void OrbFX()
    {
        SoundManager.Instance.Play(SoundManager.Instance.AddMoneySound);
        lastOrbFXTime = Time.time;

        GameManager.Instance.AddMoney(1);
    }

    void StopFX()
    {
        explosionScore.Stop();
        UserCollection.Instance.Save();
    }

    #region Save & load
    public string GetSaveFilePath()
    {
        // persistentDataPath keeps the file across launches of the app.
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    public void SaveDailyRewardInfo()
    {

        // File.Create replaces any existing file, so a successful save leaves exactly one 8-byte
        // Int64 from DateTime.ToBinary.
        FileStream saveFile = File.Create(GetSaveFilePath());
        BinaryWriter myWriter = new BinaryWriter(saveFile);

        bool saved = true;
        string msg = "";

        try
        {
            // ToBinary keeps the DateTime kind, so the local time from DateTime.Now comes back
            // through FromBinary as local.
            myWriter.Write(NextRewardTime.ToBinary());
            myWriter.Flush();
            msg = "Saved file to : " + GetSaveFilePath();
        }
        catch (Exception e)
        {
            saved = false;
            msg = "Unable to serialize Daily Reward: " + e.ToString();
            Debug.Log(msg);
        }

        saveFile.Close();
    }

    public void LoadDailyRewardInfo()
    {

        bool loaded = true;
        string msg = "";

        if (File.Exists(GetSaveFilePath()))
        {
            FileStream saveFile = File.Open(GetSaveFilePath(), FileMode.Open);
            BinaryReader myReader = new BinaryReader(saveFile);

            try
            {
                // If the read fails, for example on a file shorter than 8 bytes, NextRewardTime is
                // left as it was. If nothing set it, that is DateTime.MinValue, and the chest
                // counts as available.
                NextRewardTime = DateTime.FromBinary(myReader.ReadInt64());
                msg = "Loaded file from : " + GetSaveFilePath();
            }
            catch (Exception e)
            {
                loaded = false;
                msg = "Unable to deserialize Challenges: " + e.ToString();
                Debug.Log(msg);
            }


            saveFile.Close();
        }
        else
        {
            // No file yet: the first launch starts a full cooldown from now and writes it, so the
            // chest is not available right away.
            loaded = false;
            msg = "No file to load at path : " + GetSaveFilePath();
            Debug.LogWarning(msg);

            NextRewardTime = DateTime.Now + TimeSpan.FromMinutes(GameConstants.MagicChestMinutesCooldown);
            SaveDailyRewardInfo();
        }
    }
    #endregion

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
