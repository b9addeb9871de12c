using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Utility base class over simple widgets
/// </summary>
public class Widget : MonoBehaviour
{

	#region Components

	protected GameObject m_SelfGameObject;
	protected Text m_Text; // Attach a Text component if you want to modify it

	#endregion

	#region Settings
	public bool UpdateFrequently = false;		// Check to have the widget update at user-defined rate
	public float UpdateFrequency = 0.5f;		// Delay bewteen updates (if UpdateFrequently is true)
	public string Suffix = ""; 					// A string suffix you could use to make text a little fancier
	public string ForcedFormat = ""; 			// An optional format accepted by ToString()
	#endregion

	#region Init
	private void Awake()
	{
		m_SelfGameObject = gameObject;
		// m_Text stays null if no Text is attached, and UpdateValues would then throw.
		m_Text = GetComponent<Text>();
	}

	private void Start()
	{
		// The repeating mode first fires after 0.05 s, then every UpdateFrequency seconds;
		// otherwise the value is set once at Start.
		if (UpdateFrequently)
			InvokeRepeating("UpdateValues", 0.05F, UpdateFrequency);
		else
			UpdateValues();
	}

	private void OnEnable()
	{

	}

	#endregion



	public virtual void UpdateValues() 
	{
		// An empty ForcedFormat gives the default float formatting; Suffix is appended as is.
		m_Text.text = GetWidgetValue().ToString(ForcedFormat) + Suffix;
	}


	// Virtual methods 
	public virtual float GetWidgetValue() 
	{
		Debug.LogError("[Widget] You forgot to override this.");
		return -1;
	}
}
