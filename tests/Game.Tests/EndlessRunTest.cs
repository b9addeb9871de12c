using UnityEngine;
using Xunit;

/// <summary>Job 2: the endless run, as the player plays it.</summary>
public class EndlessRunTest : GameTest
{
	static int Z { get { return (int)PlayerControl.CachedGridCase.z; } }

	void Play()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
	}

	[Fact]
	public void TapStepsHoldDashesAndSectionsSpawnAheadAndClearBehind()
	{
		Play();
		Host.Touch(540, 900); Host.Step(); Host.Release(); Host.Run(0.5f);
		Assert.Equal(4, Z);
		Host.Touch(540, 900); Host.Run(1.3f); Host.Release(); Host.Run(0.6f);
		Assert.Equal(6, Z);

		for (int i = 0; i < 50; i++) Swipe(0, 300);

		Assert.Equal(56, Z);
		Assert.Equal(53, GameManager.Instance.CurrentScore);
		Assert.Null(MapManager.Instance.EntireMap[0]);
		Assert.Null(MapManager.Instance.EntireMap[1]);
		Assert.True(MapManager.Instance.CurrentMapLength > Z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES);
		Assert.True(ThemeManager.Instance.m_BackgroundGO[0].activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SwipesPastTheEdgeStopOnTheLastCase()
	{
		Play();
		for (int i = 0; i < 6; i++) Swipe(300, 0);

		Assert.Equal(MapSection.AmplitudeX / 2, (int)PlayerControl.CachedGridCase.x);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void GamepadModeMovesTowardTheHeldQuarter()
	{
		UserConfig.SetGamepadButtons(true);
		try
		{
			Play();
			Host.Touch(540, 1500); Host.Run(1f); Host.Release(); Host.Run(0.5f);
			Assert.True(Z > 4);
			int z = Z;
			Host.Touch(1000, 480); Host.Step(); Host.Release(); Host.Run(0.5f);
			Assert.Equal(1, (int)PlayerControl.CachedGridCase.x);
			Assert.Equal(z, Z);
		}
		finally { UserConfig.SetGamepadButtons(false); }
	}

	[Fact]
	public void ARebuiltSectionKeepsItsOffsetInCases()
	{
		Play();
		MapSection section = MapManager.Instance.EntireMap[1];
		section.InitializeHeightMapAndStaticMapAndActiveMovables();

		Assert.Equal(10, section.GlobalMapOffset);
		Assert.Equal(CaseType.FREE, MapManager.Instance.GetCaseType(0, 0, 12));
		Assert.Equal(0f, MapManager.Instance.GetCaseHeight(0, 0, 12));
	}
}
