using GameContent;
using UnityEngine;
using Xunit;

/// <summary>Job 10: each trap acts when the player steps on it, for a number of points scored.</summary>
public class TrapsTest : RunTest
{
	[Fact]
	public void EachTrapActsWhenThePlayerStepsOnIt()
	{
		StartRun();
		WalkTo(Traps.Lane, Traps.AlertZ);
		Assert.True(Enemy.OnAlert);
		Walk(0, Traps.BurningZ - Traps.AlertZ);
		Assert.True(Player.IsBurning);
		Walk(0, Traps.ConfusionZ - Traps.BurningZ);
		Assert.True(Player.IsConfused);
		Walk(0, Traps.SlowDownZ - Traps.ConfusionZ);
		Assert.True(Player.IsSlowedDown);
		Assert.Equal(3f, Player.MovementMultiplier);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TheAlarmEndsWithTheRunThatTookIt()
	{
		StartRun();
		WalkTo(Traps.Lane, Traps.AlertZ);
		Assert.True(Enemy.OnAlert);
		Player.Detected();
		Host.Run(1.5f);
		PanelContinue.Instance.RefuseContinue();
		Object.FindObjectOfType<PanelGameOver>().Retry();
		Host.Run(3f);
		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.False(Enemy.OnAlert);
	}

	[Fact]
	public void ConfusionSwapsLeftAndRightUntilFivePointsAreScored()
	{
		StartRun();
		WalkTo(Traps.Lane, Traps.ConfusionZ);
		Walk(-1, 0); // swiped left, goes right
		Assert.Equal(Traps.Lane + 1, (int)Player.CurrentGridCase.x);

		Walk(0, 4); // four rows: not yet
		Assert.True(Player.IsConfused);
		Walk(0, 1);
		Assert.False(Player.IsConfused);
	}

	[Fact]
	public void AConfusedSwipeHeldKeepsGoingTheSwappedWay()
	{
		StartRun();
		WalkTo(Traps.Lane, Traps.ConfusionZ);
		Host.Touch(540, 900); Host.Step();
		Host.Drag(240, 900); Host.Run(0.1f); // swiped left and held: right, and right again
		Host.Release(); Host.Run(0.5f);
		Assert.Equal(Traps.Lane + 2, (int)Player.CurrentGridCase.x);
	}

	[Fact]
	public void BurningStopsAfterFivePointsAndActsAgainWhenSteppedOnAgain()
	{
		StartRun();
		WalkTo(Traps.Lane, Traps.BurningZ);
		Walk(1, 5); // up the free lane beside: five new rows
		Assert.False(Player.IsBurning);
		Walk(0, -5);
		Walk(-1, 0); // back onto the trap
		Assert.True(Player.IsBurning);
	}
}
