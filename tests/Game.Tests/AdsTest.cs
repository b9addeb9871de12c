/*
 * Checks rewarded ads in a booted game: a free-money ad shown from the bonus shop on the road, and
 * when and for which views ad rewards are paid. Each test drives the game through Host frames and
 * reads UserCollection for money, reloading the collection to check that a reward was also saved.
 * One test changes the shop percentages, which are shared statics, and Dispose puts them back
 * before the base class's own clean-up.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Job 17: rewarded ads (free money in the bonus shop, an action paid by an ad).</summary>
public class AdsTest : GameTest, IDisposable
{
	/// <summary>
	/// The shop percentages as they stand when the test object is built, before any test changes
	/// them, so Dispose can restore them for later tests.
	/// </summary>
	readonly int shop = GameConstants.ShopPercentage, orbShop = GameConstants.OrbShopPercentage;

	/// <summary>
	/// Hides the base Dispose with new. AdsTest lists IDisposable again, so the interface call
	/// lands here: the percentages are restored first, then the base clean-up runs.
	/// </summary>
	public new void Dispose()
	{
		GameConstants.ShopPercentage = shop;
		GameConstants.OrbShopPercentage = orbShop;
		base.Dispose();
	}

	/// <summary>
	/// Drops the live collection and runs a fresh Init, so the money returned comes from that Init
	/// and not from the instance in memory; the test uses it to check that the reward was kept.
	/// </summary>
	static int SavedMoney()
	{
		UserCollection.Instance = null;
		UserCollection.Init();
		return UserCollection.Instance.CurrentMoney;
	}

	[Fact]
	public void BonusShopOnTheRoadPaysAFreeMoneyAdAndSavesIt()
	{
		// Shop percentages set so the run reaches the bonus shop screen that the loop below waits
		// for.
		GameConstants.ShopPercentage = -1;
		GameConstants.OrbShopPercentage = 100;
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		Swipe(-300, 0); Swipe(-300, 0);
		// Swipes up until the screen leaves InGame, at most 120 times; the assert then requires
		// that the screen reached is the bonus shop.
		for (int i = 0; i < 120 && UIGameplayController.Instance.CurrentlyDisplayedScreen == (int)PanelName.InGame; i++) Swipe(0, 300);
		Assert.Equal((int)PanelName.BonusShop, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		int money = UserCollection.Instance.CurrentMoney;

		// Money is unchanged right after the call and grows by FreeMoneyForAd only after two more
		// frames.
		SEC_AdManager.Instance.ShowAdForVirtualMoney();
		Assert.Equal(money, UserCollection.Instance.CurrentMoney);
		Host.Step(); Host.Step();

		Assert.Equal(money + GameConstants.FreeMoneyForAd, UserCollection.Instance.CurrentMoney);
		// The same sum read from a freshly initialised collection, so the reward must have been
		// saved as well.
		Assert.Equal(money + GameConstants.FreeMoneyForAd, SavedMoney());
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AdRewardsComeOnALaterFrameOnceAndOnlyForAFinishedView()
	{
		Boot(true);
		int actions = 0, finished = 0;
		SEC_AdManager ads = SEC_AdManager.Instance;

		// The action is not run inside the call: it is still 0 right after and 1 once half a
		// second of frames has run.
		ads.ShowAdForAction(() => actions++);
		Assert.Equal(0, actions);
		Host.Run(0.5f);
		Assert.Equal(1, actions);

		ads.ShowAdForVirtualMoney(() => finished++);
		Host.Run(0.5f);
		Assert.Equal(1, finished);
		Assert.Equal(GameConstants.FreeMoneyForAd, UserCollection.Instance.CurrentMoney);

		// A view the player skips or the network refuses pays nothing.
		ads.OnUnityAdsFinish(ShowResult.Skipped);
		ads.OnUnityAdsFinish(ShowResult.Failed);
		// Neither the action count nor the money moves after Skipped and Failed, and the earlier
		// rewards are not paid a second time.
		Host.Run(0.5f);
		Assert.Equal(1, actions);
		Assert.Equal(GameConstants.FreeMoneyForAd, UserCollection.Instance.CurrentMoney);
	}
}
