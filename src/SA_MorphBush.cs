/*
 * An instant ability that hides the player as a bush for morphDuration seconds of scaled time.
 * TriggerAbility adds a Chronometer whose end callback is StopMorphing. StartMorphing then
 * activates this object, sets BushState to HIDDEN and starts the chrono.
 */
using UnityEngine;


public class SA_MorphBush : InstantAbility
{
    private Chronometer chrono;

    public float morphDuration;

    public override void TriggerAbility()
    {
        // SETUP THE CHRONOMMETER ---------
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(morphDuration, ChronometerMode.SCALED, StopMorphing);

        StartMorphing();

    }

    public void StartMorphing()
    {
        Debug.Log("George W. Mode ON");

        this.gameObject.SetActive(true);
        PlayerControl.Instance.BushState = MovableState.HIDDEN;
       

        if (chrono != null)
            chrono.StartChrono();

    }


    public void StopMorphing()
    {
        Debug.Log("George W. Mode OFF");
        this.gameObject.SetActive(false);

        PlayerControl.Instance.BushState = MovableState.NORMAL;

        if (chrono != null)
            chrono.StopChrono();

        CancelAbility();

    }


    public override void CancelAbility()
    {
        // The running check decides whether the morph still needs undoing before the Chronometer
        // component is removed.
        if (chrono != null && chrono.running)
            StopMorphing();
        if (chrono != null)
            Destroy(chrono);
    }

  
}
