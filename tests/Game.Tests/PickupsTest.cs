/*
 * Walks the player of a run onto the first section's pickups: the orb, the chest and the magic
 * chest. Listeners count the pickup events, while score and money show what each pickup pays. The
 * magic chest's cooldown file is written before the scene loads to set the chest's state, and it
 * is read back as an 8-byte binary DateTime to check when the chest opens next. A static check
 * covers the chest's orbs for each difficulty, including a null section.
 */
using System;
using System.IO;
using GameContent;
using UnityEngine;
using Xunit;

/// <summary>Job 7: the orb, the chest and the daily magic chest, as the player walks onto them.</summary>
public class PickupsTest : RunTest
{
	/// <summary>
	/// Counters raised by the listeners CountPickups attaches.
	/// </summary>
	int items, chests;

	void CountPickups()
	{
		EventManager.Instance.Listen(EventType.PICKUP_ITEM, e => items++);
		EventManager.Instance.Listen(EventType.PICKUP_CHEST, e => chests++);
	}

	[Fact]
	public void OrbPaysScoreAndAnOrbThenTheChestItsSectionsOrbs()
	{
		// The percentage is static, so it is put back in finally and cannot carry over into other
		// tests.
		int chance = GameConstants.ChestApparitionPercentage;
		GameConstants.ChestApparitionPercentage = 99; // the chest always shows
		try
		{
			StartRun();
			CountPickups();

			WalkTo(Pickups.Lane, Pickups.OrbZ);
			Host.Run(1f);
			Assert.Equal(1, items);
			// The score is the rows walked past z 3 plus 100 for the orb; with the player at z 10
			// that gives 7 + 100 = 107.
			Assert.Equal(FirstSpawnedZ + Pickups.OrbZ - 3 + 100, GameManager.Instance.CurrentScore); // the new rows past z 3, then the orb
			Assert.Equal(1, UserCollection.Instance.CurrentMoney);

			Walk(0, Pickups.ChestZ - Pickups.OrbZ);
			Host.Run(2f);
			Assert.Equal(1, chests);
			// One orb from before plus 5 from the chest of an EASY section.
			Assert.Equal(1 + 5, UserCollection.Instance.CurrentMoney); // the first sections are EASY
			Assert.Equal(0, Host.ExceptionCount);
		}
		finally
		{
			GameConstants.ChestApparitionPercentage = chance;
		}
	}

	[Fact]
	public void AChestHoldsMoreOrbsTheHarderItsSection()
	{
		Assert.Equal(new[] { 5, 10, 25, 50 }, Array.ConvertAll(new[] { SectionType.EASY, SectionType.MEDIUM, SectionType.HARD, SectionType.EXTREME },
			t => Pickable_Chest.SetOrbCountFromDifficulty(Sections.Section("S", t, 0, 0, null))));
		// A null section falls back to 5 orbs and is logged.
		Assert.Equal(5, Pickable_Chest.SetOrbCountFromDifficulty(null));
		Assert.Contains("Section is null", Output);
	}

	string CooldownFile { get { return Path.Combine(DataPath, "dr.sec"); } }

	/// <summary>
	/// The first 8 bytes of the cooldown file, read as a binary DateTime: the time the magic chest
	/// is next available.
	/// </summary>
	DateTime NextMagicChest { get { return DateTime.FromBinary(BitConverter.ToInt64(File.ReadAllBytes(CooldownFile), 0)); } }

	[Fact]
	public void MagicChestPaysOnceAndCoolsDownSixHours()
	{
		// A time a minute ago, so the chest is open on this run.
		File.WriteAllBytes(CooldownFile, BitConverter.GetBytes(DateTime.Now.AddMinutes(-1).ToBinary()));
		UserConfig.SetNotification(true);
		StartRun();

		Walk(Pickups.MagicChestX, 0);
		Host.Run(3f);
		Assert.Equal(GameConstants.DailyReward_Amounts, UserCollection.Instance.CurrentMoney);
		Assert.Contains("[Analytics] Open Daily Reward", Output);
		Assert.Contains("[Notification] In 21600 s: Magic Chest Available!", Output);
		// 21600 s is six hours; the range allows for the time since the file was written.
		Assert.InRange(NextMagicChest, DateTime.Now.AddHours(5.9), DateTime.Now.AddHours(6));

		Host.LoadScene(Scenes.Seamless); // the next run
		Host.Run(1f);
		// Passing true includes inactive children, since the chest is expected to be hidden.
		Pickable_DailyReward chest = MapManager.Instance.FirstSections[0].GetComponentInChildren<Pickable_DailyReward>(true);
		Assert.False(chest.gameObject.activeSelf);
		Assert.True(chest.Orb_IfUnavailableGO.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void MagicChestAddsTheLongRunBoostToItsOrbs()
	{
		// 0 reads back as a far-past time, so the chest is open.
		File.WriteAllBytes(CooldownFile, BitConverter.GetBytes(0L));
		Boot(true);
		LongRunProgression.AddToInvestedAmount(LongRunBonusType.MAGIC_CHEST_BOOST, 100); // level 1: +10
		Host.LoadScene(Scenes.Seamless);
		Host.Run(1f);

		Walk(Pickups.MagicChestX, 0);
		Host.Run(3f);
		Assert.Equal(GameConstants.DailyReward_Amounts + 10, UserCollection.Instance.CurrentMoney);
	}

	[Fact]
	public void FirstRunStartsTheCooldownAndAnUnreadableFileLeavesTheChestOpen()
	{
		StartRun();
		// With no file, the first run starts the six-hour cooldown at once, so walking onto the
		// chest pays nothing.
		Assert.Contains("No file to load at path : " + CooldownFile, Output);
		Assert.InRange(NextMagicChest, DateTime.Now.AddHours(5.9), DateTime.Now.AddHours(6));
		Walk(Pickups.MagicChestX, 0);
		Host.Run(3f);
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);

		// Three bytes are fewer than the eight needed, so loading logs an EndOfStreamException and
		// the chest stays active.
		File.WriteAllBytes(CooldownFile, new byte[3]);
		Host.LoadScene(Scenes.Seamless);
		Host.Run(1f);
		Assert.Contains("EndOfStreamException", Output);
		Assert.True(UnityEngine.Object.FindObjectOfType<Pickable_DailyReward>().gameObject.activeSelf);
	}
}
