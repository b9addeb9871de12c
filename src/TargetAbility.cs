/*
 * When triggered, the ability optionally hides the player body, activates this object and toggles
 * aiming mode. Entering aiming mode checks each AimCase against the height of the player's case,
 * turns on slow motion and grows the "AVAILABLE CASES" child in with a scale tween. While that
 * child is active, Update turns a released left click that is not on a selected UI object into a
 * raycast, maps the collider hit to grid coordinates and hands them to ValidateTargetAbility,
 * which subclasses override. Leaving aiming mode undoes slow motion, shrinks and hides the cases,
 * shows the body again and deactivates this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TargetAbility : SpecialAbility
{

    public Vector2 AimingCursorOffset;
    public Vector2 Amplitude;

    GameObject m_AimCases;
    [Header("4x 1/2n(n+1)")]
    public List<AimCase> AimCases = new List<AimCase>();
    public bool HideBodyDuringAiming = true;

    /// <summary>
    /// This is the toggle state for EnableAimingMode, and Targeting reports it.
    /// </summary>
    protected bool AimingInProgress = false;
    public float MaxHeightDifference = 5f;

    public override AbilityType AbilityType
    {
        get
        {
            return AbilityType.TARGET;
        }
    }

    public override bool Targeting
    {
        get
        {
            return AimingInProgress;
        }
    }

    public override void TriggerAbility()
    {
        if (HideBodyDuringAiming)
        {
            PlayerControl.Instance.HideBody();
        }
        gameObject.SetActive(true);
        // Slow down time
        EnableAimingMode();
    }


    public void EnableAimingMode()
    {
        // A second call while aiming turns aiming off, so triggering the ability twice cancels it.
        if (AimingInProgress)
        {
            DisableAimingMode();
        }
        else
        {
            m_AimCases.transform.localScale = Vector3.one;
            float playerHeight = MapManager.Instance.GetCaseHeight(PlayerControl.CachedGridCase);
            foreach (AimCase c in AimCases)
            {
                // Each case judges itself from the difference between its height and the player's,
                // limited by MaxHeightDifference.
                c.CheckIfCaseCompatible(playerHeight, MaxHeightDifference);
            }
            AimingInProgress = true;
            TimeManager.Instance.EnableSlowMo();
            m_AimCases.SetActive(true);
            // The cases start at zero scale so the tween grows them to full size over 0.2 seconds.
            m_AimCases.transform.localScale = Vector3.zero;
            LeanTween.scale(m_AimCases, Vector3.one, 0.2f);
        }

    }

    public void DisableAimingMode()
    {
        AimingInProgress = false;
        TimeManager.Instance.DisableSlowMo();
        // The cases are hidden only once the shrink tween has finished.
        LeanTween.scale(m_AimCases, Vector3.zero, 0.2f).setOnComplete(x =>
        {
            m_AimCases.SetActive(false);
        });
        if (HideBodyDuringAiming)
        {
            PlayerControl.Instance.ShowBody();
        }

        // Deactivating this object stops its Update, and TriggerAbility activates it again.
        gameObject.SetActive(false);

    }


    public override void CancelAbility()
    {

        DisableAimingMode();

    }

    public virtual void ValidateTargetAbility(int x, int y, int z)
    {
        Debug.LogError("You Must override this");
    }

    void Awake()
    {
        // transform.Find searches direct children by name. If the child is missing, reading
        // gameObject throws.
        m_AimCases = transform.Find("AVAILABLE CASES").gameObject;
    }

    void Update()
    {

        if (m_AimCases.activeSelf == true)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Check which "BLOCK" is clicked
                if (EventSystem.current.currentSelectedGameObject != null)
                {
                    // Nothing
                }
                else
                {

                    RaycastHit hit = new RaycastHit();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The ray reaches at most 500 units. On a miss, hit.collider stays null and
                    // the click is ignored.
                    Physics.Raycast(ray, out hit, 500);
                    if (hit.collider != null)
                    {
                        Debug.Log("Touched : " + hit.collider.name);
                        // The collider's own position is used, not the hit point, so a click
                        // anywhere on a case maps to that case.
                        Vector3 hitGridCase = GridElement.GetGridCaseFromRealWorldPosition(hit.collider.transform.position);
                        // The int casts truncate toward zero, so 2.9 becomes 2.
                        ValidateTargetAbility((int)hitGridCase.x, (int)hitGridCase.y, (int)hitGridCase.z);
                    }
                }
            }
        }
    }
}
