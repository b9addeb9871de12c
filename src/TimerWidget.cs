/*
 * Writes the current session's total time, formatted by Toolbox, into this object's Text every
 * frame. Outside mission mode it hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class TimerWidget : MonoBehaviour
{

    private Text m_Text;

    void Awake()
    {
        // A Text component must be on the same object.
        m_Text = GetComponent<Text>();
    }

    void Start()
    {
        if (!MapManager.Instance.MISSION_MODE)
        {
            gameObject.SetActive(false);
        }
    }

    public float GetWidgetValue()
    {
        return GameManager.Instance.CurrentSession.TotalTime;
    }

    public void UpdateValues()
    {
        m_Text.text = Toolbox.GetStringFromTime(GetWidgetValue());
    }

    void Update()
    {
        UpdateValues();
    }

}
