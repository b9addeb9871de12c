using UnityEngine;

/// <summary>
/// Custom medal that is earned when picking up X power ups during one game session.
/// </summary>
public class M_PickupXpPowerUps : Medal {
	
	// Param
	public int nbPowerUpsPickedUpToWin;
	
	// Inner variable
	public int nbPowerUpsPickedUp = 0;
	
	/// <summary>
	/// Counts item pickups from PICKUP_ITEM.
	/// </summary>
	public M_PickupXpPowerUps(int nbPowerUpsPickedUpToWin) : base("Pickup " + nbPowerUpsPickedUpToWin + " power ups")
	{
		this.Config(nbPowerUpsPickedUpToWin);
	}
	
	public M_PickupXpPowerUps(string name, int nbPowerUpsPickedUpToWin) : base(name)
	{
		this.Config(nbPowerUpsPickedUpToWin);
	}
	
	public override void Init()
	{
		// Registered from the base constructor.
		EventManager.Instance.Listen(EventType.PICKUP_ITEM, OnPickupItem);
	}
	
	public void Config(int nbPowerUpsPickedUpToWin)
	{
		this.nbPowerUpsPickedUpToWin = nbPowerUpsPickedUpToWin;
	}
	
	
	public override void Reset()
	{
		nbPowerUpsPickedUp = 0;
	}
	
	public void OnPickupItem(TrackingEvent evt)
	{
		nbPowerUpsPickedUp++;
		
		// Reaching the count earns and resets to zero.
		if(nbPowerUpsPickedUp >= nbPowerUpsPickedUpToWin)
		{
			Earn();
		}
	}
}
