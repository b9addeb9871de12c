using UnityEngine;

/// <summary>
/// Costume select screen: a carousel of costumes; an unlocked one is put on the player and kept
/// for the next runs under PlayerPrefs "lastCostumeUsedId", a locked one shakes its lock.
/// </summary>
public class PanelCharacterSelect : Panel
{
	public static PanelCharacterSelect Instance;
	/// <summary>
	/// Each element holds a CarouselCharacterCostume linked to a costume of the player.
	/// </summary>
	public Carousel m_Carousel;

	void Awake()
	{
		Instance = this;
	}

	public void ShowCharacterSelection()
	{
		foreach (CarouselElement element in m_Carousel.m_ElementsInCarousel)
			element.GetComponent<CarouselCharacterCostume>().UpdateLock();
		m_Carousel.SetCarouselState(true);
	}

	/// <summary>
	/// Puts on the costume saved by its ItemUniqueId, if it is still unlocked.
	/// </summary>
	public void UseLastCostume()
	{
		string lastCostumeId = PlayerPrefs.GetString("lastCostumeUsedId", "");
		foreach (CarouselElement element in m_Carousel.m_ElementsInCarousel)
		{
			CharacterCostume costume = element.GetComponent<CarouselCharacterCostume>().linkedCostume;
			if (costume.ItemUniqueId == lastCostumeId && costume.IsUnlocked)
				PutOn(costume);
		}
	}

	/// <summary>
	/// The costume in the middle of the carousel.
	/// </summary>
	public void SelectCostume()
	{
		CarouselCharacterCostume selected = m_Carousel.GetCurrentSelectedElement().GetComponent<CarouselCharacterCostume>();
		if (!selected.linkedCostume.IsUnlocked)
		{
			selected.ShakeLock();
			return;
		}
		PutOn(selected.linkedCostume);
		PlayerPrefs.SetString("lastCostumeUsedId", selected.linkedCostume.ItemUniqueId);
		UIGameplayController.Instance.ShowPreviousScreen();
	}

	void PutOn(CharacterCostume costume)
	{
		PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
		PlayerControl.Instance.m_Costume = costume;
		costume.gameObject.SetActive(true);
	}
}
