/*
 * Keeps at most one stored power-up for the scene-wide Instance and raises the static
 * OnPowerUpChange event whenever that slot is filled or emptied. StorePowerUp reparents the
 * power-up under this object and replaces any previous one. TryUseAvailablePowerUp fires it only
 * when it reports ready, records the use through EventManager, Google Analytics and Unity
 * Analytics, and then clears the slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using System;

public class PowerUpManager : MonoBehaviour {

    public static PowerUpManager Instance;

    public delegate void AvailablePowerUpUpdate();
    public static event AvailablePowerUpUpdate OnPowerUpChange;

    // POWER UPS AVAILABLE --------------
    public PowerUp AvailablePowerUp = null;

    // ---------- METHODS ----------

    public void Awake()
    {
        Instance = this;
        // Drops subscribers left over from an earlier scene, because a static event outlives the
        // manager. Listeners therefore need to subscribe after this Awake runs.
        OnPowerUpChange = null;
     

    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void StorePowerUp(PowerUp p)
    {
        // The previous power-up is only removed from the slot; nothing here destroys its
        // GameObject.
        if(AvailablePowerUp != null)
        {
            AvailablePowerUp = null;
        }

        p.transform.parent = this.transform;

        AvailablePowerUp = p;

        if (OnPowerUpChange != null)
            OnPowerUpChange();

    }

    // USE POWER UP IF ANY
    public bool TryUseAvailablePowerUp()
    {
        if (AvailablePowerUp != null)
        {
            // A power-up that is not ready shakes the UI button instead of firing, and it stays
            // stored.
            if (AvailablePowerUp.IsReadyNow)
            {
                AvailablePowerUp.TriggerPowerUp();
                EventManager.Instance.FireEvent(EventType.USE_POWER_UP);

                if (GoogleAnalyticsV3.instance != null)
                    GoogleAnalyticsV3.instance.LogEvent("Endless", "Use Power Up", AvailablePowerUp.Type.ToString(), 1);


                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("Type", AvailablePowerUp.Type.ToString());
                parameters.Add("SessionMoney", GameManager.Instance.CurrentSession.Money);
                parameters.Add("SessionScore", GameManager.Instance.CurrentSession.Score);
                parameters.Add("Costume", PlayerControl.Instance.m_Costume.ItemRealId);
                Analytics.CustomEvent("Use Power Up",parameters);

                // Cleared only after the analytics calls, because they still read its Type.
                AvailablePowerUp = null;



                if (OnPowerUpChange != null)
                    OnPowerUpChange();

                return true;

            }
            else
            {
                Button_AvailablePowerUp.Instance.Shake();
                return false;
            }
        }
        else
        {
            Debug.LogError("No power up to use");
            return false;
        }

    }
}
