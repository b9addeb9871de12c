using System;
using System.Collections.Generic;

/// <summary>
/// This class will help us save the list of Challenges (Daily, Maps, Weekly)
/// and serialize these.
/// </summary>
[Serializable]
public class ChallengeState {
	
	/// <summary>
	/// The list of the challenges.
	/// </summary>
	public List<Challenge> challenges;
	/// <summary>
	/// The three slots are stored apart from the list. BinaryFormatter needs every Challenge kept
	/// here to be serializable.
	/// </summary>
	public Challenge Daily1;
	public Challenge Daily2;
	public Challenge Weekly;

	/// <summary>
	/// Constructor of ChallengeState
	/// </summary>
	public ChallengeState() {
		// The list starts empty rather than null, so AddChallenge and restore loops work on a
		// fresh state.
		challenges = new List<Challenge>();
	}
	
	/// <summary>
	/// Adds a new challenge to save in the list.
	/// </summary>
	/// <param name="challenge">The challenge to save</param>
	public void AddChallenge(Challenge challenge) {
		challenges.Add(challenge);
	}
}
