/*
 * Checks daily and weekly challenges: how they are made and dated, how a run's events move them to
 * a win, that a reward is paid only once, and that they are saved and restored across a restart.
 * Progress fires one event that a challenge type counts, either through EventManager or through a
 * TEST key, then steps a frame so that key handlers run. The tests call it until IsWon, then look
 * in Output for the line that a win prints.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Job 11: two dailies and a weekly, progress from the run's events, reward once, saved, expiry.</summary>
public class ChallengesTest : GameTest
{
	/// <summary>The daily pool of ChallengesManager.PopulateChallengeTypeList.</summary>
	static readonly ChallengeType[] Pool = { ChallengeType.PickUpXPreciousItems, ChallengeType.KnockOutXEnemies, ChallengeType.DiveIntoWaterXTimes, ChallengeType.BlinkXTimes, ChallengeType.RunXCasesOnWater, ChallengeType.CollectXOrbs, ChallengeType.RetryXTimes, ChallengeType.ScoreX };

	/// <summary>One of the run's events that a challenge of that type counts (the TEST keys where they fire it).</summary>
	static void Progress(ChallengeType type)
	{
		// Any type not listed, ScoreX among them, presses V.
		switch (type)
		{
			case ChallengeType.PickupXChests: EventManager.Instance.FireEvent(EventType.PICKUP_CHEST); break;
			case ChallengeType.KnockOutXEnemies: Host.PressKey(KeyCode.K); break;
			case ChallengeType.DiveIntoWaterXTimes: EventManager.Instance.FireEvent(EventType.UNDERWATER); break;
			case ChallengeType.BlinkXTimes: EventManager.Instance.FireEvent(EventType.DASH); break;
			case ChallengeType.RunXCasesOnWater: EventManager.Instance.FireEvent(new TE_PlayerMovesEvent(Vector3.forward, CaseType.WATER)); break;
			case ChallengeType.CollectXOrbs: EventManager.Instance.FireEvent(EventType.PICKUP_ITEM); break;
			case ChallengeType.RetryXTimes: Host.PressKey(KeyCode.Keypad7); break;
			default: Host.PressKey(KeyCode.V); break;
		}
		// One frame so that a pressed key is handled before the next Progress or the next check.
		Host.Step();
	}

	[Fact]
	public void ChallengesAreMadeWonShownPaidOnceAndRestored()
	{
		Boot(true);
		ChallengesManager manager = ChallengesManager.Instance;
		Challenge daily = manager.Daily1;
		DateTime now = DateTime.Now;
		Assert.NotEqual(daily.type, manager.Daily2.type);
		// A daily expires at the next 4-hour boundary: at 13:25, 13 / 4 * 4 = 12 by integer
		// division, so 12:00 + 4 h = 16:00; at 22:10 it is 20:00 + 4 h, midnight of the next day.
		Assert.Equal(new DateTime(now.Year, now.Month, now.Day, now.Hour / 4 * 4, 0, 0).AddHours(4), daily.ExpirationDate);
		// The weekly ends on a Monday within the next seven days.
		Assert.Equal(DayOfWeek.Monday, manager.Weekly.ExpirationDate.DayOfWeek);
		Assert.InRange(manager.Weekly.ExpirationDate, now, now.AddDays(7));
		Assert.True(File.Exists(Path.Combine(DataPath, "chlngs.sec")));

		GameManager.Instance.StartSession();
		// At most 1000 events, stopping at the win; the win's log line is checked next.
		for (int i = 0; i < 1000 && !daily.IsWon; i++) Progress(daily.type);
		Assert.Contains("[Challenge] Won: " + daily.Description, Output);

		GameManager.Instance.Pause();
		Host.Run(1f);
		ChallengeDisplayer shown = PanelPauseMenu.Instance.ChallengeDisplayers[0];
		Assert.Equal(daily.Description, shown.DescriptionText.text);
		Assert.Equal(1f, shown.ProgressSlider.value);
		int money = UserCollection.Instance.CurrentMoney;
		// The won daily is claimed twice and the second displayer once, yet money rises by the won
		// daily's reward alone, so neither the repeated claim nor the other displayer's claim
		// pays.
		shown.TryObtainReward();
		shown.TryObtainReward();
		PanelPauseMenu.Instance.ChallengeDisplayers[1].TryObtainReward();
		Assert.Equal(money + daily.reward.money, UserCollection.Instance.CurrentMoney);

		// After the restart the daily comes back won and already paid: ObtainReward returns null
		// and money is unchanged.
		Restart();
		Challenge restored = ChallengesManager.Instance.Daily1;
		Assert.Equal(daily.Description, restored.Description);
		Assert.True(restored.IsWon);
		Assert.Null(restored.ObtainReward());
		Assert.Equal(money + daily.reward.money, UserCollection.Instance.CurrentMoney);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void EachDailyTypeIsLiveAtOnceProgressesFromItsEventsAndIsWonOnce()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		foreach (ChallengeType type in Pool)
		{
			// Two of a kind: the first one's win (it forgets its listeners) must not hide the event from the second.
			Challenge first = ChallengeFactory.CreateNewChallenge(type);
			Challenge second = ChallengeFactory.CreateNewChallenge(type);
			Assert.NotEqual(ChallengeType.UNDEFINED, first.type);
			// At most 100 events; the second challenge of the same type must be won by the same
			// events even though the first stops listening on its win.
			for (int i = 0; i < 100 && !first.IsWon; i++) Progress(first.type);
			Assert.True(first.IsWon, type.ToString());
			Assert.True(second.IsWon, type.ToString());
			// One more event after the win leaves progression at 1, to two decimals.
			Progress(first.type);
			Assert.Equal(1f, first.GetProgression(), 2);
			// The first claim gives a reward, the second gives null.
			Assert.NotNull(first.ObtainReward());
			Assert.Null(first.ObtainReward());
		}
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ExpiredDailiesAreReplacedAndARestoredChallengeCountsEachEventOnce()
	{
		Boot(true);
		ChallengesManager manager = ChallengesManager.Instance;
		Challenge weekly = manager.Weekly;
		float before = weekly.GetProgression();
		Progress(weekly.type);
		// The weekly's gain from one event, used below to prove that the restored weekly counts
		// each event once and not twice.
		float step = weekly.GetProgression() - before;
		ChallengeType[] replaced = { manager.Daily1.type, manager.Daily2.type };
		// Both dailies are dated to start 5 hours ago and last 4 hours, so they expired an hour
		// ago; the S key then saves them that way.
		manager.Daily1.SetDates(DateTime.Now.AddHours(-5), TimeSpan.FromHours(4));
		manager.Daily2.SetDates(DateTime.Now.AddHours(-5), TimeSpan.FromHours(4));
		// S saves the challenges to chlngs.sec, and one frame lets the key be handled before the
		// restart.
		Host.PressKey(KeyCode.S);
		Host.Step();

		Restart();
		manager = ChallengesManager.Instance;
		Assert.True(manager.Daily1.ExpirationDate > DateTime.Now && manager.Daily2.ExpirationDate > DateTime.Now);
		Assert.NotEqual(manager.Daily1.type, manager.Daily2.type);
		Assert.Equal(weekly.Description, manager.Weekly.Description);
		// The restored weekly keeps its earlier gain, then gains exactly one step per event.
		Assert.Equal(before + step, manager.Weekly.GetProgression(), 4);
		Progress(manager.Weekly.type);
		Assert.Equal(before + 2 * step, manager.Weekly.GetProgression(), 4);
		// The replaced dailies count no more: their events win only the live challenges.
		for (int i = 0; i < 200; i++) foreach (ChallengeType type in replaced) Progress(type);
		// Each win prints one line, so the number of lines equals the number of live challenges
		// won; a replaced daily that still counted would add a line.
		int won = new[] { manager.Daily1, manager.Daily2, manager.Weekly }.Count(c => c.IsWon);
		Assert.Equal(won, Regex.Matches(Output, @"\[Challenge\] Won: ").Count);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
