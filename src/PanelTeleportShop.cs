using UnityEngine;

/// <summary>
/// Teleport shop at the start of the run (the SpecialOfferTeleport screen): the seed decides whether
/// the offer is made (Button_SpecialOfferTeleport), the type where it leads: 0 the MEDIUM end
/// point, 1 the HARD one.
/// </summary>
public class PanelTeleportShop : Panel
{
	public static PanelTeleportShop Instance;
	public int Seed = -1;
	public int Type = -1;

	void Awake()
	{
		Instance = this;
	}

	public void OpenPowerUpShopPanel(int seed, int type)
	{
		Seed = seed;
		Type = type;
		// The end points stand on the transition sections: the map is spawned on past HARD to reach them.
		if (Destination == null) MapManager.Instance.SpawnMultipleSections();
		UIGameplayController.Instance.ShowScreen((int)PanelName.SpecialOfferTeleport);
	}

	public TeleportEndPoint Destination
	{
		get
		{
			return Type == 0 ? TeleportEndPoint.InstanceMEDIUM : TeleportEndPoint.InstanceHARD;
		}
	}

	/// <summary>
	/// Goes back to the run and teleports the player onto the end point.
	/// </summary>
	public void Teleport()
	{
		UIGameplayController.Instance.ShowPreviousScreen();
		PlayerControl.Instance.TryTeleportToCaseRelative(Destination.CurrentGridCase - PlayerControl.Instance.CurrentGridCase);
	}
}
