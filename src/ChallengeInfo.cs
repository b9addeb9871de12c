/*
 * Holds, for one challenge type, a count of challenges started and the last successful challenge,
 * which starts as null.
 */
using UnityEngine;

public class ChallengeInfo {

	public ChallengeType challengeType;
	public int nbChallengeStarted;

	public ChallengeInfo(ChallengeType challengeType) {
		this.challengeType = challengeType;
		lastSuccessChallenge = null;
		nbChallengeStarted = 0;
	}

	public Challenge lastSuccessChallenge { get; private set; }

	public void UpdateLastSuccessChallenge(Challenge lastChallenge) {
		lastSuccessChallenge = lastChallenge;
	}

}
