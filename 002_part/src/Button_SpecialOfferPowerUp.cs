using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The power-up shop's offer: free with a rewarded ad for seeds under
/// PowerUpFreeWithAdPercentage (when an ad is ready), else for the orbs an ad would have paid.
/// </summary>
public class Button_SpecialOfferPowerUp : MonoBehaviour
{
	public static Button_SpecialOfferPowerUp Instance;
	public Text m_OfferText;

	private bool freeWithAd;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateOffer()
	{
		freeWithAd = PanelPowerUpShop.Instance.Seed < GameConstants.PowerUpFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney;
		m_OfferText.text = ((PowerUpType)PanelPowerUpShop.Instance.Type).ToString() + "\n"
			+ (freeWithAd ? LanguageManager.LocalizedText_Get : LanguageManager.LocalizedText_Buy + " " + GameConstants.FreeMoneyForAd);
	}

	public void OnClick()
	{
		if (freeWithAd)
			SEC_AdManager.Instance.ShowAdForAction(PanelPowerUpShop.Instance.GivePowerUp);
		else if (UserCollection.Instance.RemoveMoney(GameConstants.FreeMoneyForAd, "buy_powerup"))
			PanelPowerUpShop.Instance.GivePowerUp();
		else
			OverlayMoneyWidget.Instance.ShakeMoneyWidget();
	}
}
