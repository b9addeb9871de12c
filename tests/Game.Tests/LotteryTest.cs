/*
 * Runs the lottery screen. Tests set the orbs, boot, open the lottery panel, then buy a parchment
 * and tap it open with repeated TryBreakParchment calls. They check the orbs spent, which costume
 * is unlocked, what the costume panel shows, and that the costume can be equipped and stays
 * equipped after Restart. They also check the sold-out state, a refused buy when orbs are short,
 * an orb bonus shown over an earlier one, and colour schemes shown for their costume and put on
 * its model.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 15: a parchment for 500 orbs, tapped open, wins a locked costume that can be put on.</summary>
public class LotteryTest : GameTest
{
	/// <summary>
	/// Shows the lottery screen and runs one simulated second before handing back the panel's
	/// singleton.
	/// </summary>
	static PanelLottery OpenLottery()
	{
		UIGameplayController.Instance.ShowScreen((int)PanelName.LotteryDisplay);
		Host.Run(1f);
		return PanelLottery.Instance;
	}

	/// <summary>
	/// Ten taps 0.2 s apart, then two more seconds before the caller asserts; the tests count on
	/// ten taps breaking the parchment.
	/// </summary>
	static void TapOpen(PanelLottery lottery)
	{
		for (int i = 0; i < 10; i++) { lottery.TryBreakParchment(); Host.Run(0.2f); }
		Host.Run(2f);
	}

	[Fact]
	public void AParchmentBoughtAndTappedOpenWinsALockedCostumeToPutOn()
	{
		PlayerPrefs.SetInt("Money", 600);
		Boot(true);
		PanelLottery lottery = OpenLottery();
		lottery.TryBuyParchment();
		// 600 − 500 = 100.
		Assert.Equal(100, UserCollection.Instance.CurrentMoney);
		Assert.Contains("Money spent : 500 for buy_parchment", Output);

		TapOpen(lottery);
		// Single fails unless exactly one non-consumable costume is unlocked, so the win must
		// unlock one costume, starting from none.
		string won = GameConstants.IAP_NonConsumableIds.Single(id => UserCollection.Instance.IsItemUnlocked(id));
		Assert.True(lottery.costumePanel.gameObject.activeSelf);
		Assert.Equal(won, lottery.costumePanel.costumeNameText.text);

		lottery.costumePanel.EquipUnlockedCostume();
		Assert.Equal(won, PlayerControl.Instance.m_Costume.ItemUniqueId);
		// Five simulated seconds pass before Restart; afterwards the unlock, the equipped costume
		// and the money are all read back.
		Host.Run(5f);
		Restart();
		Assert.True(UserCollection.Instance.IsItemUnlocked(won));
		Assert.Equal(won, PlayerControl.Instance.m_Costume.ItemUniqueId);
		Assert.Equal(100, UserCollection.Instance.CurrentMoney);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TooFewOrbsBuyNothingAndTheScreenStaysUsable()
	{
		// One orb under the 500 price.
		PlayerPrefs.SetInt("Money", 499);
		Boot(true);
		PanelLottery lottery = OpenLottery();
		lottery.TryBuyParchment();
		// Tapping after a refused buy must reveal nothing.
		TapOpen(lottery);
		Assert.Equal(499, UserCollection.Instance.CurrentMoney);
		Assert.False(lottery.costumePanel.gameObject.activeSelf);
		lottery.BackButton();
		Host.Run(1f);
		// The back button returns to the main screen.
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void WithEveryCostumeWonTheLotteryIsSoldOut()
	{
		PlayerPrefs.SetInt("Money", 600);
		Boot(true);
		// With every costume unlocked, the panel opens sold out, and a buy is refused with
		// feedback and no charge.
		foreach (string id in GameConstants.IAP_NonConsumableIds) UserCollection.Instance.AddItemToCollection(id);
		PanelLottery lottery = OpenLottery();
		Assert.True(lottery.SoldOutGO.activeSelf);
		Assert.False(lottery.BuyButtonGO.activeSelf);
		lottery.TryBuyParchment();
		Assert.Equal(600, UserCollection.Instance.CurrentMoney);
		Assert.Equal("NO MORE COSTUME AVAILABLE", FXManager.Instance.feedbackText.text);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AnOrbBonusShownOverAnEarlierOneCountsDownInFull()
	{
		Boot(true);
		PanelLottery lottery = OpenLottery();
		lottery.OpenReward(new Reward(50)); // shown for 1 s, then counted down over 3 s
		// Two seconds in, the first bonus is still being counted down when the second one is
		// opened over it.
		Host.Run(2f);
		lottery.OpenReward(new Reward(30));
		Host.Run(0.5f);
		Assert.Equal("+ 30", FXManager.Instance.OrbBonusText.text);
		Host.Run(2f); // past the end of the earlier count
		// Past the end of the first count, the widget is still shown for the second bonus.
		Assert.True(FXManager.Instance.OrbBonusWidget.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AColourSchemeIsShownOnItsCostume()
	{
		Boot(true);
		// The colour item is built by hand with a mixed-case id.
		CharacterColor colour = GameContent.Build.Add<CharacterColor>("Ninja_colorScheme_1", null, c => c.ItemUniqueId = "Ninja_colorScheme_1");
		PanelLottery lottery = OpenLottery();
		lottery.ShowParchment(new Reward(new UnlockableInCollection(colour.ItemRealId)));
		TapOpen(lottery);
		Assert.Equal("New color for:\nninja", lottery.costumePanel.costumeNameText.text);
		// The unlock is checked under the all-lower-case id, while the text above names the
		// costume in lower case.
		Assert.True(UserCollection.Instance.IsItemUnlocked("ninja_colorscheme_1"));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AColourWonAfterItsCostumeIsPutOnTheCostumesModel()
	{
		Boot(true);
		CharacterColor colour = GameContent.Build.Add<CharacterColor>("hood_colorScheme_1", null, c => c.ItemUniqueId = "hood_colorScheme_1");
		// Here the colour is also added to the lottery manager's unlockables before the panel
		// opens.
		LotteryManager.Instance.unlockables.Add(colour);
		PanelLottery lottery = OpenLottery();
		// Finds the hood's model in the costume panel and gives it a body renderer, so the test
		// can see the colour's material put on it.
		CharacterCostume model = lottery.costumePanel.costumes.Single(c => c.linkedCostume.ItemUniqueId == "hood").uiCostume;
		MeshRenderer body = GameContent.Build.Add<MeshRenderer>("Body", model.transform);
		// The hood is won first and its colour second, since the test covers a colour won after
		// its costume.
		lottery.ShowParchment(new Reward(new UnlockableInCollection("hood")));
		TapOpen(lottery);
		lottery.ShowParchment(new Reward(new UnlockableInCollection(colour.ItemRealId)));
		TapOpen(lottery);
		Assert.Equal("New color for:\nhood", lottery.costumePanel.costumeNameText.text);
		// Same checks for the very material instance, not an equal one.
		Assert.Same(colour.material, body.sharedMaterial);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
