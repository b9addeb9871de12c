/// <summary>
/// The screens, numbered as their indexes in UIGameplayController.m_Screens.
/// </summary>
public enum PanelName
{
	Main = 0,
	InGame = 1,
	PreGame = 2,
	Loading = 3,
	ChestBuyPopup = 4,
	MissionPackSelect = 5,
	Garage = 6,
	LotteryDisplay = 7,
	SpecialOfferBattery = 8,
	SpecialOfferTeleport = 9,
	PauseMenu = 10,
	GameOver = 11,
	Continue = 12,
	MissionSuccess = 13,
	TutorialGameOver = 14,
	BonusShop = 15
}
