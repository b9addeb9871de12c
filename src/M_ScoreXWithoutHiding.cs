/*
 * Adds the point_scored value of each SCORE event to a total that any HIDE event clears. The medal
 * is earned once the total exceeds scoreToEarn, and Earn clears the total too, through Reset.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when scoring X points without hiding.
/// </summary>
public class M_ScoreXWithoutHiding : Medal {

	private int scoreToEarn;
	private int scoreTillLastHiding;
	
	public M_ScoreXWithoutHiding(int scoreToEarn) : base("Score " + scoreToEarn + " without hiding")
	{
		this.Config(scoreToEarn);
	}

	public M_ScoreXWithoutHiding(string name, int scoreToEarn) : base(name)
	{
		this.Config(scoreToEarn);
	}
	
	public override void Init()
	{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
		EventManager.Instance.Listen(EventType.HIDE, OnHide);
	}
	
	public void Config(int scoreToEarn)
	{
		this.scoreToEarn = scoreToEarn;
	}

	public override void Reset()
	{
		scoreTillLastHiding = 0;
	}

	public void OnScore(TrackingEvent evt)
	{
		int score = evt.GetData<int>("point_scored");
		scoreTillLastHiding += score;
		
		// Strictly greater: with scoreToEarn 50, a total of exactly 50 does not earn, but 51 does.
		if(scoreTillLastHiding > scoreToEarn)
		{
			Earn();
		}
	}

	public void OnHide(TrackingEvent evt)
	{
		Reset();
	}
}
