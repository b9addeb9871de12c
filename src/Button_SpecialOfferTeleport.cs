using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The teleport shop's offer, taken with a rewarded ad: shown only when its end point is on the
/// map, for seeds under TeleportFreeWithAdPercentage when an ad is ready (the game names no other
/// price).
/// </summary>
public class Button_SpecialOfferTeleport : MonoBehaviour
{
	public static Button_SpecialOfferTeleport Instance;
	public Text m_OfferText;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateOffer()
	{
		gameObject.SetActive(PanelTeleportShop.Instance.Destination != null
			&& PanelTeleportShop.Instance.Seed < GameConstants.TeleportFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney);
		m_OfferText.text = (PanelTeleportShop.Instance.Type == 0 ? SectionType.MEDIUM : SectionType.HARD).ToString() + "\n" + LanguageManager.LocalizedText_Get;
	}

	public void OnClick()
	{
		SEC_AdManager.Instance.ShowAdForAction(PanelTeleportShop.Instance.Teleport);
	}
}
