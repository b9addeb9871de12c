/*
 * Reports the INSTANT ability type; its own TriggerAbility only logs an error, so concrete
 * abilities override it.
 */
using UnityEngine;

public class InstantAbility : SpecialAbility
{

    public override AbilityType AbilityType
    {
        get
        {
            return AbilityType.INSTANT;
        }

    }

    public override void TriggerAbility()
    {
        Debug.LogError("TRIGGERED INSTANT ABILTY");
    }

}
