using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The teleport shop's offer, shown only when its end point is on the map: free with a rewarded
/// ad for seeds under TeleportFreeWithAdPercentage (when an ad is ready), else for the orbs an ad
/// would have paid.
/// </summary>
public class Button_SpecialOfferTeleport : MonoBehaviour
{
	public static Button_SpecialOfferTeleport Instance;
	public Text m_OfferText;

	private bool freeWithAd;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateOffer()
	{
		gameObject.SetActive(PanelTeleportShop.Instance.Destination != null);
		freeWithAd = PanelTeleportShop.Instance.Seed < GameConstants.TeleportFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney;
		m_OfferText.text = (PanelTeleportShop.Instance.Type == 0 ? SectionType.MEDIUM : SectionType.HARD).ToString() + "\n"
			+ (freeWithAd ? LanguageManager.LocalizedText_Get : LanguageManager.LocalizedText_Buy + " " + GameConstants.FreeMoneyForAd);
	}

	public void OnClick()
	{
		if (freeWithAd)
			SEC_AdManager.Instance.ShowAdForAction(PanelTeleportShop.Instance.Teleport);
		else if (UserCollection.Instance.RemoveMoney(GameConstants.FreeMoneyForAd, "buy_teleport"))
			PanelTeleportShop.Instance.Teleport();
		else
			OverlayMoneyWidget.Instance.ShakeMoneyWidget();
	}
}
