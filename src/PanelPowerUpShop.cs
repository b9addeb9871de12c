using UnityEngine;

/// <summary>
/// Roadside power-up shop (the SpecialOfferBattery screen): the entered shop's seed decides whether
/// it makes its offer (Button_SpecialOfferPowerUp), its type which power-up it offers.
/// </summary>
public class PanelPowerUpShop : Panel
{
	public static PanelPowerUpShop Instance;
	public int Seed = -1;
	public int Type = -1;

	/// <summary>
	/// The power-ups in PowerUpType order.
	/// </summary>
	static readonly System.Type[] PowerUps = { typeof(PU_Camo), typeof(PU_Clone), typeof(PU_OrbRain), typeof(PU_Pow), typeof(PU_Speed) };

	void Awake()
	{
		Instance = this;
	}

	public void OpenPowerUpShopPanel(int seed, int type)
	{
		Seed = seed;
		Type = type;
		UIGameplayController.Instance.ShowScreen((int)PanelName.SpecialOfferBattery);
	}

	/// <summary>
	/// Hands the power-up to the player to hold, closes the shop and goes back to the run.
	/// </summary>
	public void GivePowerUp()
	{
		PowerUp powerUp = (PowerUp)new GameObject("Shop Power Up").AddComponent(PowerUps[Type]);
		powerUp.Duration = GameConstants.PowerUpDuration;
		PowerUpManager.Instance.StorePowerUp(powerUp);
		ShopEntrancePlaceHolder.LastEnteredShop.Close();
		UIGameplayController.Instance.ShowPreviousScreen();
	}
}
