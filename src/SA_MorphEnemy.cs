/*
 * An instant ability that disguises the player as an enemy for morphDuration seconds of scaled
 * time. It swaps in alternativeBody, hides the default costume, sets CamouflageState to HIDDEN and
 * blocks running and dashing, and StopMorphing undoes each of these. StopMorphing is reached from
 * the Chronometer's end callback or from CancelAbility, and the two call each other. The
 * m_IsMorphed flag makes the second entry return at once, so the teardown runs only once.
 */
using UnityEngine;


public class SA_MorphEnemy : InstantAbility
{
    private Chronometer chrono;

    public float morphDuration;
    public Transform abilityBodyRoot;

    public GameObject alternativeBody;

    public GameObject m_SelfGameObject;

    private bool m_IsMorphed = false;

    public override void TriggerAbility()
    {
        // SETUP THE CHRONOMMETER ---------
        chrono = gameObject.AddComponent<Chronometer>();
        chrono.Init(morphDuration, ChronometerMode.SCALED, StopMorphing);
        chrono.StartChrono();

        StartMorphing();

    }

    public void StartMorphing()
    {
        Debug.Log("Enemy costume Mode ON");
        m_IsMorphed = true;

        PlayerControl.Instance.SetupAlternativeBody(alternativeBody);

        m_SelfGameObject.SetActive(true);
        HideDefaultCostume();

        PlayerControl.Instance.CamouflageState = MovableState.HIDDEN;

        PlayerControl.Instance.PreventRunning();
        PlayerControl.Instance.PreventDashing();
        
    }


    public void StopMorphing()
    {
        // This breaks the StopMorphing, CancelAbility, StopMorphing cycle and ignores a stop when
        // no morph was started.
        if (!m_IsMorphed)
            return;
        m_IsMorphed = false;

        Debug.Log("Enemy costume Mode OFF");
   
        PlayerControl.Instance.RemoveAlternativeBody(alternativeBody, abilityBodyRoot);

        m_SelfGameObject.SetActive(false);
        ShowDefaultCostume();

        PlayerControl.Instance.CamouflageState = MovableState.NORMAL;
        
        PlayerControl.Instance.AllowRunning();
        PlayerControl.Instance.AllowDashing();

        if (chrono != null)
            chrono.StopChrono();

        CancelAbility();

    }

    void HideDefaultCostume()
    {
        PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
    }

    void ShowDefaultCostume()
    {
        PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
    }


    public override void CancelAbility()
    {
        if (chrono != null)
            Destroy(chrono);

        StopMorphing();
    }
}
