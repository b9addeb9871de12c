using System;
using UnityEngine;

/// <summary>
/// Challenge Blink X times.
/// This challenge is a mobile challenge.
/// </summary>
[Serializable]
public class C_BlinkXTimes : Challenge {

	/// <summary>
	/// The nb dash to win.
	/// </summary>
	private int nbDashToWin;

	/// <summary>
	/// The nb dashed.
	/// </summary>
	private int nbDashed;

	/// <summary>
	/// Localized description of the challenge.
	/// </summary>
	[NonSerialized]
	private static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Dash X times",
		"Dash X fois",
		"Dash X veces",
		"Dash X volte",
		"Dash X mal"
	);

	/// <summary>
	/// Inits the challenge.
	/// </summary>
	public override void Init() {
		type = ChallengeType.BlinkXTimes;
		
		// Init only registers the listener and never resets nbDashed, so a challenge restored from
		// the save file keeps its stored count.
		ChallengesManager.Instance.Listen(this, EventType.DASH, OnDash);
	}

	/// <summary>
	/// Config the specified nbDashToWin.
	/// </summary>
	/// <param name="nbDashToWin">Nb dash to win.</param>
	public Challenge Config(int nbDashToWin) {
		this.nbDashToWin = nbDashToWin;
		return this;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	protected override void Reset() {
		nbDashed = 0;
	}

	/// <summary>
	/// Raises the dash event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnDash(TrackingEvent evt) {
		nbDashed++;
		// The check uses >= so the target is still reached when the count passes it. A target of 0
		// wins on the first dash.
		if (nbDashed >= nbDashToWin) {
			Win();
		}
	}

	/// <summary>
	/// Limited functionnality.
	/// Need an estimated value of difficulties to use the same challenge 
	/// with adapted parameters needed.
	/// </summary>
	/// <returns>The level up challenge.</returns>
	public override Challenge GetLevelUpChallenge() {
		// Each level-up adds one dash to the target and 5 money to the reward. For example, 10
		// dashes for 50 becomes 11 dashes for 55.
		return new C_BlinkXTimes().Config(nbDashToWin + 1).AddReward(new Reward(reward.money + 5));
	}

	/// <summary>
	/// Gets the progression.
	/// </summary>
	/// <returns>The progression.</returns>
	public override float GetProgression () {
		// A target of 0 counts as complete, which also keeps the division below from dividing by
		// zero. For example, 3 of 10 gives 0.3.
		if(nbDashToWin == 0 || nbDashed >= nbDashToWin) {
			return 1f;
		} else {
			return (float)nbDashed/(float)nbDashToWin;
		}
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public override string Description {
		get {
			// Every capital X in the localized string is replaced by the target, so each
			// translation must keep exactly that letter as its placeholder.
			String res = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			return res.Replace("X", nbDashToWin.ToString());
		}
	}
}
