/*
 * Base on/off button: Start reads the saved value from GetStartingValue, and each OnClick flips
 * IsOn, passes it to Action and recolors the icon. Subclasses override both virtual methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    protected Image m_Icon;
    protected Text m_Text;
    public string TextON;
    public string TextOFF;
    public bool IsOn = true;

    private Color OnColor;

    // Use this for initialization
    void Awake()
    {
        // GetComponentInChildren also checks this object; the icon's starting color is kept as the
        // on color, and off shows grey.
        m_Icon = GetComponentInChildren<Image>();

        OnColor = m_Icon.color;
    }

    void Start(){
        IsOn = GetStartingValue();
        DisplayState(GetStartingValue());
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void DisplayState(bool isOn){
        if(isOn){
            m_Icon.color = OnColor;
        }else{
            m_Icon.color = Color.grey;
        }
    }

    public void OnClick(){
        IsOn = !IsOn;
        Action(IsOn);
        DisplayState(IsOn);
    }

    protected virtual bool GetStartingValue()
    {
        Debug.LogWarning("[ToggleButton] Make sure to override the Action function");
        return IsOn;
    }

    protected virtual void Action(bool isOn)
    {
        Debug.LogWarning("[ToggleButton] Make sure to override the Action function");
    }
}
