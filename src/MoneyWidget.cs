/*
 * Shows the player's current money and refreshes it on each money event with a quick pop: the
 * widget scales to 1.2, the text is set from the user collection at the peak, then it scales back
 * to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyWidget : MonoBehaviour {

    public bool mainWidget = false;
    public static MoneyWidget Instance;
    private Vector3 m_WorldPosition;
    bool wp_cached = false;
    public Vector3 WorldPosition
    {
        get
        {
            if (!wp_cached)
            {
                // The rect's centre in world space is computed on the first read and then reused,
                // so later moves of the widget do not change it.
                m_WorldPosition = GetComponent<RectTransform>().TransformPoint(GetComponent<RectTransform>().rect.center);
                wp_cached = true;
            }
            return m_WorldPosition;
        }
    }

    public Text m_MoneyCount;

	// Use this for initialization
	void Awake ()
    {
	    if (mainWidget)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start ()
    {
        EventManager.Instance.Listen(EventType.MONEY, OnMoneyUpdateEvent);
        UpdateWidget();
    }
	
    public void OnMoneyUpdateEvent(TrackingEvent evt)
    {
        UpdateWidget();
    }

    public void UpdateWidget()
    {
        LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setOnComplete((w) => { m_MoneyCount.text = UserCollection.Instance.CurrentMoney.ToString(); LeanTween.scale(gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.1f); });
    }
}
