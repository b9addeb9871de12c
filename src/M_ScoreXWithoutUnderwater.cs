/*
 * Earns the medal when the SCORE points totalled since the last UNDERWATER event pass scoreToEarn.
 * Each UNDERWATER event and each award set the total back to zero.
 */
using UnityEngine;

public class M_ScoreXWithoutUnderwater : Medal {
		
		private int scoreToEarn;
		private int scoreTillLastUnderwater;
		
		public M_ScoreXWithoutUnderwater(int scoreToEarn) : base("Wild Cat")
		{
			this.Config(scoreToEarn);
		}
		
		public M_ScoreXWithoutUnderwater(string name, int scoreToEarn) : base(name)
		{
			this.Config(scoreToEarn);
		}
		
		public override void Init()
		{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
		EventManager.Instance.Listen(EventType.UNDERWATER, OnUnderWater);
		}
		
		public void Config(int scoreToEarn)
		{
			this.scoreToEarn = scoreToEarn;
		}
		
		public override void Reset()
		{
			scoreTillLastUnderwater = 0;
		}
		
		public void OnScore(TrackingEvent evt)
		{
			int score = evt.GetData<int>("point_scored");
			scoreTillLastUnderwater += score;
			
			// Strictly greater, so a target of 100 needs at least 101 points with no UNDERWATER
			// event in between.
			if(scoreTillLastUnderwater > scoreToEarn)
			{
				Earn();
			}
		}
	
		public void OnUnderWater(TrackingEvent evt)
		{
			Reset();
		}
}
