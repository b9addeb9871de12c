/*
 * Counts STEAL_VALUABLE events and earns the medal when the count reaches nbValuablesToStealToWin.
 * The one-argument constructor puts the target in the medal name, and Earn's Reset sets the count
 * back to zero.
 */
using UnityEngine;

/// <summary>
/// Custom medal that is earned when stealing X valuables.
/// </summary>
public class M_StealXValuables : Medal {

	// Param
	public int nbValuablesToStealToWin;
	
	// Inner variable
	public int nbStolenValuables = 0;
	
	public M_StealXValuables(int nbValuablesToStealToWin) : base("master Thief " + nbValuablesToStealToWin)
	{
		this.Config(nbValuablesToStealToWin);
	}

	public M_StealXValuables(string name, int nbValuablesToStealToWin) : base(name)
	{
		this.Config(nbValuablesToStealToWin);
	}

	public override void Init()
	{
		EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnStealValuable);
	}

	public void Config(int nbValuablesToStealToWin)
	{
		this.nbValuablesToStealToWin = nbValuablesToStealToWin;
	}


	public override void Reset()
	{
		nbStolenValuables = 0;
	}

	public void OnStealValuable(TrackingEvent evt)
	{
		nbStolenValuables++;

		// Because of >=, a target of 10 earns on the tenth steal.
		if(nbStolenValuables >= nbValuablesToStealToWin)
		{
			Earn();
		}
	}
}
