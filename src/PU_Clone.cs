/*
 * Hands control to a temporary clone of the player. TriggerPowerUp disables the real
 * PlayerControl, spawns a clone one grid case ahead, and points the camera and UI at it while a
 * scaled Chronometer counts Duration down. The clone's Awake replaces PlayerControl.Instance, so
 * the original is cached in a static field first. On timeout, DestroyClone(true) teleports the
 * original to the clone's spot; on detection, PlayerClone calls DestroyClone(false) and the
 * original stays where it was. Both paths reset original to null, which IsReadyNow requires before
 * another clone can spawn.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// PU that spawn a clone of the player for X seconds.
/// </summary>
public class PU_Clone : PowerUp
{
    public override PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_CLONE;
        }
    }

    public override bool IsReadyNow
    {
        get
        {
            // Ready only when no clone is active and the grid case at offset (0, 1, 1) from the
            // player's cached case passes both the case-type check and the height check.
            if (original == null && PlayerControl.Instance.IsCaseCompatible(MapManager.Instance.GetCaseType(PlayerControl.CachedGridCase + new Vector3(0, 1, 1))) && PlayerControl.Instance.IsHeightCompatible(MapManager.Instance.GetCaseHeight(PlayerControl.CachedGridCase + new Vector3(0, 1, 1))))
                return true;
            else
                return false;
        }
    }






    /// <summary>
    /// These fields are static so that the static DestroyClone can use them; PlayerClone and the
    /// chronometer call it without an instance.
    /// </summary>
    static Vector3 camInitialPosition;
    static PlayerControl original;
    static Transform originalUIFollow;

    static Chronometer chrono;

    #region Methods

    public override void TriggerPowerUp()
    {
        if (!IsReadyNow)
        {
            Debug.LogError("Not hereh");

            return;
        }
        MapManager.Instance.StopAutoClearSections();

        FXManager.Instance.PlayFeedbackText("Stunt Double!", SoundManager.Instance.CloneStart);

        original = PlayerControl.Instance;

        original.enabled = false;

        PlayerControl previousController = PlayerControl.Instance;

        Vector3 realWorldPosition = GridElement.GetRealWorldPositionFromGridCase(PlayerControl.CachedGridCase + new Vector3(0, 0, 1));
        GameObject OtherGO = (GameObject)Instantiate(Resources.Load("PLAYER CLONE"), realWorldPosition, Quaternion.identity);

        // The clone forwards its movement events through the disabled original, so movement
        // listeners keep receiving them.
        OtherGO.GetComponent<PlayerClone>().SpoofPlayerControlEvents = previousController;

        // The chronometer is added to this power-up's object; when it expires it calls
        // DestroyClone(), which teleports the player to the clone.
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(Duration, ChronometerMode.SCALED, DestroyClone);
        chrono.StartChrono();

        originalUIFollow = UIFollowGameObject.Instance.TransformToFollow;
        camInitialPosition = FollowGameObject.Instance.transform.position;

        UIFollowGameObject.Instance.SetPosition();
        UIFollowGameObject.Instance.TransformToFollow = OtherGO.transform;

        FollowGameObject.Instance.SetTargetInstantly(OtherGO.transform.position);
        FollowGameObject.Instance.StartFollowingMovable(OtherGO.GetComponent<MovableObject>());

        InvokeRepeating("UpdateTimerDisplay", 0f, 0.1f);
    }

    public void UpdateTimerDisplay()
    {
        if (chrono.running)
        {
            // Rounds to the nearest whole second: 3.6 shows 4 and 3.4 shows 3.
            PowerUpTimer.Instance.DisplayTime((int)(chrono.remainingTime + 0.5f));
        }
        else
        {
            PowerUpTimer.Instance.DisplayTime(0);
            CancelInvoke("UpdateTimerDisplay");
        }
    }

    public static void DestroyClone()
    {
        DestroyClone(true);
    }
    /// <summary>
    /// At this point PlayerControl.Instance is still the clone, so the next lines hide the clone
    /// and drop a log where it stood before Instance is restored to the original.
    /// </summary>
    public static void DestroyClone(bool MovePlayerToClone)
    {
        chrono.StopChrono();
        chrono.StopChrono();
        PowerUpTimer.Instance.DisplayTime(0);

        PlayerControl.Instance.gameObject.SetActive(false);
        PlayerControl.Instance.enabled = false;

        GameObject Log = (GameObject)Instantiate(Resources.Load("Ninja Log"), PlayerControl.Instance.transform.position, Quaternion.identity);

        PlayerControl.Instance = original;
        PlayerControl.Instance.CacheCurrentGridCase();
        UIFollowGameObject.Instance.TransformToFollow = original.transform;

        UIFollowGameObject.Instance.SetPosition();
        PowerUpTimer.Instance.DisplayTime(0);

        // Timeout path: the original is moved onto the log, which sits at the clone's last
        // position, re-caches its grid case, and calls TryMoveToCaseRelative with a zero offset.
        if (MovePlayerToClone)
        {

            FXManager.Instance.PlayTeleportStartParticles(PlayerControl.Instance.transform.position);
            SoundManager.Instance.Play(SoundManager.Instance.TeleportSound);
            PlayerControl.Instance.transform.position = Log.transform.position;

            PlayerControl.Instance.CacheCurrentGridCase();
            PlayerControl.Instance.TryMoveToCaseRelative(Vector3.zero);

            endTP();
        }
        else
        {
            // Detection path: the original stays where it was left, the camera snaps back to it,
            // and map auto-clearing resumes.
            original = null;
            FollowGameObject.Instance.SetTargetInstantly(PlayerControl.Instance.transform.position);
            PlayerControl.Instance.enabled = true;
            FXManager.Instance.PlayTeleportEndParticles(PlayerControl.Instance.transform.position);
            FollowGameObject.Instance.StartFollowingMovable(PlayerControl.Instance);

            PlayerControl.Instance.TryMoveToCaseRelative(Vector3.zero);

            MapManager.Instance.StartAutoClearSections();
        }
    }

    /// <summary>
    /// Clears original so IsReadyNow can pass again, and returns control, the camera and map
    /// auto-clearing to the player.
    /// </summary>
    public static void endTP()
    {
        original = null;
        PlayerControl.Instance.enabled = true;
        FXManager.Instance.PlayTeleportEndParticles(PlayerControl.Instance.transform.position);
        FollowGameObject.Instance.StartFollowingMovable(PlayerControl.Instance);

        MapManager.Instance.StartAutoClearSections();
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
