/*
 * Tracks the points scored since the last USE_POWER_UP event, which clears the total. The medal is
 * earned when the total exceeds scoreToEarn, and the one-argument constructor puts that target in
 * the name.
 */
using UnityEngine;

public class M_ScoreXWithoutPowerUps : Medal {
		
		private int scoreToEarn;
		private int scoreTillLastPowerUpUse;
		
		public M_ScoreXWithoutPowerUps(int scoreToEarn) : base("Score " + scoreToEarn + " without power ups")
		{
			this.Config(scoreToEarn);
		}
		
		public M_ScoreXWithoutPowerUps(string name, int scoreToEarn) : base(name)
		{
			this.Config(scoreToEarn);
		}
		
		public override void Init()
		{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
		EventManager.Instance.Listen(EventType.USE_POWER_UP, OnPowerUpUse);
		}
		
		public void Config(int scoreToEarn)
		{
			this.scoreToEarn = scoreToEarn;
		}
		
		public override void Reset()
		{
			scoreTillLastPowerUpUse = 0;
		}
		
	public void OnScore(TrackingEvent evt)
	{
		int score = evt.GetData<int>("point_scored");
		scoreTillLastPowerUpUse += score;
		
		// Strict comparison: a target of 100 earns at 101 points or more, not at exactly 100.
		if(scoreTillLastPowerUpUse > scoreToEarn)
		{
			Earn();
		}
	}
	
	public void OnPowerUpUse(TrackingEvent evt)
	{
		Reset();
	}
	}
