/*
 * Shows an integer countdown in a UI label that pops in, bounces on each new value and shrinks
 * away, all driven by LeanTween scale tweens. CurrentlyDisplayedInt remembers the last requested
 * value, starting at -1 for hidden, so a repeated call with the same number does nothing. ltid
 * holds the running tween, so each new call cancels it before starting another. While the label is
 * visible the follow script tracks its target; hiding switches that off and deactivates the object
 * once the shrink completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpTimer : MonoBehaviour {

    public static PowerUpTimer Instance;

    public UIFollowGameObject m_FollowGOScript;
    private GameObject m_SelfGameObject;

    public Text m_Text;

    /// <summary>
    /// A negative value means nothing is shown, and it decides between a pop-in and a bounce.
    /// </summary>
    private int CurrentlyDisplayedInt = -1;

    private int ltid = -1;

    // Use this for initialization
    void Awake () {
        Instance = this;
        m_SelfGameObject = gameObject;
    }

    void Start()
    {
        m_FollowGOScript.FollowGameObject = false;
        m_SelfGameObject.SetActive(false);
    }

    public void DisplayTime(int n)
    {
        // With this overload, zero hides the timer like a negative value does.
        this.DisplayTime(n, false);
    }

    public void DisplayTime(int n, bool displayZero)
    {
        if (n == CurrentlyDisplayedInt)
        {
            return;
        }

        // Cancelling first keeps a pending shrink's completion from deactivating the object after
        // it has been shown again.
        if (ltid != -1)
        {
            LeanTween.cancel(ltid);
        }

        if (n == 0)
        {
            if(displayZero)
            {
                // Coming from hidden it pops in from scale zero. Otherwise it bounces to 1.25 and
                // swaps the text at the peak, so going from 3 to 2 changes the label midway
                // through the 0.25 s bounce.
                if(CurrentlyDisplayedInt < 0)
                {
                    m_FollowGOScript.FollowGameObject = true;
                    m_SelfGameObject.SetActive(true);
                    m_SelfGameObject.transform.localScale = Vector3.zero;
                    m_Text.text = n.ToString();

                    ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.25f).id;
                }
                else
                {
                    ltid = LeanTween.scale(m_SelfGameObject, new Vector3(1.25f, 1.25f, 1.25f), 0.125f).setOnComplete((w) =>
                    {
                        m_Text.text = n.ToString();
                        // The inner tween's id replaces the outer one, so a later cancel reaches
                        // the tween that is actually running.
                        ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.125f).id;
                    }).id;
                }
            }
            else
            {
                ltid = LeanTween.scale(m_SelfGameObject, Vector3.zero, 0.25f).setOnComplete((w) =>
                {
                    m_FollowGOScript.FollowGameObject = false;
                    m_SelfGameObject.SetActive(false);
                }).id;
            }
            

        }
        else if (n < 0)
        {
            ltid = LeanTween.scale(m_SelfGameObject, Vector3.zero, 0.25f).setOnComplete((w) =>
            {
                m_FollowGOScript.FollowGameObject = false;
                m_SelfGameObject.SetActive(false);
            }).id;

        }
        else
        {
            m_SelfGameObject.SetActive(true);
            m_FollowGOScript.FollowGameObject = true;

            if (CurrentlyDisplayedInt < 0)
            {
                m_FollowGOScript.FollowGameObject = true;
                m_SelfGameObject.SetActive(true);
                m_SelfGameObject.transform.localScale = Vector3.zero;
                m_Text.text = n.ToString();

                ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.25f).id;
            }
            else
            {
                ltid = LeanTween.scale(m_SelfGameObject, new Vector3(1.25f, 1.25f, 1.25f), 0.125f).setOnComplete((w) =>
                {
                    m_Text.text = n.ToString();
                    ltid = LeanTween.scale(m_SelfGameObject, Vector3.one, 0.125f).id;
                }).id;
            }
        }

        // Stored at once rather than when the tweens finish, so the early return compares against
        // the latest requested value.
        CurrentlyDisplayedInt = n;


    }



}
