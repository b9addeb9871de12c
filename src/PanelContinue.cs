using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Continue offer after the first death of an endless run: it counts down; taken, the rewarded ad
/// leads to GameManager.Continue; run out or refused, the run is over.
/// </summary>
public class PanelContinue : Panel
{
	public static PanelContinue Instance;
	public Text CountDownText;
	public int CountDownDuration = 5;

	private int remainingSeconds;

	void Awake()
	{
		Instance = this;
	}

	public void StartCountDown()
	{
		remainingSeconds = CountDownDuration;
		CountDownText.text = remainingSeconds.ToString();
		CancelInvoke("CountDown");
		InvokeRepeating("CountDown", 1f, 1f);
	}

	void CountDown()
	{
		remainingSeconds--;
		CountDownText.text = remainingSeconds.ToString();
		if (remainingSeconds <= 0)
			RefuseContinue();
	}

	/// <summary>
	/// With no ad ready the offer cannot be taken and the countdown goes on.
	/// </summary>
	public void AcceptContinue()
	{
		if (!SEC_AdManager.Instance.AdAvailableContinue)
			return;
		CancelInvoke("CountDown");
		SEC_AdManager.Instance.ShowAdForContinue();
	}

	/// <summary>
	/// Refuses once: the game over's screen then takes the continue screen's place.
	/// </summary>
	public void RefuseContinue()
	{
		if (UIGameplayController.Instance.CurrentlyDisplayedScreen != (int)PanelName.Continue)
			return;
		CancelInvoke("CountDown");
		GameManager.Instance.GameOver(true);
	}
}
