/*
 * Displays the current score and refreshes it with a short pulse animation whenever a SCORE event
 * arrives. It also exposes the widget's world-space centre through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreWidget : MonoBehaviour
{
    public static ScoreWidget Instance;

    private Vector3 m_WorldPosition;
    bool wp_cached = false;

    public Vector3 WorldPosition
    {
        get
        {
            // Computed on first access and cached, so later movement of the widget is not
            // reflected.
            if (wp_cached == false)
            {
                m_WorldPosition = GetComponent<RectTransform>().TransformPoint(GetComponent<RectTransform>().rect.center);

                wp_cached = true;
            }

            return m_WorldPosition;
        }
    }

    public Text m_ScoreCount;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The listener added here is removed in OnDestroy; in mission mode the widget hides only
        // after subscribing.
        EventManager.Instance.Listen(EventType.SCORE, OnScoreUpdateEvent);

        UpdateWidget();

        if (MapManager.Instance.MISSION_MODE)
            gameObject.SetActive(false);

    }


    void OnDestroy()
    {
        EventManager.Instance.Forget(EventType.SCORE, OnScoreUpdateEvent);
    }

    public void OnScoreUpdateEvent(TrackingEvent evt)
    {
        UpdateWidget();
    }

    public void UpdateWidget()
    {
        // Scales to 1.2 over 0.1 s, swaps the text at the peak, then scales back to 1 over 0.1 s.
        LeanTween.scale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.1f).setOnComplete((object w) =>
        {
            m_ScoreCount.text = GameManager.Instance.CurrentScore.ToString();
            LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.1f);
        });
    }
}
