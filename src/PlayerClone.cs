/*
 * PlayerControl subclass that takes over input while PU_Clone runs. Awake makes it
 * PlayerControl.Instance and Update reads mobile controls. Each move updates the shared
 * CachedGridCase and is replayed through the disabled original via SpoofMovementEvent, so movement
 * listeners follow the clone. Being detected ends the clone through PU_Clone.DestroyClone(false).
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerClone : PlayerControl {

    public static event PlayerMovedEvent OnCloneMovement;
    public GameObject m_Log;

    public PlayerControl SpoofPlayerControlEvents;

    #region Initialization

    void Awake()
    {
        CacheCurrentGridCase();
        // Because the clone takes the singleton here, PU_Clone has to cache the original before
        // instantiating it.
        PlayerControl.Instance = this;
        m_SelfGameObject = gameObject;

        m_Body.SetActive(true);

        if (TubaGO != null)
        {
            TubaGO.SetActive(false);
        }
    }
    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

        SetupAdvancedEvents();
        StartIdle();


        UpdateMovementSpeedFromLongRunBonus();
    }
    #endregion

    void Update()
    {
        MobileControls();
    }


    public override void SendMovementEvent()
    {
        if (OnCloneMovement != null)
        {
            OnCloneMovement();
        }

        // The static CachedGridCase is updated before forwarding, so code reading it sees the
        // clone's case.
        CacheCurrentGridCase();
        PlayerControl.CachedGridCase = CurrentGridCase;
        SpoofPlayerControlEvents.SpoofMovementEvent(CurrentGridCase);
    }

    public override void Detected()
    {
        PU_Clone.DestroyClone(false);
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
