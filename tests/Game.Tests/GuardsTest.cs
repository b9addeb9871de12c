/*
 * Checks guards in a live run: patrols and sight, kills by backstab, dash and bomb, catching a
 * hidden player, hearing sounds, sight cleared along with its section, and the guard kinds of each
 * tier. Play clears GridSound's static OnSoundPlay by reflection so that handlers from an earlier
 * test's game are dropped, boots, keeps the last KILL_ENEMY and DETECTED events in fields, then
 * starts a session. PlayTiers lowers the section counts so that the harder tiers arrive early,
 * forces rivers, and restores each changed static in finally. Watch steps frames and runs a check
 * after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Job 3: the guards of the run. The first spawned section has a guard walking x -3 between its rows
/// 3 and 7, seeing two cases ahead; the MEDIUM, HARD and EXTREME sections hold the other kinds.
/// </summary>
public class GuardsTest : GameTest
{
	/// <summary>
	/// The last event of each kind since Play; each stays null until one fires.
	/// </summary>
	TrackingEvent killed, detected;

	/// <summary>
	/// The guard of the first spawned section, the one the first tests meet.
	/// </summary>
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
		// x is 0 or below: one swipe left per case, so x -2 takes two swipes.
		for (int i = 0; i > x; i--) Swipe(-300, 0);
		while (PlayerControl.CachedGridCase.z < z) Swipe(0, 300);
		// Waits up to 300 frames until the guard's row equals z, so that it stands level with the
		// player, on the next lane.
		for (int i = 0; i < 300 && (int)Guard.CurrentGridCase.z != z; i++) Host.Step();
	}

	[Fact]
	public void AGuardPatrolsAndSeesThePlayerWalkingIntoItsSight()
	{
		Play();
		Assert.NotEqual(FirstSpawnedZ + 4, (int)Guard.CurrentGridCase.z);

		WalkIntoTheFirstGuardsSight();

		// Being seen ends the run, shows the cage and brings up the Continue screen.
		Assert.True(GameManager.Instance.GameIsOver);
		Assert.NotNull(detected);
		Assert.True(FXManager.Instance.cage.activeSelf);
		Assert.Equal((int)PanelName.Continue, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ABackstabFromTheSideKillsDropsAnOrbAndSlowsTime()
	{
		// Orb drop forced to 100% so that the orb check below holds; finally sets it back to 30.
		GameConstants.OrbOnKillPercentage = 100;
		try
		{
			Play();
			// Level with the guard from x -2 at row +3, then a swipe left into its case at x -3
			// kills it from the side and moves the player onto it.
			MeetGuardFromTheSide(-2, FirstSpawnedZ + 3);
			Swipe(-300, 0);

			Assert.Equal(EnemyState.DEAD, Guard.CurrentState);
			Assert.Equal(EnemyType.NORMAL, ((TE_EnemyKilledEvent)killed).GetEnemyType());
			Assert.False(((TE_EnemyKilledEvent)killed).GetDashingStatus());
			Assert.Equal(-3, (int)PlayerControl.CachedGridCase.x);
			Assert.NotNull(GameObject.Find("Orb Score(Clone)"));
			// A kill slows time, read here as a timeScale below 1.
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
		// From x -1, a dash left passes through the guard on x -3 and kills it; the kill event
		// records the dash.
		PlayerControl.Instance.DashLeft();
		Host.Run(0.5f);

		Assert.Equal(EnemyState.DEAD, Guard.CurrentState);
		Assert.True(((TE_EnemyKilledEvent)killed).GetDashingStatus());
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AGuardWalkingOntoAHiddenPlayerCatchesIt()
	{
		Play();
		int z = FirstSpawnedZ + 6;
		Swipe(-300, 0); Swipe(-300, 0);
		while (PlayerControl.CachedGridCase.z < z) Swipe(0, 300);
		// Waits until the guard is one row past the player, at z + 1, with a y angle of 0, so that
		// a step left puts the player on its lane behind it.
		for (int i = 0; i < 600 && !(Guard.CurrentGridCase.z == z + 1 && Guard.transform.eulerAngles.y == 0); i++) Host.Step();
		// Morphed into a bush, the player steps onto the lane behind the guard, which turns and walks into it.
		PlayerControl.Instance.TriggerSpecialAbility();
		Swipe(-300, 0);
		Host.Run(4f);

		// Walked onto while hidden, the player is still detected; the guard is unharmed and no
		// kill is counted.
		Assert.True(GameManager.Instance.GameIsOver);
		Assert.NotNull(detected);
		Assert.Equal(EnemyState.NORMAL, Guard.CurrentState);
		Assert.Equal(0, PlayerPrefs.GetInt("TotalGuardKiled", 0));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AGuardTurningRoundStillSeesTheCaseInFrontOfIt()
	{
		Play();
		int z = FirstSpawnedZ + 5;
		Swipe(-300, 0); Swipe(-300, 0);
		while (PlayerControl.CachedGridCase.z < z + 1) Swipe(0, 300);
		// Waits until the guard is on row z with a y angle of 0 and no LeanTween running on it, so
		// that it stands still facing the case at z + 1 that the player steps onto.
		for (int i = 0; i < 600 && !(Guard.CurrentGridCase.z == z && Guard.transform.eulerAngles.y == 0 && !LeanTween.isTweening(Guard.gameObject)); i++) Host.Step();
		// A step left, in front of the guard: as it lands, the guard starts turning round to a sound behind it.
		Host.Touch(540, 900); Host.Step();
		// Frames of 1/300 s instead of whole steps, so that the sound below is made on the frame
		// the player reaches case x -3.
		Host.Drag(240, 900); Host.Step(1f / 300);
		Host.Release();
		for (int i = 0; i < 100 && PlayerControl.Instance.transform.position.x > GridElement.GetRealWorldPositionFromGridCase(-3, 0, z).x; i++) Host.Step(1f / 300);
		// A MEDIUM sound two rows behind the guard makes it turn round while the player is in
		// front of it.
		GridSound.MakeSound(SoundLoudness.MEDIUM, Guard.CurrentGridCase + new Vector3(0, 0, -2));
		for (int i = 0; i < 30; i++) Host.Step(1f / 300);

		// The player ends on the case in front of the guard and the run is over: turning round
		// does not blind the guard to that case.
		Assert.Equal(new Vector3(-3, 0, z + 1), PlayerControl.CachedGridCase);
		Assert.True(GameManager.Instance.GameIsOver);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AGuardHearsASoundWithinItsLoudnessAndGoesToLook()
	{
		Play();
		Enemy guard = Guard;
		// The same case, (-1, 0, -4) from the guard, is out of reach of a LOW sound, so the state
		// stays NORMAL, but within reach of a MEDIUM one.
		Vector3 near = guard.CurrentGridCase + new Vector3(-1, 0, -4);
		GridSound.MakeSound(SoundLoudness.LOW, near);
		Assert.Equal(EnemyState.NORMAL, guard.CurrentState);

		GridSound.MakeSound(SoundLoudness.MEDIUM, near);

		Assert.Equal(EnemyState.SUSPICIOUS, guard.CurrentState);
		// The heard case is added as a patrol step that is removed on arrival; 8 s later no such
		// step is left.
		Assert.Contains(guard.PatrolSteps, s => s.RemoveStepOnArrivel && s.CurrentGridCase == near);
		Host.Run(8f);
		Assert.DoesNotContain(guard.PatrolSteps, s => s.RemoveStepOnArrivel);

		// Heard while the guard waits on a step of its patrol, a sound still sends it there.
		for (int i = 0; i < 600 && !guard.IsInvoking("ArrivedAtCurrentDestination"); i++) Host.Step();
		near = guard.CurrentGridCase + new Vector3(-1, 0, -2);
		GridSound.MakeSound(SoundLoudness.MEDIUM, near);
		bool reached = false;
		// reached stays true once the guard has stood on the case in any frame of the 8 s.
		Watch(8f, () => reached |= guard.CurrentGridCase == near);
		Assert.True(reached);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AClearedSectionsSightNoLongerWatchesThePlayer()
	{
		Play();
		// Read before the walk, inactive cases included, so the cases can be checked once the
		// section is gone.
		DetectionFieldCase[] sight = Guard.m_FieldOfDetection.GetComponentsInChildren<DetectionFieldCase>(true);
		// Fifty rows past the section's start, so that the section is cleared behind the player.
		int end = FirstSpawnedZ + 50;
		while (PlayerControl.CachedGridCase.z < end) Swipe(0, 300);
		Host.Run(3f);

		// A destroyed Unity object compares equal to null through Unity's operator, so every
		// detection case has been destroyed.
		Assert.All(sight, c => Assert.True(c == null));
		// Reads PlayerControl's static OnPlayerMovement by reflection; ReferenceEquals compares
		// the objects themselves, since == would call every destroyed case null, so no handler
		// left in the list may belong to a cleared case.
		Delegate moved = (Delegate)typeof(PlayerControl).GetField("OnPlayerMovement", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.DoesNotContain(moved.GetInvocationList(), d => sight.Any(c => ReferenceEquals(c, d.Target)));
		Assert.Equal(0, Host.ExceptionCount);
	}

	/// <summary>
	/// A run whose tiers come early (easy, medium, hard sections before each transition): the first
	/// transition on z 20, the tier after it from z 30 on; rivers run wherever they may.
	/// </summary>
	void PlayTiers(int easy, int medium, int hard, Action play)
	{
		// The three section counts and the river percentage are saved so that finally can restore
		// them.
		int[] counts = { GameConstants.SectionCountEASY, GameConstants.SectionCountMEDIUM, GameConstants.SectionCountHARD };
		float river = MapSectionCollection.StartRiverPercentage;
		GameConstants.SectionCountEASY = easy; GameConstants.SectionCountMEDIUM = medium; GameConstants.SectionCountHARD = hard;
		MapSectionCollection.StartRiverPercentage = 100;
		try
		{
			Play();
			play();
		}
		finally
		{
			GameConstants.SectionCountEASY = counts[0]; GameConstants.SectionCountMEDIUM = counts[1]; GameConstants.SectionCountHARD = counts[2];
			MapSectionCollection.StartRiverPercentage = river;
		}
	}

	static MapSection SectionOn(int z) { return MapManager.Instance.GetMapSectionForZ(z); }

	static T Kind<T>(int z) where T : Enemy { return SectionOn(z).GetComponentInChildren<T>(true); }

	/// <summary>
	/// Single fails the test unless the section holds exactly one ARMORED guard.
	/// </summary>
	static Enemy Armoured(int z) { return SectionOn(z).GetComponentsInChildren<Enemy>(true).Single(e => e.m_EnemyType == EnemyType.ARMORED); }

	/// <summary>
	/// A guard counts as seeing while any case of its detection field, inactive ones included in
	/// the search, is active in the hierarchy.
	/// </summary>
	static bool Sees(Enemy guard) { return guard.m_FieldOfDetection.GetComponentsInChildren<DetectionFieldCase>(true).Any(c => c.gameObject.activeInHierarchy); }

	/// <summary>Runs seconds of frames, calling check after each.</summary>
	static void Watch(float seconds, Action check)
	{
		// seconds * 30 steps, each followed by the check: 8 s gives 240 steps.
		for (int i = 0; i < seconds * 30; i++) { Host.Step(); check(); }
	}

	[Fact]
	public void EachTierHoldsItsKindsOfGuardAndNoneSeesTheShopsLane()
	{
		// Transition, MEDIUM (z 30), transition, HARD (z 50), transition, EXTREME (z 70), walked along x -2.
		PlayTiers(0, 2, 2, () =>
		{
			// Two swipes left to x -2, then up to row 80, with at most 80 swipes.
			Swipe(-300, 0); Swipe(-300, 0);
			for (int i = 0; i < 80 && PlayerControl.CachedGridCase.z < 80; i++) Swipe(0, 300);

			// Tiers are read at z 30, 50 and 70, and each tier's guard kinds are compared by type
			// name, in hierarchy order with inactive ones included; GameIsOver false means none of
			// them saw the player along x -2.
			Assert.Equal(new[] { SectionType.MEDIUM, SectionType.HARD, SectionType.EXTREME }, new[] { 30, 50, 70 }.Select(z => SectionOn(z).m_SectionType));
			Assert.Equal(new[] { "EnemyArmadillo", "EnemyNarcoleptic", "EnemyChest", "EnemyWater" }, SectionOn(30).GetComponentsInChildren<Enemy>(true).Select(e => e.GetType().Name));
			Assert.Equal(new[] { "Enemy", "EnemyShinobi", "EnemyStatue", "EnemyWater" }, SectionOn(50).GetComponentsInChildren<Enemy>(true).Select(e => e.GetType().Name));
			Assert.Equal(new[] { "Enemy", "EnemyCrow", "EnemyWatchtower" }, SectionOn(70).GetComponentsInChildren<Enemy>(true).Select(e => e.GetType().Name));
			Assert.False(GameManager.Instance.GameIsOver);
			Assert.Equal(0, Host.ExceptionCount);
		});
	}

	[Fact]
	public void MediumsGuardsSeeOnlyStandingAwakeOrOpen()
	{
		PlayTiers(0, 15, 15, () =>
		{
			EnemyArmadillo armadillo = Kind<EnemyArmadillo>(30);
			EnemyNarcoleptic narcoleptic = Kind<EnemyNarcoleptic>(30);
			EnemyChest chest = Kind<EnemyChest>(30);
			for (int i = 0; i < 5; i++) Swipe(0, 300);
			bool rolled = false, lookedStanding = false, napped = false;
			Watch(20f, () =>
			{
				// In every frame the armadillo shows exactly one body, rolled or standing.
				Assert.NotEqual(armadillo.bodyRolled.activeSelf, armadillo.bodyStanding.activeSelf);
				// It may see only while standing; the final assert also requires that it was seen
				// rolled, that it saw at least once, and that the narcoleptic slept at least once
				// without seeing.
				if (Sees(armadillo)) { Assert.True(armadillo.bodyStanding.activeSelf); lookedStanding = true; }
				rolled |= armadillo.bodyRolled.activeSelf;
				if (narcoleptic.Sleeping) { Assert.False(Sees(narcoleptic)); napped = true; }
				// The chest does not see during these 20 s, but once the player is at z 34 and a
				// second has passed, it does.
				Assert.False(Sees(chest));
			});
			Assert.True(rolled && lookedStanding && napped);

			for (int i = 0; i < 40 && PlayerControl.CachedGridCase.z < 34; i++) Swipe(0, 300);
			Host.Run(1f);
			Assert.True(Sees(chest));
			Assert.Equal(0, Host.ExceptionCount);
		});
	}

	/// <summary>Two steps, the second swiped as soon as the first is lifted.</summary>
	static void TwoQuickSteps(float dy1, float dy2)
	{
		// The second touch starts one frame after the first release, without the half second that
		// Swipe waits.
		Host.Touch(540, 900); Host.Step(); Host.Drag(540, 900 + dy1); Host.Step(); Host.Release(); Host.Step();
		Host.Touch(540, 900); Host.Step(); Host.Drag(540, 900 + dy2); Host.Step(); Host.Release();
	}

	[Fact]
	public void TheMimicChestLooksOpenOnlyWhileItSeesThoughThePlayerStepsOutAndBackQuickly()
	{
		// Sets SlowTime as the special ability for this test only; finally clears it.
		Environment.SetEnvironmentVariable("GAME_SPECIAL_ABILITY", "SlowTime");
		try
		{
			PlayTiers(0, 15, 15, () =>
			{
				EnemyChest chest = Kind<EnemyChest>(30);
				while (PlayerControl.CachedGridCase.z < 33) Swipe(0, 300);
				// In slow time the player's steps out of the chest's range (z 32) and back come within its lid's turns.
				PlayerControl.Instance.TriggerSpecialAbility();
				Host.Run(0.5f);
				// A step down and at once back up: the chest ends up seeing, its head open and not
				// ajar.
				TwoQuickSteps(-300, 300);
				Host.Run(1f);
				Assert.True(Sees(chest) && chest.m_Open_Head.activeSelf && !chest.m_Ajar_Head.activeSelf);

				// One row down, then a quick step up and back down: after 2 s, the chest neither
				// sees nor shows its open head, and its head is ajar.
				Swipe(0, -300);
				Host.Run(0.5f);
				TwoQuickSteps(300, -300);
				Host.Run(2f);
				Assert.False(Sees(chest) || chest.m_Open_Head.activeSelf || !chest.m_Ajar_Head.activeSelf);
				Assert.Equal(0, Host.ExceptionCount);
			});
		}
		finally { Environment.SetEnvironmentVariable("GAME_SPECIAL_ABILITY", null); }
	}

	[Fact]
	public void DeadGuardsStayDownWhateverTheKeys()
	{
		PlayTiers(0, 15, 15, () =>
		{
			EnemyArmadillo armadillo = Kind<EnemyArmadillo>(30);
			EnemyChest chest = Kind<EnemyChest>(30);
			while (PlayerControl.CachedGridCase.z < 33) Swipe(0, 300);
			// A bomb placed at the player, with BlastRadius 20, is detonated to kill both the
			// armadillo and the chest.
			GameObject bomb = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity);
			bomb.GetComponent<Bomb>().BlastRadius = 20;
			bomb.GetComponent<Bomb>().Detonate();
			Host.Run(1f);
			Assert.Equal(EnemyState.DEAD, armadillo.CurrentState);
			Assert.Equal(EnemyState.DEAD, chest.CurrentState);

			// After the deaths, Space and O are pressed, and for 10 s the armadillo's standing
			// body must not change and the chest must not see.
			bool standing = armadillo.bodyStanding.activeSelf;
			Host.PressKey(KeyCode.Space);
			Host.PressKey(KeyCode.O);
			Watch(10f, () =>
			{
				Assert.Equal(standing, armadillo.bodyStanding.activeSelf);
				Assert.False(Sees(chest));
			});
			Assert.Equal(0, Host.ExceptionCount);
		});
	}

	[Fact]
	public void HardsGuardsMoveTheirOwnWay()
	{
		// No EASY and no MEDIUM sections, so z 30 falls in a HARD section and Kind finds its
		// guards there.
		PlayTiers(0, 0, 15, () =>
		{
			EnemyStatue statue = Kind<EnemyStatue>(30);
			EnemyShinobi shinobi = Kind<EnemyShinobi>(30);
			EnemyWater water = Kind<EnemyWater>(30);
			// Counts UNDERWATER events, which must stay at 0 even though the water guard moves
			// between water and ground.
			int dives = 0;
			EventManager.Instance.Listen(EventType.UNDERWATER, e => dives++);
			for (int i = 0; i < 6; i++) Swipe(0, 300);
			Vector3 statueOn = statue.CurrentGridCase;
			bool shinobiAway = false, inWater = false, onGround = false;
			Watch(12f, () =>
			{
				// The statue never moves while the player stands still, and the shinobi is only
				// ever on row 31 or 36.
				Assert.Equal(statueOn, statue.CurrentGridCase);
				Assert.Contains((int)shinobi.CurrentGridCase.z, new[] { 31, 36 });
				shinobiAway |= shinobi.CurrentGridCase.z == 36;
				// The water guard stands only on FREE or WATER cases, and must be seen on each of
				// them at least once.
				CaseType under = MapManager.Instance.GetCaseType(water.CurrentGridCase);
				Assert.Contains(under, new[] { CaseType.FREE, CaseType.WATER });
				inWater |= under == CaseType.WATER;
				onGround |= under == CaseType.FREE;
			});
			Assert.True(shinobiAway && inWater && onGround);
			Assert.Equal(0, dives);

			int steps = 0;
			// Eight swipes up: the statue moves at most one row per player step, and at least four
			// rows in all.
			for (int i = 0; i < 8; i++)
			{
				float z = statue.CurrentGridCase.z;
				Swipe(0, 300);
				Assert.InRange(Mathf.Abs(statue.CurrentGridCase.z - z), 0, 1);
				steps += (int)Mathf.Abs(statue.CurrentGridCase.z - z);
			}
			Assert.True(steps >= 4);
			Assert.Equal(0, Host.ExceptionCount);
		});
	}

	[Fact]
	public void ExtremesGuardsSurviveAStabAndOnlyTheCrowABomb()
	{
		PlayTiers(0, 0, 0, () =>
		{
			Enemy armoured = Armoured(30);
			EnemyCrow crow = Kind<EnemyCrow>(30);
			EnemyWatchtower watchtower = Kind<EnemyWatchtower>(30);
			for (int i = 0; i < 6; i++) Swipe(0, 300);
			var crowWalked = new HashSet<CaseType>();
			var headTurned = new HashSet<int>();
			Watch(15f, () =>
			{
				crowWalked.Add(MapManager.Instance.GetCaseType(crow.CurrentGridCase));
				// The head angle is rounded and taken mod 360, so that 0 and 180 can be looked for
				// among the angles seen.
				headTurned.Add(Mathf.RoundToInt(watchtower.head.transform.eulerAngles.y) % 360);
			});
			// Superset: within the 15 s the crow stood at least once on each of the four case
			// types.
			Assert.Superset(new HashSet<CaseType> { CaseType.FREE, CaseType.HIDING_SPOT, CaseType.WATER, CaseType.BREAKABLE }, crowWalked);
			Assert.Superset(new HashSet<int> { 0, 180 }, headTurned);

			// TryKill fails on the armoured guard, the crow and the watchtower alike.
			Assert.False(armoured.TryKill());
			Assert.False(crow.TryKill());
			Assert.False(watchtower.TryKill());
			// No frame runs after Detonate, so the blast acts within the call: the armoured guard
			// and the watchtower die and the watchtower's rotation target is turned off, but the
			// crow stays NORMAL and logs that it can't be killed.
			GameObject bomb = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Bomb"), watchtower.transform.position, Quaternion.identity);
			bomb.GetComponent<Bomb>().BlastRadius = 20;
			bomb.GetComponent<Bomb>().Detonate();

			Assert.Equal(EnemyState.DEAD, armoured.CurrentState);
			Assert.Equal(EnemyState.DEAD, watchtower.CurrentState);
			Assert.False(watchtower.m_rotationTargetGO.activeSelf);
			Assert.Equal(EnemyState.NORMAL, crow.CurrentState);
			Assert.Contains("Crows can't be killed", Output);
			Assert.Equal(0, Host.ExceptionCount);
		});
	}
}
