using System;
using UnityEngine;

/// <summary>
/// Challenge dive water X times.
/// This challenge is a mobile challenge.
/// </summary>
[Serializable]
public class C_DiveWaterXTimes : Challenge {

	/// <summary>
	/// The nb divesto win.
	/// </summary>
	private int nbDivesToWin;

	/// <summary>
	/// The nb time dive.
	/// </summary>
	private int nbTimeDive;

	/// <summary>
	/// Localized description of the challenge.
	/// </summary>
	[NonSerialized]
	private static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Dive X times",
		"Plonge X fois",
		"Bucear X veces",
		"Immergersi X volte",
		"Tauchen X mal"
	);

	/// <summary>
	/// Inits the challenge.
	/// </summary>
	public override void Init() {
		type = ChallengeType.DiveIntoWaterXTimes;

		// Every UNDERWATER event counts as one dive. Init leaves nbTimeDive untouched, so a
		// restored challenge resumes from its saved count.
		ChallengesManager.Instance.Listen(this, EventType.UNDERWATER, OnUnderwater);
	}

	/// <summary>
	/// Config the specified nbDivesToWin.
	/// </summary>
	/// <param name="nbDivesToWin">Nb divesto win.</param>
	public Challenge Config(int nbDivesToWin) {
		this.nbDivesToWin = nbDivesToWin;
		return this;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	protected override void Reset() {
		nbTimeDive = 0;
	}
	
	/// <summary>
	/// Raises the underwater event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnUnderwater(TrackingEvent evt) {
		nbTimeDive++;
		// The check uses >= so the win fires once the target is reached or passed. A target of 0
		// wins on the first dive.
		if (nbTimeDive >= nbDivesToWin) {
			Win();
		}
	}

	/// <summary>
	/// Gets the progression.
	/// </summary>
	/// <returns>The progression.</returns>
	public override float GetProgression () {
		// A target of 0 reports full progress and avoids dividing by zero. For example, 4 of 10
		// dives gives 0.4.
		if(nbDivesToWin == 0 || nbTimeDive >= nbDivesToWin) {
			return 1f;
		} else {
			return (float)nbTimeDive/(float)nbDivesToWin;
		}
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public override string Description {
		get {
			String res = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the text is replaced by the target. For example, "Dive X times"
			// with 10 reads "Dive 10 times".
			return res.Replace("X", nbDivesToWin.ToString());
		}
	}
}
