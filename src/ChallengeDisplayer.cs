using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI component that shows one of the current challenges of the ChallengesManager:
/// its description, its reward, its progression, and the chest that gives the reward once won.
/// </summary>
public class ChallengeDisplayer : MonoBehaviour {

	/// <summary>
	/// Which current challenge is shown: 0 is Daily 1, 1 is Daily 2, 2 is the Weekly.
	/// </summary>
	public int ChallengeIndex;

	/// <summary>
	/// The chest, opened to obtain the reward.
	/// </summary>
	public GameObject ChestGO;

	public Text DescriptionText;
	public Text RewardText;
	public Slider ProgressSlider;

	/// <summary>
	/// Gets the displayed challenge, null while the challenges are not ready.
	/// </summary>
	public Challenge DisplayedChallenge {
		get {
			if (!ChallengesManager.Instance.ChallengesAreReady) {
				return null;
			}
			switch (ChallengeIndex) {
			case 1:
				return ChallengesManager.Instance.Daily2;
			case 2:
				return ChallengesManager.Instance.Weekly;
			default:
				return ChallengesManager.Instance.Daily1;
			}
		}
	}

	/// <summary>
	/// Displays the description and the reward of the challenge.
	/// </summary>
	public void DisplayInformations() {
		Challenge challenge = DisplayedChallenge;
		if (challenge == null) {
			return;
		}
		DescriptionText.text = challenge.Description;
		RewardText.text = (challenge.reward == null) ? "" : challenge.reward.money.ToString();
	}

	/// <summary>
	/// Displays the progression of the challenge.
	/// </summary>
	public void DisplayProgression() {
		Challenge challenge = DisplayedChallenge;
		if (challenge == null) {
			return;
		}
		ProgressSlider.value = challenge.GetProgression();
	}

	/// <summary>
	/// Opens the chest: gives the reward once the challenge is won, only once.
	/// </summary>
	public void TryObtainReward() {
		Challenge challenge = DisplayedChallenge;
		if (challenge == null) {
			return;
		}
		Reward reward = challenge.ObtainReward();
		if (reward == null) {
			return;
		}
		UserCollection.Instance.AddMoney(reward.money);
		if (reward.unlockable != null) {
			UserCollection.Instance.AddItemToCollection(reward.unlockable);
		}
		UserCollection.Instance.Save();
		ChallengesManager.Instance.SaveAllChallenges();
		ChestGO.SetActive(false);
	}
}
