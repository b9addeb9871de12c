using System;
using UnityEngine;

/// <summary>
/// Challenge collect X orbs.
/// This challenge is a mobile challenge.
/// </summary>
[Serializable]
public class C_CollectXOrbs : Challenge {

	/// <summary>
	/// The nb orbs to win.
	/// </summary>
	private int nbOrbsToWin;

	/// <summary>
	/// The nb orbs picked up.
	/// </summary>
	private int nbOrbsPickedUp;

	/// <summary>
	/// Localized description of the challenge.
	/// </summary>
	[NonSerialized]
	private static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Collect X orbs",
		"Ramasse X diamants",
		"Recoger X diamantes",
		"Raccogli X diamanti",
		"Sammeln X diamanten"
	);

	/// <summary>
	/// Inits the challenge.
	/// </summary>
	public override void Init() {
		type = ChallengeType.CollectXOrbs;

		// Every PICKUP_ITEM event counts as one orb. The count is not reset here, so a restored
		// challenge resumes from its saved value.
		ChallengesManager.Instance.Listen(this, EventType.PICKUP_ITEM, OnPickupItem);
	}

	/// <summary>
	/// Config the specified nbOrbsToWin.
	/// </summary>
	/// <param name="nbOrbsToWin">Nb orbs to win.</param>
	public Challenge Config(int nbOrbsToWin) {
		this.nbOrbsToWin = nbOrbsToWin;
		return this;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	protected override void Reset() {
		nbOrbsPickedUp = 0;
	}
	
	/// <summary>
	/// Raises the pickup item event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnPickupItem(TrackingEvent evt) {
		nbOrbsPickedUp++;
		// The check uses >= so the win fires once the target is reached or passed. A target of 0
		// wins on the first pickup.
		if (nbOrbsPickedUp >= nbOrbsToWin) {
			Win();
		}
	}

	/// <summary>
	/// Gets the progression.
	/// </summary>
	/// <returns>The progression.</returns>
	public override float GetProgression () {
		// A target of 0 reports full progress and avoids dividing by zero. For example, 5 of 20
		// orbs gives 0.25.
		if(nbOrbsToWin == 0 || nbOrbsPickedUp >= nbOrbsToWin) {
			return 1f;
		} else {
			return (float)nbOrbsPickedUp/(float)nbOrbsToWin;
		}
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public override string Description {
		get {
			String res = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the text is replaced by the target, so a translation containing
			// another capital X would have it replaced as well.
			return res.Replace("X", nbOrbsToWin.ToString());
		}
	}
}
