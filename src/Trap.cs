/*
 * Base class for grid traps. Start subscribes each trap to the player's static movement event, and
 * on every move the trap compares the player's cached grid case with its own on x and z. While
 * m_TrapActive is true, a match calls ApplyTrapEffect, which subclasses override. Serialization
 * only forwards to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Trap : Snappable
{

    protected GameObject m_SelfGameObject;
    protected MapManager m_MapManager;
    public bool DEBUG_ShowLog = false;
    public bool Breakable = false;
    public bool m_TrapActive = true;
    /// <summary>
    /// Subclasses pass this to ScoreTimer as the length of the effect.
    /// </summary>
    public int ScoreDuration = 5;

    void Awake()
    {
        m_SelfGameObject = this.gameObject;
    }

    void Start()
    {
        m_MapManager = MapManager.Instance;
        // The event is static, so OnDestroy must remove this handler, or the static event would
        // keep calling a destroyed trap.
        PlayerControl.OnPlayerMovement += TryDetectPlayer;
        if (m_MapManager == null)
        {
            Debug.LogError("well fuck");
        }
    }

    void OnDestroy()
    {
        PlayerControl.OnPlayerMovement -= TryDetectPlayer;
    }

    public virtual void TryDetectPlayer()
    {
        Vector3 playerGridCase = PlayerControl.CachedGridCase;
        Vector3 currentGridCase = CurrentGridCase;
        if (DEBUG_ShowLog)
        {

            Debug.Log(name + " Player has moved. Trying to detect on " + CurrentGridCase.ToString() + " and player is " + PlayerControl.Instance.CurrentGridCase.ToString());
        }
        // Height (y) is not compared, so the trap fires at whatever height the player stands on
        // that x and z.
        if ((int)playerGridCase.x == (int)currentGridCase.x && (int)playerGridCase.z == currentGridCase.z && m_TrapActive)
        {
            ApplyTrapEffect();
        }
    }

    public virtual void ApplyTrapEffect()
    {
        Debug.LogError("You must override this!");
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

        // The |= keeps the modified flag true if the base class wrote any changes.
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
