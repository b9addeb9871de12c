/*
 * Keeps the timestamps of recent KILL_ENEMY events in killingWindow, with their count in sum, and
 * earns the medal once sum reaches nbEnemiesToKillToEarn. Each kill adds a timestamp, and
 * CheckScore ages out old ones before OnKill compares.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_SpeedKiller : Medal {

	private int nbEnemiesToKillToEarn;
	private float timeOffset;
	private int sum;
	
	
	private Queue<float> killingWindow;
	
	public M_SpeedKiller(int scoreToEarn, float timeOffset) : base("Speed Killer")
	{
		this.Config(scoreToEarn, timeOffset);
		killingWindow = new Queue<float>();
	}
	
	public M_SpeedKiller(string name, int scoreToEarn, float timeOffset) : base(name)
	{
		this.Config(scoreToEarn, timeOffset);
		killingWindow = new Queue<float>();
	}
	
	public override void Init()
	{
		EventManager.Instance.Listen(EventType.KILL_ENEMY, OnKill);
	}
	
	public void Config(int scoreToEarn, float timeOffset)
	{
		this.nbEnemiesToKillToEarn = scoreToEarn;
		this.timeOffset = timeOffset;
	}

	public override void Reset()
	{
		killingWindow.Clear();
		sum = 0;
	}

	public void AddKill()
	{
		float now = Time.realtimeSinceStartup;
		killingWindow.Enqueue(now);
		sum ++;
		
		CheckScore(now);
	}

	public void CheckScore(float currentTime)
	{
		// On the first entry older than timeOffset real seconds, sum and the queue each lose one.
		// The break then leaves the loop, because a foreach cannot go on after its queue has
		// changed.
		foreach(float f in killingWindow)
		{
			if(currentTime - f > timeOffset)
			{
				sum --;
				killingWindow.Dequeue();
				break;
			}
		}
	}

	public void OnKill(TrackingEvent evt)
	{
		AddKill();
	
		if(sum >= nbEnemiesToKillToEarn)
		{
			Earn();
		}
	}
}
