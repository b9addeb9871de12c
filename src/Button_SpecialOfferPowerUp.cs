using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The power-up shop's offer, taken with a rewarded ad: shown for seeds under
/// PowerUpFreeWithAdPercentage when an ad is ready, else the shop has nothing to offer (the game
/// names no other price).
/// </summary>
public class Button_SpecialOfferPowerUp : MonoBehaviour
{
	public static Button_SpecialOfferPowerUp Instance;
	public Text m_OfferText;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateOffer()
	{
		gameObject.SetActive(PanelPowerUpShop.Instance.Seed < GameConstants.PowerUpFreeWithAdPercentage && SEC_AdManager.Instance.AdAvailableFreeMoney);
		m_OfferText.text = ((PowerUpType)PanelPowerUpShop.Instance.Type).ToString() + "\n" + LanguageManager.LocalizedText_Get;
	}

	public void OnClick()
	{
		SEC_AdManager.Instance.ShowAdForAction(PanelPowerUpShop.Instance.GivePowerUp);
	}
}
