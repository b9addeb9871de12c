/*
 * An instant ability that slows the game through TimeManager for slowDuration seconds of real
 * time, so the slowed time scale does not stretch its own length. While it is active, the player's
 * movement multiplier matches the slowed scale, and stopping resets it to 1.
 */
using UnityEngine;


public class SA_SlowTime : InstantAbility
{
    private Chronometer chrono;

    public float slowDuration;

    public override void TriggerAbility()
    {
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(slowDuration, ChronometerMode.REALTIME, StopSlowTime);


        StartSlowTime();
    }

    public void StartSlowTime()
    {
        Debug.Log("It's Slow Time !");

        this.gameObject.SetActive(true);

        TimeManager.Instance.EnableSlowMo();
        
        // When the slowed scale is zero, the multiplier is left unchanged.
        if(TimeManager.Instance.SlowedTimeScale != 0f)
            PlayerControl.Instance.SetMovementMultiplier(TimeManager.Instance.SlowedTimeScale);

        if (chrono != null)
            chrono.StartChrono();
 
    }


    public void StopSlowTime()
    {
        Debug.Log("Slow Time Mode OFF");

        TimeManager.Instance.DisableSlowMo();
        PlayerControl.Instance.SetMovementMultiplier(1f);

        if (chrono != null)
            chrono.StopChrono();

        CancelAbility();
        this.gameObject.SetActive(false);

    }


    public override void CancelAbility()
    {
        if (chrono != null && chrono.running)
            StopSlowTime();
        if (chrono != null)
            Destroy(chrono);
    }
}
