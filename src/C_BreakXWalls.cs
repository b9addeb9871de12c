using System;
using UnityEngine;

/// <summary>
/// Challenge break walls.
/// This challenge is a mobile challenge.
/// </summary>
[Serializable]
public class C_BreakXWalls : Challenge {

	/// <summary>
	/// The nb break to win.
	/// </summary>
	private int nbBreakToWin;

	/// <summary>
	/// The nb brake.
	/// </summary>
	private int nbBrake;

	/// <summary>
	/// Localized description of the challenge.
	/// </summary>
	[NonSerialized]
	private static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription(
		"Break X walls",
		"Casse X murs",
		"Romper X paredes",
		"Rompere X muri",
		"Brechen X mal"
	);

	/// <summary>
	/// Inits the challenge.
	/// </summary>
	public override void Init() {
		type = ChallengeType.BreakXWalls;
		
		// Init does not reset nbBrake, so a restored challenge resumes from its saved count.
		ChallengesManager.Instance.Listen(this, EventType.BREAK, OnBreak);
	}

	/// <summary>
	/// Config the specified nbBreakToWin.
	/// </summary>
	/// <param name="nbBreakToWin">Nb break to win.</param>
	public Challenge Config(int nbBreakToWin) {
		this.nbBreakToWin = nbBreakToWin;
		return this;
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	protected override void Reset() {
		nbBrake = 0;
	}

	/// <summary>
	/// Raises the break event.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnBreak(TrackingEvent evt) {
		nbBrake++;
		// The check uses >= so the win fires once the target is reached or passed. A target of 0
		// wins on the first break.
		if (nbBrake >= nbBreakToWin) {
			Win();
		}
	}

	/// <summary>
	/// Gets the progression.
	/// </summary>
	/// <returns>The progression.</returns>
	public override float GetProgression () {
		// A target of 0 reports full progress and avoids dividing by zero. For example, 2 of 5
		// walls gives 0.4.
		if(nbBreakToWin == 0 || nbBrake >= nbBreakToWin) {
			return 1f;
		} else {
			return (float)nbBrake/(float)nbBreakToWin;
		}
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public override string Description {
		get {
			String res = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
			// Every capital X in the text is replaced by the target. For example, "Break X walls"
			// with 5 reads "Break 5 walls".
			return res.Replace("X", nbBreakToWin.ToString());
		}
	}
}
