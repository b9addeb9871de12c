using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pause screen: shows the daily and weekly challenges, each displayer set in the scene to its
/// challenge.
/// </summary>
public class PanelPauseMenu : Panel
{
	public static PanelPauseMenu Instance;
	public List<ChallengeDisplayer> ChallengeDisplayers = new List<ChallengeDisplayer>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Redraws the description and reward of each challenge (in the current language), then its
	/// progress.
	/// </summary>
	public void UpdateChallengeDisplayers()
	{
		foreach (ChallengeDisplayer displayer in ChallengeDisplayers)
		{
			displayer.DisplayInformations();
			displayer.DisplayProgression();
		}
	}
}
