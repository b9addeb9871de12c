/*
 * Stores the Time.realtimeSinceStartup timestamp of each STEAL_VALUABLE event in a queue and keeps
 * their count in sum. The medal is earned when sum reaches nbValuableToStealToEarn. sum rises by
 * one on each steal and falls as old timestamps leave the front of the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_SpeadStealer : Medal {

	private int nbValuableToStealToEarn;
	private float timeOffset;
	private int sum;
	
	
	private Queue<float> stealingWindow;
	
	public M_SpeadStealer(int scoreToEarn, float timeOffset) : base("Speed Stealer")
	{
		this.Config(scoreToEarn, timeOffset);
		stealingWindow = new Queue<float>();
	}
	
	public M_SpeadStealer(string name, int scoreToEarn, float timeOffset) : base(name)
	{
		this.Config(scoreToEarn, timeOffset);
		stealingWindow = new Queue<float>();
	}
	
	public override void Init()
	{
		EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnSteal);
	}
	
	public void Config(int scoreToEarn, float timeOffset)
	{
		this.nbValuableToStealToEarn = scoreToEarn;
		this.timeOffset = timeOffset;
	}
	
	public override void Reset()
	{
		stealingWindow.Clear();
		sum = 0;
	}
	
	public void AddSteal()
	{
		float now = Time.realtimeSinceStartup;
		stealingWindow.Enqueue(now);
		sum ++;
		
		CheckScore(now);
	}
	
	public void CheckScore(float currentTime)
	{
		// Entries are checked oldest first. The break ends the loop right after the Dequeue, so
		// the enumerator never steps over the changed queue, and at most one expired steal leaves
		// per call. For example, with timeOffset 5 and steals at 0, 1 and 7, the call at time 7
		// drops only the steal at 0.
		foreach(float f in stealingWindow)
		{
			if(currentTime - f > timeOffset)
			{
				sum --;
				stealingWindow.Dequeue();
				break;
			}
		}
	}
	
	public void OnSteal(TrackingEvent evt)
	{
		AddSteal();
		
		if(sum >= nbValuableToStealToEarn)
		{
			Earn();
		}
	}
}
