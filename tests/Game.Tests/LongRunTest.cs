/*
 * Drives the long-run bonus shop through the test host. Each test seeds saved orbs in PlayerPrefs,
 * boots, opens the shop screen and finds the tile for one bonus, then presses and releases it over
 * simulated time. The tests check the tile's level and progress texts, the amount invested, the
 * orbs left and the player's movement duration, and that these come back the same after Restart.
 * The last test saves maxed investments before restarting, then checks each bonus in a session:
 * extra chest orbs, a critical bomb on a kill and a second chance on detection.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 13: bonus tiles in the bonus shop take orbs by levels, saved; the four bonuses act in the run.</summary>
public class LongRunTest : GameTest
{
	/// <summary>
	/// The four bonus types the maxed test invests in before restarting.
	/// </summary>
	static readonly LongRunBonusType[] Bonuses = { LongRunBonusType.CRITICAL_HIT, LongRunBonusType.MAGIC_CHEST_BOOST, LongRunBonusType.SECOND_CHANCE, LongRunBonusType.SPEED_BOOST };

	/// <summary>
	/// Shows the bonus shop and runs one simulated second so its tiles exist, then returns the one
	/// tile showing the type; Single throws if none or several match.
	/// </summary>
	static LongRunBonusDisplayer OpenShop(LongRunBonusType type)
	{
		UIGameplayController.Instance.ShowScreen((int)PanelName.BonusShop);
		Host.Run(1f);
		return Object.FindObjectsOfType<LongRunBonusDisplayer>().Single(d => d.DisplayedBonusType == type);
	}

	/// <summary>
	/// Presses the tile for the given seconds, then releases it and runs three more simulated
	/// seconds before the caller asserts.
	/// </summary>
	static void Hold(LongRunBonusDisplayer tile, float seconds)
	{
		tile.OnPointerDown(null);
		Host.Run(seconds);
		tile.OnPointerUp(null);
		Host.Run(3f);
	}

	[Fact]
	public void HoldingATileInvestsOrbsLevelsUpAndIsSaved()
	{
		// With 150 orbs, a two-second hold invests 100, reaching level 1 and leaving 50.
		PlayerPrefs.SetInt("Money", 150);
		Boot(true);
		LongRunBonusDisplayer tile = OpenShop(LongRunBonusType.SPEED_BOOST);
		Assert.Equal("LVL.0", tile.LevelText.text);
		float restY = tile.transform.localPosition.y;

		Hold(tile, 2f);
		Assert.Equal("LVL.1", tile.LevelText.text);
		Assert.Equal(100, LongRunProgression.GetInvestedAmount(LongRunBonusType.SPEED_BOOST));
		Assert.Equal(50, UserCollection.Instance.CurrentMoney);
		// The last argument compares to 4 decimal places.
		Assert.Equal(0.18f, PlayerControl.Instance.MovementAnimationDuration, 4);

		// The next level costs 250: the last 50 orbs go in, then the money widget shakes.
		Hold(tile, 3f);
		// This hold starts with no orbs left, so nothing more is invested and the total stays at
		// 150.
		Hold(tile, 3f);
		Assert.Equal(150, LongRunProgression.GetInvestedAmount(LongRunBonusType.SPEED_BOOST));
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		// Progress counts within the current level: 150 invested minus the 100 of level 1 gives 50
		// of the 250 needed for the next.
		Assert.Equal("50/250", tile.ProgressText.text);
		Assert.Equal(restY, tile.transform.localPosition.y); // the tile bobs while held, and rests again on release

		// After Restart the investment, the money and the speed bonus must all be read back from
		// saved data.
		Restart();
		Assert.Equal(150, LongRunProgression.GetInvestedAmount(LongRunBonusType.SPEED_BOOST));
		Assert.Equal(0, UserCollection.Instance.CurrentMoney);
		Assert.Equal(0.18f, PlayerControl.Instance.MovementAnimationDuration, 4);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void OrbsRunningOutShortOfTheLevelLevelNothingUp()
	{
		PlayerPrefs.SetInt("Money", 60);
		Boot(true);
		LongRunBonusDisplayer tile = OpenShop(LongRunBonusType.SPEED_BOOST);
		tile.OnPointerDown(null);
		for (int i = 0; i < 300 && UserCollection.Instance.CurrentMoney > 0; i++) Host.Step();
		Assert.Equal("60/100", tile.ProgressText.text);
		Assert.True(tile.IsActive);
		Assert.False(tile.LEVELUP.activeSelf);
	}

	[Fact]
	public void MaxedBonusesActInTheRunAndTakeNoMoreOrbs()
	{
		PlayerPrefs.SetInt("Money", 4000);
		Boot(true);
		// 850 per bonus is enough for the tile to read MAX.
		foreach (LongRunBonusType type in Bonuses) LongRunManager.AddToInvestedAmount(type, 850);
		// Both saves come before Restart so that the investments and the reduced money are
		// reloaded.
		LongRunProgression.Save();
		UserCollection.Instance.Save();
		Restart();
		LongRunBonusDisplayer tile = OpenShop(LongRunBonusType.CRITICAL_HIT);
		Assert.Equal("MAX", tile.LevelText.text);
		Hold(tile, 2f);
		// 4000 − 4 × 850 = 600: the investments were paid from the orbs, and holding the maxed
		// tile took none.
		Assert.Equal(600, UserCollection.Instance.CurrentMoney);
		// Lower than the 0.18 of level 1.
		Assert.Equal(0.14f, PlayerControl.Instance.MovementAnimationDuration, 4);

		// The magic chest, out of its cooldown, holds 30 more orbs.
		using (BinaryWriter cooldown = new BinaryWriter(File.Create(Path.Combine(DataPath, "dr.sec"))))
			cooldown.Write(System.DateTime.Now.AddMinutes(-1).ToBinary());
		// The cooldown written above ends a minute in the past, so the chest is built available;
		// after one step it must hold the daily amount plus the 30 of the maxed boost.
		Pickable_DailyReward chest = GameContent.Build.Add<Pickable_DailyReward>("Magic Chest", null);
		chest.gameObject.AddComponent<BoxCollider>();
		Host.Step();
		Assert.Equal(GameConstants.DailyReward_Amounts + 30, chest.OrbsInChest);

		// Leaves the shop and starts a session so that the bonuses can act in the run.
		UIGameplayController.Instance.ShowPreviousScreen();
		GameManager.Instance.StartSession();
		Host.Run(1f);

		// A kill may set off a critical bomb (30 %).
		for (int i = 0; i < 100 && Object.FindObjectOfType<Bomb>() == null; i++)
		{
			// Each try puts a guard with a sight field at z 6, waits half a second and kills it,
			// for up to 100 kills; the loop stops as soon as any Bomb exists, since the critical
			// bomb comes only by chance.
			Enemy guard = GameContent.Build.Add<Enemy>("Guard", null);
			GameContent.Build.Add<DetectionField>("Sight", guard.transform);
			guard.transform.position = GameContent.Build.Case(0, 0, 6);
			Host.Run(0.5f);
			guard.TryKill();
		}
		Assert.NotNull(Object.FindObjectOfType<Bomb>());

		// Seen with a roll within the second chance (30 %): a smoke bomb instead of the game over.
		int seed = 0;
		// Tries seeds from 1 upward until the first Range(1, 100) roll after seeding is at most
		// 30, then reseeds with that seed so the next roll of that kind repeats the same value.
		do Random.InitState(++seed); while (Random.Range(1, 100) > 30);
		Random.InitState(seed);
		PlayerControl.Instance.Detected();
		Assert.False(GameManager.Instance.GameIsOver);
		Assert.Contains("with treshold 30", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
