using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 3: the guards of the run. The first spawned section has a guard walking x -3 between its rows
/// 3 and 7, seeing two cases ahead.
/// </summary>
public class GuardsTest : GameTest
{
	TrackingEvent killed, detected;

	Enemy Guard { get { return FirstSpawned.GetComponentInChildren<Enemy>(); } }

	void Play()
	{
		typeof(GridSound).GetField("OnSoundPlay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Boot(true);
		EventManager.Instance.Listen(EventType.KILL_ENEMY, e => killed = e);
		EventManager.Instance.Listen(EventType.DETECTED, e => detected = e);
		GameManager.Instance.StartSession();
		Host.Run(1f);
	}

	/// <summary>Walks up line x from the start to z, then waits for the guard to come level.</summary>
	void MeetGuardFromTheSide(int x, int z)
	{
		for (int i = 0; i > x; i--) Swipe(-300, 0);
		while (PlayerControl.CachedGridCase.z < z) Swipe(0, 300);
		for (int i = 0; i < 300 && (int)Guard.CurrentGridCase.z != z; i++) Host.Step();
	}

	[Fact]
	public void AGuardPatrolsAndSeesThePlayerWalkingIntoItsSight()
	{
		Play();
		Assert.NotEqual(FirstSpawnedZ + 4, (int)Guard.CurrentGridCase.z);

		WalkIntoTheFirstGuardsSight();

		Assert.True(GameManager.Instance.GameIsOver);
		Assert.NotNull(detected);
		Assert.True(FXManager.Instance.cage.activeSelf);
		Assert.Equal((int)PanelName.Continue, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ABackstabFromTheSideKillsDropsAnOrbAndSlowsTime()
	{
		GameConstants.OrbOnKillPercentage = 100;
		try
		{
			Play();
			MeetGuardFromTheSide(-2, FirstSpawnedZ + 3);
			Swipe(-300, 0);

			Assert.Equal(EnemyState.DEAD, Guard.CurrentState);
			Assert.Equal(EnemyType.NORMAL, ((TE_EnemyKilledEvent)killed).GetEnemyType());
			Assert.False(((TE_EnemyKilledEvent)killed).GetDashingStatus());
			Assert.Equal(-3, (int)PlayerControl.CachedGridCase.x);
			Assert.NotNull(GameObject.Find("Orb Score(Clone)"));
			Assert.True(Time.timeScale < 1f);
			Assert.False(GameManager.Instance.GameIsOver);
			Assert.Equal(0, Host.ExceptionCount);
		}
		finally { GameConstants.OrbOnKillPercentage = 30; }
	}

	[Fact]
	public void ADashThroughAGuardKillsIt()
	{
		Play();
		MeetGuardFromTheSide(-1, FirstSpawnedZ + 3);
		PlayerControl.Instance.DashLeft();
		Host.Run(0.5f);

		Assert.Equal(EnemyState.DEAD, Guard.CurrentState);
		Assert.True(((TE_EnemyKilledEvent)killed).GetDashingStatus());
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ArmourStopsABackstabButNotABomb()
	{
		Play();
		Enemy guard = Guard;
		guard.m_EnemyType = EnemyType.ARMORED;
		Assert.False(guard.TryKill());

		GameObject bomb = (GameObject)Object.Instantiate(Resources.Load("Bomb"), guard.transform.position + new Vector3(0, 0, 18), Quaternion.identity);
		bomb.GetComponent<Bomb>().Detonate();

		Assert.Equal(EnemyState.DEAD, guard.CurrentState);
		Assert.Equal(EnemyState.NORMAL, MapManager.Instance.EntireMap[MapManager.Instance.FirstSections.Count + 1].GetComponentInChildren<Enemy>().CurrentState);
	}

	[Fact]
	public void AGuardHearsASoundWithinItsLoudnessAndGoesToLook()
	{
		Play();
		Enemy guard = Guard;
		Vector3 near = guard.CurrentGridCase + new Vector3(-1, 0, -4);
		GridSound.MakeSound(SoundLoudness.LOW, near);
		Assert.Equal(EnemyState.NORMAL, guard.CurrentState);

		GridSound.MakeSound(SoundLoudness.MEDIUM, near);

		Assert.Equal(EnemyState.SUSPICIOUS, guard.CurrentState);
		Assert.Contains(guard.PatrolSteps, s => s.RemoveStepOnArrivel && s.CurrentGridCase == near);
		Host.Run(8f);
		Assert.DoesNotContain(guard.PatrolSteps, s => s.RemoveStepOnArrivel);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
