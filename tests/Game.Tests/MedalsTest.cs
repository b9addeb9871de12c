using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 12: the run's medals are earned from its events and MEDAL_EARNED is fired.</summary>
public class MedalsTest : GameTest
{
	readonly List<string> earned = new List<string>();

	void StartRun()
	{
		Boot(true);
		EventManager.Instance.Listen(EventType.MEDAL_EARNED, e => earned.Add(e.GetData<string>("medal_name")));
		GameManager.Instance.StartSession();
		Host.Run(1f);
	}

	[Fact]
	public void TheRunsKillsAndScoreEarnTheirMedals()
	{
		StartRun();
		for (int i = 0; i < 10; i++) { Host.PressKey(KeyCode.K); Host.Step(); }
		for (int i = 0; i < 11; i++) { Host.PressKey(KeyCode.V); Host.Step(); }

		// Speed Scorrer (50 points in 5 s) is earned again once its window refills.
		Assert.Equal(new[] { "Killing Machine 10", "Speed Scorrer", "Ghost ninja", "Speed Scorrer", "Wild Cat", "Where is The Loot ?" }, earned);
		Assert.Equal(earned.Distinct(), MedalsManager.Instance.obtainedMedals.Select(m => m.name));
		Assert.Contains("Earn medal : Killing Machine 10", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SpeedScorrerForgetsEveryPointOlderThanFiveSeconds()
	{
		StartRun();
		for (int i = 0; i < 4; i++) { Host.PressKey(KeyCode.V); Host.Step(); }
		Host.Run(6f);
		GameManager.Instance.AddScore(20); // 20 points in the last 5 s, not 50

		Assert.DoesNotContain("Speed Scorrer", earned);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AStolenValuableScoresAndCountsForTheThiefMedals()
	{
		StartRun();
		for (int i = 0; i < GameContent.Pickups.ValuableX; i++) Swipe(300, 0);
		while (PlayerControl.CachedGridCase.z < FirstSpawnedZ + GameContent.Pickups.ValuableZ) Swipe(0, 300);
		Host.Run(1f);

		Assert.Single(GameManager.Instance.CurrentSession.StolenItems);
		Assert.Equal((int)PlayerControl.CachedGridCase.z - 3 + 100, GameManager.Instance.CurrentScore);
		Assert.Equal(1, MedalsManager.Instance.runningMedals.OfType<M_StealXValuables>().Single().nbStolenValuables);
		// The theft started "Where is The Loot ?" over: 90 points more do not earn it.
		GameManager.Instance.AddScore(90);
		Assert.DoesNotContain("Where is The Loot ?", earned);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AChallengeWonOnTheSameEventHidesItFromNoMedal()
	{
		Boot(true);
		// Listens to the score before the run's medals; won by the same 101 points.
		Challenge challenge = ChallengeFactory.CreateNewChallenge(ChallengeType.ScoreX);
		EventManager.Instance.Listen(EventType.MEDAL_EARNED, e => earned.Add(e.GetData<string>("medal_name")));
		GameManager.Instance.StartSession();

		GameManager.Instance.AddScore(101);

		Assert.True(challenge.IsWon);
		Assert.Equal(new[] { "Ghost ninja", "Wild Cat", "Where is The Loot ?", "Speed Scorrer" }, earned);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
