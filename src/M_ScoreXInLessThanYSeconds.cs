using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Custom medal that is earned when scoring X points in less than Y seconds.
/// </summary>
public class M_ScoreXInLessThanYSeconds : Medal {

	/// <summary>
	/// Sliding window of score events with their real-time stamps; sum holds their total.
	/// </summary>
	private int scoreToEarn;
	private float timeOffset;
	private int sum;

	private Queue<KeyValuePair<float, int>> scoresWindow;
	
	public M_ScoreXInLessThanYSeconds(int scoreToEarn, float timeOffset) : base("Speed Scorrer")
	{
		this.Config(scoreToEarn, timeOffset);
		scoresWindow = new Queue<KeyValuePair<float, int>>();
	}

	public M_ScoreXInLessThanYSeconds(string name, int scoreToEarn, float timeOffset) : base(name)
	{
		this.Config(scoreToEarn, timeOffset);
		scoresWindow = new Queue<KeyValuePair<float, int>>();
	}
	
	public override void Init()
	{
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
	}
	
	public void Config(int scoreToEarn, float timeOffset)
	{
		this.scoreToEarn = scoreToEarn;
		this.timeOffset = timeOffset;
	}

	public override void Reset()
	{
		scoresWindow.Clear();
		sum = 0;
	}

	public void AddScore(int score)
	{
		// Real time is used, so pauses and time scale still advance the window.
		float now = Time.realtimeSinceStartup;
		scoresWindow.Enqueue(new KeyValuePair<float, int>(now, score));
		sum += score;

		CheckScore(now);
	}

	/// <summary>
	/// Drops every expired entry: they are the oldest, so each Dequeue takes the one checked, and
	/// the loop runs over a copy of the queue.
	/// </summary>
	public void CheckScore(float currentTime)
	{
		foreach(KeyValuePair<float, int> kvp in scoresWindow.ToArray())
		{
			if(currentTime - kvp.Key > timeOffset)
			{
				sum -= kvp.Value;
				scoresWindow.Dequeue();
			}
		}
	}

	public void OnScore(TrackingEvent evt)
	{
		int score = evt.GetData<int>("point_scored");

		AddScore(score);

		// With 50 points in 5 seconds, 30 at t=0 and 20 at t=3 earns; earning clears the window.
		if(sum >= scoreToEarn)
		{
			Earn();
		}
	}
}
