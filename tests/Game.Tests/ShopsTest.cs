/*
 * Checks the in-app store and the shops met on the road. Store tests buy, restore and start the
 * store and read the failures from the log, with no money or item granted. Road tests set the shop
 * percentages, walk to the shops' lane and use the ad offer, and the constructor and Dispose put
 * the shared statics and percentages back for the next test.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Job 16: the in-app store (unpaid here, receipts refused) and the shops of the run.</summary>
public class ShopsTest : GameTest, IDisposable
{
	/// <summary>
	/// Saved when each test's instance is built, so Dispose can restore the percentages that tests
	/// raise or lower to force or block shops.
	/// </summary>
	readonly int shop = GameConstants.ShopPercentage, orbShop = GameConstants.OrbShopPercentage;
	readonly int powerUpAd = GameConstants.PowerUpFreeWithAdPercentage, teleportAd = GameConstants.TeleportFreeWithAdPercentage;

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every boot.
	/// </summary>
	public ShopsTest()
	{
		// The store controller and the end points are static: each test's game starts afresh.
		ForgetStore();
		TeleportEndPoint.InstanceMEDIUM = TeleportEndPoint.InstanceHARD = TeleportEndPoint.InstanceEXTREME = null;
	}

	public new void Dispose()
	{
		GameConstants.ShopPercentage = shop;
		GameConstants.OrbShopPercentage = orbShop;
		GameConstants.PowerUpFreeWithAdPercentage = powerUpAd;
		GameConstants.TeleportFreeWithAdPercentage = teleportAd;
		base.Dispose();
	}

	static void ForgetStore()
	{
		// Clears the private static store controller by reflection, so the store counts as not
		// started until InitializePurchasing runs again.
		typeof(StoreManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Steps aside onto the shops' lane, then walks forward until a screen other than the run shows.</summary>
	static void WalkToShop(int maxRows)
	{
		// Two left swipes reach the shops' lane. Then one forward swipe per row until another
		// screen shows or maxRows rows are walked, and half a second lets the shop panel open.
		Swipe(-300, 0); Swipe(-300, 0);
		for (int i = 0; i < maxRows && UIGameplayController.Instance.CurrentlyDisplayedScreen == (int)PanelName.InGame; i++) Swipe(0, 300);
		Host.Run(0.5f);
	}

	static PanelName Screen { get { return (PanelName)UIGameplayController.Instance.CurrentlyDisplayedScreen; } }

	[Fact]
	public void StoreKnowsTheGamesProductsAndEveryPurchaseFailsUnpaid()
	{
		Boot(true);
		StoreManager store = StoreManager.Instance;
		Assert.True(store.IsReady);
		// Every listed product must have a price, while an unknown id gives null.
		foreach (string id in GameConstants.IAP_ConsumableIds) Assert.NotNull(store.GetProductLocalizedPrice(id));
		foreach (string id in GameConstants.IAP_NonConsumableIds) Assert.NotNull(store.GetProductLocalizedPrice(id));
		Assert.Null(store.GetProductLocalizedPrice("no_such_pack"));

		// Known products fail as PaymentDeclined, and the log shows "Hood" lowercased to "hood".
		// The unknown id fails before any purchase starts, and restoring is refused on this
		// platform.
		store.BuyConsumable("orb_bigpack");
		store.BuyNonConsumable("Hood");
		store.BuyConsumable("no_such_pack");
		store.RestorePurchases();
		Host.Run(0.5f);

		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'orb_bigpack', PurchaseFailureReason: PaymentDeclined", Output);
		Assert.Contains("OnPurchaseFailed: FAIL. Product: 'hood', PurchaseFailureReason: PaymentDeclined", Output);
		Assert.Contains("BuyProductID: FAIL. Not purchasing product", Output);
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Output);
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		Assert.False(UserCollection.Instance.IsItemUnlocked("hood"));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void StoreFiresStoreReadyOnceStartedAndRefusesPurchasesBefore()
	{
		Boot(true);
		ForgetStore();
		int ready = 0;
		// The listener counts STORE_READY events, so a second firing would fail the check for
		// exactly 1.
		EventManager.Instance.Listen(EventType.STORE_READY, e => ready++);

		StoreManager.Instance.BuyConsumable("orb_smallpack");
		Assert.Contains("BuyProductID FAIL. Not initialized.", Output);
		StoreManager.Instance.InitializePurchasing();
		// Starting is not instant: IsReady stays false until the host runs.
		Assert.False(StoreManager.Instance.IsReady);
		Host.Run(0.2f);

		Assert.Equal(1, ready);
		Assert.True(StoreManager.Instance.IsReady);
	}

	[Fact]
	public void TheStartRefusesWhatOnlyTheStoreCallsAndItsBuyingFailsUnpaid()
	{
		Boot(true);
		// Program.Run takes the words of a command line. UnlockContent and OnInitializeFailed,
		// word 2 of each line, must be refused with an ArgumentException that names the method,
		// while BuyConsumable goes through to the store.
		foreach (string line in new[] { "call StoreManager UnlockContent orb_smallpack", "call StoreManager OnInitializeFailed PurchasingUnavailable" })
			Assert.Equal("only the store calls " + line.Split(' ')[2], Assert.Throws<ArgumentException>(() => Program.Run(line.Split(' '))).Message);
		Program.Run("call StoreManager BuyConsumable orb_smallpack".Split(' '));
		Host.Run(0.5f);

		Assert.Contains("Product: 'orb_smallpack', PurchaseFailureReason: PaymentDeclined", Output);
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void PaidPurchaseStillFailsTheReceiptCheck()
	{
		Boot(true);
		// PayNextPurchase pays a single purchase, so it is called before each buy. Both paid buys
		// still fail the receipt check and unlock nothing.
		StandInStore.PayNextPurchase();
		StoreManager.Instance.BuyConsumable("orb_giantpack");
		StandInStore.PayNextPurchase();
		StoreManager.Instance.BuyNonConsumable("wolf");
		Host.Run(0.5f);

		Assert.Contains("Invalid receipt, not unlocking content", Output);
		Assert.DoesNotContain("IAP Purchase Confirmed", Output);
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		Assert.False(UserCollection.Instance.IsItemUnlocked("wolf"));
	}

	[Fact]
	public void PowerUpShopOnTheRoadGivesItsPowerUpForAnAdAndCloses()
	{
		// Both at 100, so the run's shop and its ad offer show for any seed; the seed test below
		// shows that only seeds under the percentage get the offer.
		GameConstants.ShopPercentage = 100;
		GameConstants.PowerUpFreeWithAdPercentage = 100;
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);

		WalkToShop(120);
		Assert.Equal(PanelName.SpecialOfferBattery, Screen);
		Button_SpecialOfferPowerUp offer = Button_SpecialOfferPowerUp.Instance;
		Assert.True(offer.gameObject.activeSelf);
		Assert.Equal(((PowerUpType)PanelPowerUpShop.Instance.Type) + "\nGET", offer.m_OfferText.text);

		offer.OnClick();
		Host.Run(1f);

		Assert.Equal(PanelName.InGame, Screen);
		// Type indexes both the enum shown in the offer text and this array of power-up classes,
		// so a Type of 1 expects a PU_Clone.
		Assert.IsType(new[] { typeof(PU_Camo), typeof(PU_Clone), typeof(PU_OrbRain), typeof(PU_Pow) }[PanelPowerUpShop.Instance.Type], PowerUpManager.Instance.AvailablePowerUp);
		// After the offer, the shop's SHOPKEEPER child must be hidden.
		Assert.False(ShopEntrancePlaceHolder.LastEnteredShop.transform.parent.Find("SHOPKEEPER").gameObject.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ShopsOfferOnlyForAnAdUnderTheirSeedPercentage()
	{
		Boot(true);
		// The offer shows only for a seed below its percentage: the percentage minus 1 shows it,
		// and the percentage itself hides it. Main is shown in between before the second opening.
		PanelPowerUpShop.Instance.OpenPowerUpShopPanel(GameConstants.PowerUpFreeWithAdPercentage - 1, 2);
		Assert.True(Button_SpecialOfferPowerUp.Instance.gameObject.activeSelf);
		UIGameplayController.Instance.ShowScreenInstantly((int)PanelName.Main);
		PanelPowerUpShop.Instance.OpenPowerUpShopPanel(GameConstants.PowerUpFreeWithAdPercentage, 2);
		Assert.False(Button_SpecialOfferPowerUp.Instance.gameObject.activeSelf);

		PanelTeleportShop.Instance.OpenPowerUpShopPanel(GameConstants.TeleportFreeWithAdPercentage, 0);
		Assert.False(Button_SpecialOfferTeleport.Instance.gameObject.activeSelf);
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TeleportShopIsHiddenUntilTheRunReachesMedium()
	{
		// At -1 neither the power-up shop nor the orb shop opens for any seed. Without
		// Reached_Medium the teleport shop stays hidden too, so the screen stays InGame while the
		// walk sets the pref.
		GameConstants.ShopPercentage = GameConstants.OrbShopPercentage = -1;
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		Assert.Equal(0, PlayerPrefs.GetInt("Reached_Medium", 0));

		WalkToShop(40);

		Assert.Equal(PanelName.InGame, Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("Reached_Medium", 0));
	}

	[Fact]
	public void TeleportShopTakesThePlayerToItsEndPointForAnAd()
	{
		GameConstants.TeleportFreeWithAdPercentage = 100;
		// Set before boot so the first run already counts Medium as reached and the teleport shop
		// can show.
		PlayerPrefs.SetInt("Reached_Medium", 1);
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);

		WalkToShop(20);
		Assert.Equal(PanelName.SpecialOfferTeleport, Screen);
		Assert.True(Button_SpecialOfferTeleport.Instance.gameObject.activeSelf);
		// Type 0 leads to the MEDIUM end point and any other type to HARD. After the teleport, the
		// player's row must lie in that transition section's clone.
		string difficulty = PanelTeleportShop.Instance.Type == 0 ? "MEDIUM" : "HARD";
		Button_SpecialOfferTeleport.Instance.OnClick();
		Host.Run(2f);

		Assert.Equal(PanelName.InGame, Screen);
		Assert.Equal("Transition to " + difficulty + "(Clone)", MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z).name);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
