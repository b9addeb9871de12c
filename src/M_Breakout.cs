using UnityEngine;

/// <summary>
/// Custom medal that is earned when X breakables have been destroyed by the player.
/// </summary>
public class M_Breakout : Medal {

	// Param
	public int nbBreakToWin;

	// Inner variable
	public int nbBrekedBreakable = 0;
	
	/// <summary>
	/// Counts breaks and earns at the threshold; the counter resets on earning.
	/// </summary>
	public M_Breakout(int nbBreakToWin) : base("Breakout")
	{
		this.Config(nbBreakToWin);
	}

	public M_Breakout(string name, int nbBreakToWin) : base(name)
	{
		this.Config(nbBreakToWin);
	}

	public override void Init()
	{
		// Invoked from the base constructor.
		EventManager.Instance.Listen(EventType.BREAK, OnBreak);
	}

	public void Config(int nbBreakToWin)
	{
		this.nbBreakToWin = nbBreakToWin;
	}


	public override void Reset()
	{
		nbBrekedBreakable = 0;
	}

	public void OnBreak(TrackingEvent evt)
	{
		nbBrekedBreakable++;

		// A threshold of 0 or less earns on the first break.
		if(nbBrekedBreakable >= nbBreakToWin)
		{
			Earn();
		}
	}
}
