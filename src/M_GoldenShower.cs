/*
 * Counts WATERFALL_WALK events and earns the medal when the count reaches nbWaterfallToWin. Earn
 * in Medal then calls Reset, so the count starts again from zero.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when walking through X waterfalls.
/// </summary>
public class M_GoldenShower : Medal {

	// Param
	public int nbWaterfallToWin; 

	// Inner variable
	public int nbWalkedWaterfall;
	
	public M_GoldenShower(int nbWaterfallToWin) : base("Golden Shower")
	{
		this.Config(nbWaterfallToWin);
	}

	public M_GoldenShower(string name, int nbWaterfallToWin) : base(name)
	{
		this.Config(nbWaterfallToWin);
	}

	public override void Init()
	{
		EventManager.Instance.Listen(EventType.WATERFALL_WALK, OnWaterfallWalked);
	}

	public void Config(int nbWaterfallToWin)
	{
		this.nbWaterfallToWin = nbWaterfallToWin;
	}
	
	
	public override void Reset()
	{
		nbWalkedWaterfall = 0;
	}
	
	public void OnWaterfallWalked(TrackingEvent evt)
	{
		nbWalkedWaterfall++;
		
		// Uses >=, so a target of 3 earns on the third walk, and a target of 0 earns on the first.
		if(nbWalkedWaterfall >= nbWaterfallToWin)
		{
			Earn();
		}
	}
}
