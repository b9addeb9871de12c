using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the amount of orbs just won for a few seconds; hidden (scale zero) the rest of the time.
/// </summary>
public class OrbRewardWidget : MonoBehaviour
{
	public static OrbRewardWidget Instance;

	public Text m_AmountText;
	public float DisplayDuration = 3f;

	void Awake()
	{
		Instance = this;
		transform.localScale = Vector3.zero;
	}

	public void DisplayOrbReward(int amount)
	{
		// A new reward restarts the display time of the one shown.
		CancelInvoke("HideOrbReward");
		m_AmountText.text = "+ " + amount.ToString();
		transform.localScale = Vector3.one;
		Invoke("HideOrbReward", DisplayDuration);
	}

	void HideOrbReward()
	{
		transform.localScale = Vector3.zero;
	}
}
