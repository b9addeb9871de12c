/*
 * Sums point_scored from SCORE events into a total that each KILL_ENEMY event sets back to zero.
 * The medal is earned when the total passes scoreToEarn, and Earn's Reset then starts the total
 * over.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when scoring X points without killing any enemy.
/// </summary>
public class M_ScoreXWithoutKilling : Medal {

	private int scoreToEarn;
	private int scoreTillLastKill;
	
	public M_ScoreXWithoutKilling(int scoreToEarn) : base("Ghost ninja")
	{
		this.Config(scoreToEarn);
	}

	public M_ScoreXWithoutKilling(string name, int scoreToEarn) : base(name)
	{
		this.Config(scoreToEarn);
	}
	
	public override void Init()
	{
		EventManager.Instance.Listen(EventType.KILL_ENEMY, OnEnemyKilled);
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
	}
	
	public void Config(int scoreToEarn)
	{
		this.scoreToEarn = scoreToEarn;
	}

	public override void Reset()
	{
		scoreTillLastKill = 0;
	}

	public void OnEnemyKilled(TrackingEvent evt)
	{
		Reset();
	}

	public void OnScore(TrackingEvent evt)
	{
		int score = evt.GetData<int>("point_scored");
		scoreTillLastKill += score;
		
		// Needs more than scoreToEarn: with 50, scores of 30 then 20 leave exactly 50 and earn
		// nothing until the next score.
		if(scoreTillLastKill > scoreToEarn)
		{
			Earn();
		}
	}
}
