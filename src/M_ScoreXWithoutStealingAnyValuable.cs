/*
 * Keeps the points scored since the last STEAL_VALUABLE event, which clears them through Reset,
 * and earns the medal when they exceed scoreToEarn. Earn also calls Reset, so the total restarts
 * after each award.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when scoring X points without stealing any valuable.
/// </summary>
public class M_ScoreXWithoutStealingAnyValuable : Medal {
		
		private int scoreToEarn;
		private int scoreTillLastValuable;
		
		public M_ScoreXWithoutStealingAnyValuable(int scoreToEarn) : base("Where is The Loot ?")
		{
			this.Config(scoreToEarn);
		}
		
		public M_ScoreXWithoutStealingAnyValuable(string name, int scoreToEarn) : base(name)
		{
			this.Config(scoreToEarn);
		}
		
		public override void Init()
		{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
		EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnStealValuable);
		}
		
		public void Config(int scoreToEarn)
		{
			this.scoreToEarn = scoreToEarn;
		}
		
		public override void Reset()
		{
			scoreTillLastValuable = 0;
		}
		
			public void OnScore(TrackingEvent evt)
			{
				int score = evt.GetData<int>("point_scored");
				scoreTillLastValuable += score;
				
				// With scoreToEarn 100, scores of 60 and 40 give 100 and do not earn; one more
				// point does.
				if(scoreTillLastValuable > scoreToEarn)
				{
					Earn();
				}
			}

		public void OnStealValuable(TrackingEvent evt)
		{
			Reset();
		}
}
