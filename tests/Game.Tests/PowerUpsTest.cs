/*
 * Checks power-ups in a run. PickUp starts the run, counts pickup and use events, places the
 * chosen power-up on the first spot with Place, and walks onto it; Use tries the held power-up and
 * runs one second. Each test then checks one power-up: camo's hiding and its move countdown, two
 * camos in a row, the timer after camo ends, the clone handing control back, refusal during slow
 * motion, orb rain, the pow bomb, and speed's slow motion.
 */
using System.Linq;
using GameContent;
using UnityEngine;
using Xunit;

/// <summary>Job 8: a power-up spawns on its spot, is picked up, held, and used with its countdown.</summary>
public class PowerUpsTest : RunTest
{
	/// <summary>
	/// Event counters raised by the listeners PickUp attaches.
	/// </summary>
	int picked, used;

	/// <summary>Starts the run with the first section's spot holding the given power-up, and picks it up.</summary>
	void PickUp(PowerUpType type)
	{
		StartRun();
		EventManager.Instance.Listen(EventType.PICKUP_POWERUP, e => picked++);
		EventManager.Instance.Listen(EventType.USE_POWER_UP, e => used++);
		Place(0, type);
		WalkTo(Pickups.Lane, Pickups.PowerUpZ);
		Host.Run(1f);
	}

	/// <summary>Puts the given power-up on the n-th spot along the run (0: the first spawned section's).</summary>
	static void Place(int n, PowerUpType type)
	{
		// Spots are sorted by z so that n counts along the run; the existing PowerUp is destroyed
		// at once, before the new one is put in its place.
		PowerUpPlaceHolder spot = Object.FindObjectsOfType<PowerUpPlaceHolder>().OrderBy(p => p.transform.position.z).ElementAt(n);
		Object.DestroyImmediate(spot.GetComponent<PowerUp>());
		spot.ReplaceWithPowerUp(type, 12);
	}

	bool Use()
	{
		// One simulated second runs after the try so its effects show before the caller asserts.
		bool ok = PowerUpManager.Instance.TryUseAvailablePowerUp();
		Host.Run(1f);
		return ok;
	}

	[Fact]
	public void EverySpotHoldsAPowerUpThatThePlayerPicksHoldsAndUses()
	{
		StartRun();
		Assert.All(Object.FindObjectsOfType<PowerUpPlaceHolder>(), p => Assert.NotNull(p.GetComponent<PowerUp>()));
		EventManager.Instance.Listen(EventType.PICKUP_POWERUP, e => picked++);
		WalkTo(Pickups.Lane, Pickups.PowerUpZ);
		Host.Run(1f);
		PowerUp held = PowerUpManager.Instance.AvailablePowerUp;
		Assert.Equal(1, picked);
		// The held power-up is moved under the manager.
		Assert.Equal(PowerUpManager.Instance.transform, held.transform.parent);

		Assert.True(Use());
		Assert.Null(PowerUpManager.Instance.AvailablePowerUp);
		Assert.Contains("[Analytics] Use Power Up {Type=" + held.Type, Output);
		Assert.False(Use());
		Assert.Contains("No power up to use", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void CamoHidesThePlayerForItsMovesWithTheirCountdown()
	{
		PickUp(PowerUpType.PU_CAMO);
		Assert.True(Use());
		Assert.Equal(1, used);
		Assert.True(Player.IsHidden());
		// The countdown reads 11 after use, 8 after three moves, and the camo ends after nine
		// more.
		Assert.Equal("11", PowerUpTimer.Instance.m_Text.text);
		Walk(0, 3);
		Assert.Equal("8", PowerUpTimer.Instance.m_Text.text);
		Walk(0, 9);
		Assert.False(Player.IsHidden());
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ASecondCamoBeforeTheFirstEndsCountsEachMoveOnce()
	{
		PickUp(PowerUpType.PU_CAMO);
		Place(1, PowerUpType.PU_CAMO);
		Assert.True(Use());
		Walk(0, 10); // to the next section's spot, two moves before the end
		Host.Run(1f);
		Assert.True(Use());
		// After the second use, 7 moves leave 4 of 11, so each move is counted once and not by
		// both camos.
		Walk(0, 7);
		Assert.True(Player.IsHidden());
		Assert.Equal("4", PowerUpTimer.Instance.m_Text.text);
		Walk(0, 5);
		Assert.False(Player.IsHidden());
	}

	[Fact]
	public void AnEndedCamoLeavesTheTimerToTheNextPowerUp()
	{
		PickUp(PowerUpType.PU_CAMO);
		Place(1, PowerUpType.PU_SPEED);
		Assert.True(Use());
		Walk(0, 12); // the speed picked up on the way
		Assert.False(Player.IsHidden());
		Assert.True(Use());
		Host.Run(2f);
		// Over 30 steps the timer's x scale never drops below 1.
		for (int i = 0; i < 30; i++) { Host.Step(); Assert.True(PowerUpTimer.Instance.transform.localScale.x >= 1f); } // shown, not shrunk
	}

	[Fact]
	public void CloneTakesTheControlsThenThePlayerTakesItsPlace()
	{
		PickUp(PowerUpType.PU_CLONE);
		PlayerControl original = Player;
		Assert.True(Use());
		Assert.IsType<PlayerClone>(Player);
		// The clone appears one row ahead of the player.
		Assert.Equal(original.CurrentGridCase + Vector3.forward, Player.CurrentGridCase);
		Walk(1, 2);
		Vector3 cloneCase = Player.CurrentGridCase;

		// After 10 s the original is back in control, standing on the clone's last case, and a log
		// object is left; Unity adds "(Clone)" to instantiated names.
		Host.Run(10f);
		Assert.Same(original, Player);
		Assert.Equal(cloneCase, Player.CurrentGridCase);
		Assert.NotNull(GameObject.Find("Ninja Log(Clone)"));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void APowerUpNotReadyIsKeptAndItsButtonShakes()
	{
		PickUp(PowerUpType.PU_SPEED);
		// During slow motion the use is refused, the power-up is kept and its button is tweened.
		TimeManager.Instance.EnableSlowMo();
		Host.Run(1f);
		Assert.False(Use());
		Assert.NotNull(PowerUpManager.Instance.AvailablePowerUp);
		Assert.True(LeanTween.isTweening(Button_AvailablePowerUp.Instance.gameObject));

		TimeManager.Instance.DisableSlowMo();
		Host.Run(1f);
		Assert.True(Use());
	}

	[Fact]
	public void OrbRainDropsOrbsOnTheSection()
	{
		PickUp(PowerUpType.PU_MAKE_IT_RAIN);
		int orbs = Object.FindObjectsOfType<Pickable>().Length;
		Assert.True(Use());
		Assert.True(Object.FindObjectsOfType<Pickable>().Length > orbs);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void PowBlowsABombOnThePlayer()
	{
		PickUp(PowerUpType.PU_POW);
		string blast = null;
		// The handler records x, z and the radius; y is left out.
		Bomb.OnDetonation += (x, y, z, r) => blast = x + " " + z + " " + r;
		Assert.True(Use());
		// The bomb goes off on the player's case with a radius of 20.
		Assert.Equal(Pickups.Lane + " " + (FirstSpawnedZ + Pickups.PowerUpZ) + " 20", blast);
	}

	[Fact]
	public void SpeedQuickensThePlayerInSlowMotionForItsTime()
	{
		PickUp(PowerUpType.PU_SPEED);
		Assert.True(Use());
		// Speed sets the multiplier to 0.3 and slows the time scale; after 12 s both are back to
		// 1.
		Assert.Equal(0.3f, Player.PowerUpMultiplier);
		Assert.Equal(TimeManager.Instance.SlowedTimeScale, Time.timeScale);

		Host.Run(12f);
		Assert.Equal(1f, Player.PowerUpMultiplier);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
