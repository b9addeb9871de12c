using UnityEngine;

/// <summary>
/// Custom medal that is earned when killing X enemies during one game session.
/// </summary>
public class M_KillXEnemies : Medal {

	// Param
	public int nbKilledEnemiesToWin;

	// Inner variable
	public int nbKilledEnemies = 0;
	
	/// <summary>
	/// The threshold is appended to the name, so different thresholds give distinct medal names.
	/// </summary>
	public M_KillXEnemies(int nbKilledEnemiesToWin) : base("Killing Machine " + nbKilledEnemiesToWin)
	{
		this.Config(nbKilledEnemiesToWin);
	}

	public M_KillXEnemies(string name, int nbKilledEnemiesToWin) : base(name)
	{
		this.Config(nbKilledEnemiesToWin);
	}

	public override void Init()
	{
		// Listening starts in the base constructor, once per instance.
		EventManager.Instance.Listen(EventType.KILL_ENEMY, OnEnemyKilled);
	}

	public void Config(int nbKilledEnemiesToWin)
	{
		this.nbKilledEnemiesToWin = nbKilledEnemiesToWin;
	}
	
	
	public override void Reset()
	{
		nbKilledEnemies = 0;
	}
	
	public void OnEnemyKilled(TrackingEvent evt)
	{
		nbKilledEnemies++;
		
		// Earning resets the counter, so 10 kills earns once and 20 earns twice.
		if(nbKilledEnemies >= nbKilledEnemiesToWin)
		{
			Earn();
		}
	}
}
