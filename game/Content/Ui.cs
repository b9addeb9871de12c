/*
 * Builds the gameplay canvas at an 800 by 1280 size and returns its UIGameplayController. Build
 * walks PanelName in value order, makes one screen node per value through Screen, and collects the
 * panels in a list whose index equals the enum value. Settings.Build and Progress.Build are handed
 * that list, so they run only after it is full. The costume list feeds both the garage carousel
 * and Progress.Build. The controller is added last, with the screens, the single money overlay and
 * its transition settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The canvas: UIGameplayController with every screen in PanelName order, the money overlay,
	/// and the widgets the scripts look up.
	/// </summary>
	public static class Ui
	{
		public static UIGameplayController Build(List<CharacterCostume> costumes)
		{
			GameObject canvas = GameContent.Build.UiNode("Canvas", null);
			((RectTransform)canvas.transform).sizeDelta = new Vector2(800, 1280);
			Transform root = canvas.transform;

			List<Panel> screens = new List<Panel>();
			foreach (PanelName name in Enum.GetValues(typeof(PanelName)))
			{
				// Enum.GetValues yields values in ascending order, so this check passes only for
				// values 0, 1, 2 and so on, with no gaps or repeats. For example, values 0 then 2
				// throw on the second pass, where Count is 1. Other code reads a screen as
				// m_Screens[(int)name].
				if ((int)name != screens.Count) throw new InvalidOperationException("PanelName values must follow m_Screens");
				screens.Add(Screen(name, root, costumes));
			}

			Settings.Build(screens);
			GameObject money = GameContent.Build.UiNode("Money Overlay", root);
			// Overlay and MoneyWidget share one node, and this overlay is the only entry given to
			// m_Overlays.
			Overlay overlay = GameContent.Build.Add<OverlayMoneyWidget>(money);
			GameContent.Build.Add<MoneyWidget>(money, m => m.mainWidget = true);
			GameContent.Build.UiAdd<OrbRewardWidget>("Orb Reward", root);
			GameContent.Build.UiAdd<TutoManager>("Tuto", root);
			Progress.Build(screens, costumes);

			return GameContent.Build.Add<UIGameplayController>(canvas, u =>
			{
				u.m_Screens = screens;
				u.m_Overlays = new List<Overlay> { overlay };
				u.TransitionSoundFX = new List<AudioClip> { AudioClip.Create("Swipe", 0.5f) };
				u.AnimationDuration = 0.25f;
			});
		}

		static Panel Screen(PanelName name, Transform root, List<CharacterCostume> costumes)
		{
			GameObject go = GameContent.Build.UiNode(name.ToString(), root);
			Transform t = go.transform;
			switch (name)
			{
				case PanelName.Main:
					return GameContent.Build.Add<Panel>(go, p => p.ShowMoneyWidget = true);
				case PanelName.InGame:
					GameContent.Build.UiAdd<ScoreWidget>("Score", t);
					GameObject timer = GameContent.Build.UiNode("Timer", t);
					// Text goes on first, so it is already on the node when TimerWidget is added.
					timer.AddComponent<UnityEngine.UI.Text>();
					GameContent.Build.Add<TimerWidget>(timer);
					GameContent.Build.UiAdd<Button_AvailablePowerUp>("Power Up", t);
					return GameContent.Build.Add<PanelInGame>(go);
				case PanelName.MissionPackSelect:
					return GameContent.Build.Add<PanelMissionPackSelect>(go, p =>
					{
						p.PackTexts.Add(GameContent.Build.UiNode("Pack Text", t).AddComponent<UnityEngine.UI.Text>());
						p.PackLocks.Add(GameContent.Build.UiNode("Pack Lock", t));
					});
				case PanelName.Garage:
					return GameContent.Build.Add<PanelCharacterSelect>(go, p => p.m_Carousel = Carousel(t, costumes));
				case PanelName.LotteryDisplay:
					GameContent.Build.UiAdd<ParchmentAnimation>("Parchment", t);
					return GameContent.Build.Add<PanelLottery>(go, p =>
					{
						p.ShowMoneyWidget = true;
						p.moneyPanel = GameContent.Build.UiAdd<PanelMoneyReward>("Money Reward", t);
						p.costumePanel = GameContent.Build.UiAdd<PanelCostumeReward>("Costume Reward", t);
					});
				case PanelName.SpecialOfferBattery:
					GameContent.Build.UiAdd<Button_SpecialOfferPowerUp>("Offer", t);
					return GameContent.Build.Add<PanelPowerUpShop>(go);
				case PanelName.SpecialOfferTeleport:
					GameContent.Build.UiAdd<Button_SpecialOfferTeleport>("Offer", t);
					return GameContent.Build.Add<PanelTeleportShop>(go);
				case PanelName.PauseMenu:
					return GameContent.Build.Add<PanelPauseMenu>(go, p =>
					{
						// Indices 0, 1 and 2 are the ones ChallengeDisplayer maps to Daily1,
						// Daily2 and Weekly. Copying into index gives each callback its own value
						// even if it runs after the loop.
						for (int i = 0; i < 3; i++)
						{
							int index = i;
							p.ChallengeDisplayers.Add(GameContent.Build.UiAdd<ChallengeDisplayer>("Challenge " + i, t, c => c.ChallengeIndex = index));
						}
					});
				case PanelName.GameOver:
					return GameContent.Build.Add<PanelGameOver>(go, p =>
					{
						for (int i = 0; i < 3; i++)
						{
							int index = i;
							GameObject widget = GameContent.Build.UiNode("Challenge Widget " + i, t);
							ChallengeDisplayer displayer = GameContent.Build.UiAdd<ChallengeDisplayer>("Challenge", widget.transform, c => c.ChallengeIndex = index);
							// Each game-over widget holds its displayer as a child, with a
							// MobileChallengeDisplayer on the widget that points at it.
							GameContent.Build.Add<MobileChallengeDisplayer>(widget, m => m.m_ChallengeDisplayer = displayer);
							p.Widgets.Add(widget);
						}
						p.Buttons.Add(GameContent.Build.UiNode("Retry", t));
					});
				case PanelName.Continue:
					return GameContent.Build.Add<PanelContinue>(go);
				case PanelName.MissionSuccess:
					return GameContent.Build.Add<PanelSuccessMission>(go);
				default:
					// Any other screen gets a plain Panel, so the list still holds one entry per
					// PanelName value.
					return GameContent.Build.Add<Panel>(go);
			}
		}

		/// <summary>The costume carousel: one element a costume, each showing a copy of it.</summary>
		static Carousel Carousel(Transform parent, List<CharacterCostume> costumes)
		{
			GameObject go = GameContent.Build.UiNode("Carousel", parent);
			List<CarouselElement> elements = new List<CarouselElement>();
			// One element per costume, named and keyed by ItemUniqueId; an empty list gives a
			// carousel with no elements.
			foreach (CharacterCostume costume in costumes)
			{
				GameObject element = GameContent.Build.UiNode(costume.ItemUniqueId, go.transform);
				GameContent.Build.UiNode("Character Lock", element.transform);
				elements.Add(GameContent.Build.Add<CarouselElement>(element, e => e.Name = costume.ItemUniqueId));
				GameContent.Build.Add<CarouselCharacterCostume>(element, c => c.linkedCostume = costume);
			}
			return GameContent.Build.Add<Carousel>(go, c => c.m_ElementsInCarousel = elements);
		}
	}
}
