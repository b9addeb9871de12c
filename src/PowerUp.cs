/*
 * Base class for power-up pickups, which PowerUpPlaceHolder adds onto its own object. Subclasses
 * override Type, TriggerPowerUp and, when needed, IsReadyNow. On a Player trigger it hands itself
 * to its placeholder for the pickup animation and storage.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Power Up pickup, a placeholder exits for replacing it with a random Prefab.
/// </summary>
public class PowerUp : Snappable 
{

    public PowerUpPlaceHolder Appearance;
    protected BoxCollider coll;

    public int Duration;


    public virtual bool IsReadyNow
    {
        get
        {
            return true;
        }
    }

	// Use this for initialization
	void Start () {
        // Snaps to the case height, then bobs 2 units up and down. The placeholder's
        // LeanTween.cancel on the shared object stops this bob at pickup.
        transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

        LeanTween.moveLocalY(gameObject, gameObject.transform.position.y + 2, 1f).setLoopPingPong(0);

        coll = GetComponent<BoxCollider>();
	}
	
    public virtual PowerUpType Type
    {
        get
        {
            return PowerUpType.PU_UNDEFINED;
        }
    }

	void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Appearance.TriggerPickUp( this );
            // The collider is disabled so the pickup happens only once.
            coll.enabled = false;
        }
    }

    public virtual void TriggerPowerUp()
    {
        Debug.LogError("You must override this");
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
