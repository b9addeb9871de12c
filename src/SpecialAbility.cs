/*
 * The base for abilities: by default it is an INSTANT, non-targeting ability whose TriggerAbility
 * and CancelAbility only log an error, so subclasses override both.
 */
using UnityEngine;

public class SpecialAbility : MonoBehaviour
{
    public virtual AbilityType AbilityType
    {
        get
        {
            return AbilityType.INSTANT;
        }

    }

    public virtual bool Targeting
    {
        get
        {
            return false;
        }
    }

    public virtual void TriggerAbility()
    {
        Debug.LogError("TriggerAbility - You must override this");
    }

    public virtual void CancelAbility()
    {
        Debug.LogError("TriggerAbility - You must override this");
    }
}
