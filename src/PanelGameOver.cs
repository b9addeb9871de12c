using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-over screen: its widgets come in one after another (a widget holding a
/// MobileChallengeDisplayer slides its challenge in), then its buttons.
/// </summary>
public class PanelGameOver : Panel
{
	public static PanelGameOver Instance;
	public List<GameObject> Widgets = new List<GameObject>();
	public List<GameObject> Buttons = new List<GameObject>();
	public float TimeBeforeNextWidget = 0.5f;
	/// <summary>
	/// Added when a challenge chest is opened, so its reward shows before the next widget comes.
	/// </summary>
	public float RewardTime = 2.5f;

	private int nextWidget = 0;
	// -1 while nothing is waiting to come in.
	private float nextWidgetTime = -1f;
	private bool buttonsWanted = false;

	void Awake()
	{
		Instance = this;
		foreach (GameObject widget in Widgets)
			widget.SetActive(false);
		foreach (GameObject button in Buttons)
			button.SetActive(false);
	}

	void Update()
	{
		if (nextWidgetTime >= 0f && Time.time >= nextWidgetTime)
			DisplayNextWidget();
	}

	public void DisplayNextWidget()
	{
		nextWidgetTime = -1f;
		if (nextWidget >= Widgets.Count)
		{
			// Every widget is in: the buttons come last.
			if (buttonsWanted)
				foreach (GameObject button in Buttons)
					PopIn(button);
			return;
		}

		GameObject widget = Widgets[nextWidget++];
		MobileChallengeDisplayer challenge = widget.GetComponent<MobileChallengeDisplayer>();
		if (challenge != null)
		{
			widget.SetActive(true);
			challenge.HideWidgetInstantly();
			challenge.DisplayWidget();
		}
		else
		{
			PopIn(widget);
		}
		nextWidgetTime = Time.time + TimeBeforeNextWidget;
	}

	/// <summary>
	/// The buttons show once every widget is in.
	/// </summary>
	public void DisplayButtons()
	{
		buttonsWanted = true;
		if (nextWidgetTime < 0f)
			DisplayNextWidget();
	}

	public void AddTimeBeforeNextWidget()
	{
		if (nextWidgetTime >= 0f)
			nextWidgetTime += RewardTime;
	}

	/// <summary>
	/// Plays the same level again (the same mission, since MissionToLaunch is kept) behind the
	/// loading screen.
	/// </summary>
	public void Retry()
	{
		UIGameplayController.Instance.ShowScreen((int)PanelName.Loading, () => Application.LoadLevel(Application.loadedLevelName));
	}

	void PopIn(GameObject go)
	{
		go.SetActive(true);
		go.transform.localScale = Vector3.zero;
		LeanTween.scale(go, Vector3.one, 0.25f);
	}
}
