using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What the progress screens hold: the long-run bonus tiles of the bonus shop (and the orb
	/// sections' entrance to it), the costume models of the lottery's costume reward, the
	/// parchment's shake sound, and the costume carousel's scroll wired to the carousel.
	/// </summary>
	public static class Progress
	{
		static readonly LongRunBonusType[] Bonuses = { LongRunBonusType.CRITICAL_HIT, LongRunBonusType.MAGIC_CHEST_BOOST, LongRunBonusType.SECOND_CHANCE, LongRunBonusType.SPEED_BOOST };

		public static void Build(List<Panel> screens, List<CharacterCostume> costumes)
		{
			Panel shop = screens[(int)PanelName.BonusShop];
			shop.ShowMoneyWidget = true;
			foreach (LongRunBonusType type in Bonuses)
			{
				GameContent.Build.UiAdd<LongRunBonusDisplayer>(type.ToString(), shop.transform, d =>
				{
					d.DisplayedBonusType = type;
					d.AddSound = d.gameObject.AddComponent<AudioSource>();
					d.AddSound.clip = AudioClip.Create("Add Orbs", 2f);
				});
			}

			Transform lottery = screens[(int)PanelName.LotteryDisplay].transform;
			lottery.GetComponentInChildren<ParchmentAnimation>(true).ShakeSounds.Add(AudioClip.Create("Shake", 0.2f));
			PanelCostumeReward reward = lottery.GetComponentInChildren<PanelCostumeReward>(true);
			foreach (CharacterCostume costume in costumes)
				reward.costumes.Add(GameContent.Build.UiAdd<CarouselCharacterCostume>(costume.ItemUniqueId, reward.transform, c => c.linkedCostume = costume));

			Carousel carousel = ((PanelCharacterSelect)screens[(int)PanelName.Garage]).m_Carousel;
			carousel.m_ScrollRect.onValueChanged += carousel.OnValueChanged;
		}
	}
}
