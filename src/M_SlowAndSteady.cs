/*
 * Earns the medal when the points scored since the last DASH event pass scoreToEarn. A DASH clears
 * the total through Reset, and so does each award, since Earn calls Reset.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when scoring X points without dashing.
/// </summary>
public class M_SlowAndSteady : Medal {
		
		private int scoreToEarn;
		private int scoreTillLastDash;
		
		public M_SlowAndSteady(int scoreToEarn) : base("Slow'n'Steady")
		{
			this.Config(scoreToEarn);
		}
		
		public M_SlowAndSteady(string name, int scoreToEarn) : base(name)
		{
			this.Config(scoreToEarn);
		}
		
		public override void Init()
		{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
		EventManager.Instance.Listen(EventType.DASH, OnDash);
		}
		
		public void Config(int scoreToEarn)
		{
			this.scoreToEarn = scoreToEarn;
		}
		
		public override void Reset()
		{
			scoreTillLastDash = 0;
		}
		
			public void OnScore(TrackingEvent evt)
			{
				int score = evt.GetData<int>("point_scored");
				scoreTillLastDash += score;
				
				// Uses > rather than >=: with a target of 40, a total of 40 does not earn and 41
				// does.
				if(scoreTillLastDash > scoreToEarn)
				{
					Earn();
				}
			}

		public void OnDash(TrackingEvent evt)
		{
			Reset();
		}
}
