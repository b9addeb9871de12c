using UnityEngine;
using Xunit;

/// <summary>Job 14: money kept across restarts, the costume screen's locks, select and equip, the costume kept.</summary>
public class CostumesTest : GameTest
{
	[Fact]
	public void MoneyAndTheEquippedCostumeAreKeptAndLockedCostumesCannotBeWorn()
	{
		PlayerPrefs.SetInt("Money", 800);
		PlayerPrefs.SetString("lastCostumeUsedId", "hood");
		Boot(true);
		// The old PlayerPrefs money moved into the collection; hood is not unlocked, so the ninja is worn.
		Assert.Equal(800, UserCollection.Instance.CurrentMoney);
		Assert.False(PlayerPrefs.HasKey("Money"));
		Assert.Equal("ninja", PlayerControl.Instance.m_Costume.ItemUniqueId);

		GameManager.Instance.AddMoney(20);
		UserCollection.Instance.AddItemToCollection("hood");
		UIGameplayController.Instance.ShowScreen((int)PanelName.Garage);
		Host.Run(1f);
		Carousel carousel = PanelCharacterSelect.Instance.m_Carousel;
		// Elements: ninja, then the costume ids (8_bit_ninja, hood, ...).
		Assert.False(carousel.m_ElementsInCarousel[0].GetComponent<CarouselCharacterCostume>().LockedGo.activeSelf);
		Assert.True(carousel.m_ElementsInCarousel[1].GetComponent<CarouselCharacterCostume>().LockedGo.activeSelf);
		Assert.False(carousel.m_ElementsInCarousel[2].GetComponent<CarouselCharacterCostume>().LockedGo.activeSelf);

		carousel.setScroll(1f); // on the last costume, the next is none: the scroll stays at its end
		carousel.SnapToNext();
		Host.Run(1f);
		Assert.Equal(1f, carousel.m_ScrollRect.horizontalNormalizedPosition);
		carousel.setScroll(0f);

		carousel.SnapToNext();
		Host.Run(1f);
		PanelCharacterSelect.Instance.SelectCostume();
		Assert.Equal("ninja", PlayerControl.Instance.m_Costume.ItemUniqueId);
		Assert.Equal((int)PanelName.Garage, UIGameplayController.Instance.CurrentlyDisplayedScreen);

		carousel.SnapToNext();
		Host.Run(1f);
		PanelCharacterSelect.Instance.SelectCostume();
		Assert.Equal("hood", PlayerControl.Instance.m_Costume.ItemUniqueId);
		Assert.True(PlayerControl.Instance.m_Costume.gameObject.activeSelf);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Host.Run(5f);

		Restart();
		Assert.Equal(820, UserCollection.Instance.CurrentMoney);
		Assert.Equal("hood", PlayerControl.Instance.m_Costume.ItemUniqueId);
		Assert.True(PlayerControl.Instance.m_Costume.gameObject.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
