/*
 * Checks the endless run as a player plays it through touches: taps, holds and swipes moving the
 * player on the grid, sections spawning ahead and clearing behind, the camera following, obstacles
 * and the edge stopping moves, the theme fading between tiers, gamepad mode and where shops spawn.
 * Play boots past the tutorial, starts a session and lets a second of frames pass before any
 * input. The tests that change GameConstants or UserConfig restore them in finally, as those are
 * shared statics.
 */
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
		// A tap steps one row: z goes from 3 to 4.
		Host.Touch(540, 900); Host.Step(); Host.Release(); Host.Run(0.5f);
		Assert.Equal(4, Z);
		// A 1.3 s hold dashes: z goes from 4 to 6, two cases at once.
		Host.Touch(540, 900); Host.Run(1.3f); Host.Release(); Host.Run(0.6f);
		Assert.Equal(6, Z);

		// 50 swipes up from 6 give z 56, and a score of 53 = 56 - 3, one point for each row past
		// the start row 3.
		for (int i = 0; i < 50; i++) Swipe(0, 300);

		Assert.Equal(56, Z);
		Assert.Equal(53, GameManager.Instance.CurrentScore);
		// Sections 0 and 1, now far behind the player, have been cleared to null.
		Assert.Null(MapManager.Instance.EntireMap[0]);
		Assert.Null(MapManager.Instance.EntireMap[1]);
		// The map already reaches more than MAXIMUM_DEPTH_OF_FIELD_CASES rows past the player.
		Assert.True(MapManager.Instance.CurrentMapLength > Z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES);
		Assert.True(ThemeManager.Instance.m_BackgroundGO[0].activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void SlowSwipesAndLongTapsStepTheirWay()
	{
		Play();
		// Two slow swipes to the left, then two 0.2 s taps: x ends at -2 and z at 5 (3 + 2), so
		// each slow swipe and each long tap still counts as one step.
		for (int swipe = 0; swipe < 2; swipe++)
		{
			Host.Touch(540, 900); Host.Step();
			for (int i = 1; i <= 8; i++) { Host.Drag(540 - 30 * i, 900); Host.Step(); } // 30 px a frame
			Host.Release(); Host.Run(0.5f);
		}
		for (int tap = 0; tap < 2; tap++) { Host.Touch(540, 900); Host.Run(0.2f); Host.Release(); Host.Run(0.5f); }
		Assert.Equal(new Vector3(-2, 0, 5), PlayerControl.CachedGridCase);
	}

	[Fact]
	public void TheCameraCatchesUpWithEachStepInTwiceItsTime()
	{
		Play();
		Transform camera = FollowGameObject.Instance.transform, player = PlayerControl.Instance.transform;
		// The z gap between player and camera at the start; after each step and 0.45 s, more than
		// the 0.4 s the camera takes to follow, the gap must be back to this value, to 3 decimals.
		float behind = player.position.z - camera.position.z;
		for (int i = 0; i < 3; i++)
		{
			Host.Touch(540, 900); Host.Step(); Host.Drag(540, 1200); Host.Step(); Host.Release();
			Host.Run(0.45f); // a step of 0.2 s, followed in 0.4 s
			Assert.Equal(behind, player.position.z - camera.position.z, 3);
		}
	}

	[Fact]
	public void ObstaclesStopTheSwipesIntoThemAndTheTallOneTheGuardsSight()
	{
		Play();
		// Four swipes left take x to -4, then the player goes up to the low obstacle's row, and
		// the swipe right into the obstacle leaves x at -4.
		for (int i = 0; i < 4; i++) Swipe(-300, 0);
		while (Z < FirstSpawnedZ + GameContent.Cases.LowObstacleZ) Swipe(0, 300);
		Swipe(300, 0);
		Assert.Equal(-4, (int)PlayerControl.CachedGridCase.x);

		// Behind the tall obstacle, on the guard's lane, past the end of its patrol.
		while (Z < FirstSpawnedZ + GameContent.Cases.ObstacleZ + 1) Swipe(0, 300);
		Swipe(300, 0);
		Swipe(0, -300);
		// The swipe down into the tall obstacle is stopped, so the player stays one row past it,
		// on x -3.
		Assert.Equal(new Vector3(-3, 0, FirstSpawnedZ + GameContent.Cases.ObstacleZ + 1), PlayerControl.CachedGridCase);
		// Twelve seconds there without being seen: the tall obstacle blocks the guard's sight.
		Host.Run(12f);
		Assert.False(GameManager.Instance.GameIsOver);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void TheTransitionSectionFadesToTheNextTiersTheme()
	{
		// With no EASY sections, the first spawned section is the transition to MEDIUM; finally
		// sets the count back to 10.
		GameConstants.SectionCountEASY = 0;
		try
		{
			Play();
			Assert.StartsWith("Transition to MEDIUM", FirstSpawned.name);
			Assert.Equal(MapThemes.NIGHT, MapManager.Instance.EntireMap[MapManager.Instance.FirstSections.Count + 1].m_SectionTheme);
			Light day = ThemeManager.Instance.m_Suns[0], night = ThemeManager.Instance.m_Suns[1];
			Assert.Equal(0f, night.intensity);

			while (Z < FirstSpawnedZ + 10) Swipe(0, 300);
			// Ten rows into the transition, both suns are at 0.625, half of night's 1.25; twenty
			// rows in, day is at 0 and night at 1.25.
			Assert.Equal(0.625f, day.intensity);
			Assert.Equal(0.625f, night.intensity);
			while (Z < FirstSpawnedZ + 20) Swipe(0, 300);
			Assert.Equal(0f, day.intensity);
			Assert.Equal(1.25f, night.intensity);
		}
		finally { GameConstants.SectionCountEASY = 10; }
	}

	[Fact]
	public void SwipesPastTheEdgeStopOnTheLastCase()
	{
		Play();
		// Six swipes right from x 0 go past the edge, and x stops at AmplitudeX / 2.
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
			// A hold at (540, 1500) moves the player more than one row from 3; a tap at (1000,
			// 480) then moves one case, to x 1, with z unchanged.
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
		// Rebuilding section 1's maps must keep its offset of 10, so case (0, 0, 12) in it still
		// reads FREE, with a height of 0.
		section.InitializeHeightMapAndStaticMapAndActiveMovables();

		Assert.Equal(10, section.GlobalMapOffset);
		Assert.Equal(CaseType.FREE, MapManager.Instance.GetCaseType(0, 0, 12));
		Assert.Equal(0f, MapManager.Instance.GetCaseHeight(0, 0, 12));
	}

	[Fact]
	public void ASecondRunSpawnsItsFirstShopAsEarlyAsTheFirstRun()
	{
		// Shops forced to 100% and set back in finally.
		int shop = GameConstants.ShopPercentage;
		GameConstants.ShopPercentage = 100;
		try
		{
			Play();
			MapManager.Instance.SpawnMultipleSections(); // as the teleport shop does
			GameManager.Instance.GameOver(true);
			Host.Run(1f);
			Object.FindObjectOfType<PanelGameOver>().Retry();
			Host.Run(3f);
			GameManager.Instance.StartSession();
			Host.Run(1f);
			MapManager.Instance.SpawnMultipleSections();

			// In the second run, after a game over, Retry and a new session, the section at
			// FirstSections.Count + 6 must be an EASY shop.
			Assert.StartsWith("Shop EASY", MapManager.Instance.EntireMap[MapManager.Instance.FirstSections.Count + 6].name);
		}
		finally { GameConstants.ShopPercentage = shop; }
	}
}
