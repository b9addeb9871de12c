using System;
using UnityEngine;

/// <summary>
/// The base of every challenge. A challenge listens to the events through the
/// ChallengesManager, is won once and then waits for its reward to be obtained.
/// It is saved with the BinaryFormatter (chlngs.sec), so it holds no delegate and no scene object.
/// </summary>
[Serializable]
public abstract class Challenge {

	/// <summary>
	/// The type of the challenge, set by Init.
	/// </summary>
	public ChallengeType type = ChallengeType.UNDEFINED;

	/// <summary>
	/// The reward given when the challenge is won.
	/// </summary>
	public Reward reward;

	/// <summary>
	/// The date the challenge expires.
	/// </summary>
	private DateTime m_ExpirationDate;

	/// <summary>
	/// Whether the challenge is won.
	/// </summary>
	private bool m_IsWon;

	/// <summary>
	/// Whether the reward has been obtained by the player.
	/// </summary>
	private bool m_RewardObtained;

	/// <summary>
	/// A new challenge is live at once: typed and listening.
	/// A restored challenge is not built by this constructor and gets Init from the ChallengesManager.
	/// </summary>
	public Challenge() {
		Init();
	}

	/// <summary>
	/// Gets the expiration date.
	/// </summary>
	public DateTime ExpirationDate {
		get { return m_ExpirationDate; }
	}

	/// <summary>
	/// Gets whether the challenge is won.
	/// </summary>
	public bool IsWon {
		get { return m_IsWon; }
	}

	/// <summary>
	/// Adds the reward.
	/// </summary>
	/// <returns>The challenge.</returns>
	/// <param name="reward">Reward.</param>
	public Challenge AddReward(Reward reward) {
		this.reward = reward;
		return this;
	}

	/// <summary>
	/// Sets the dates of the challenge, which starts from zero.
	/// </summary>
	/// <param name="start">Start date.</param>
	/// <param name="length">Length of the challenge.</param>
	public void SetDates(DateTime start, TimeSpan length) {
		m_ExpirationDate = start + length;
		Reset();
	}

	/// <summary>
	/// Wins the challenge, once: later calls change nothing.
	/// </summary>
	public void Win() {
		if (m_IsWon) {
			return;
		}
		m_IsWon = true;
		Debug.Log("[Challenge] Won: " + Description);
		ChallengesManager.Instance.EndChallenge(this);
	}

	/// <summary>
	/// Obtains the reward, once the challenge is won and only once.
	/// </summary>
	/// <returns>The reward, or null if there is none to obtain.</returns>
	public Reward ObtainReward() {
		if (!m_IsWon || m_RewardObtained) {
			return null;
		}
		m_RewardObtained = true;
		return reward;
	}

	/// <summary>
	/// Inits the challenge: sets its type and listens to its events.
	/// </summary>
	public abstract void Init();

	/// <summary>
	/// Reset the progression of this instance.
	/// </summary>
	protected virtual void Reset() {
	}

	/// <summary>
	/// Gets the progression, from 0 to 1.
	/// </summary>
	/// <returns>The progression.</returns>
	public virtual float GetProgression() {
		return m_IsWon ? 1f : 0f;
	}

	/// <summary>
	/// Gets the description.
	/// </summary>
	/// <value>The description.</value>
	public virtual string Description {
		get { return type.ToString(); }
	}

	/// <summary>
	/// Gets the level up challenge: none unless the challenge knows how to level up.
	/// </summary>
	/// <returns>The level up challenge.</returns>
	public virtual Challenge GetLevelUpChallenge() {
		return null;
	}
}
