using UnityEngine;

/// <summary>
/// The endless run started as the player starts it (Play), and walked by swipes: what the tests of
/// the run's pickups, power-ups, abilities and traps share. The player starts on case (0, 3).
/// </summary>
public abstract class RunTest : GameTest
{
	protected static PlayerControl Player { get { return PlayerControl.Instance; } }

	protected void StartRun()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
	}

	/// <summary>dx cases sideways (swipes left or right), then dz cases forward or back.</summary>
	protected static void Walk(int dx, int dz)
	{
		for (int i = 0; i < Mathf.Abs(dx); i++) Swipe(dx < 0 ? -300 : 300, 0);
		for (int i = 0; i < Mathf.Abs(dz); i++) Swipe(0, dz < 0 ? -300 : 300);
	}

	/// <summary>
	/// To case (x, z) of the first spawned section: forward along x 0 to its first row, across to
	/// lane x, up to z.
	/// </summary>
	protected static void WalkTo(int x, int z)
	{
		Walk(0, FirstSpawnedZ - (int)PlayerControl.CachedGridCase.z);
		Walk(x, z);
	}

	/// <summary>A tap on the screen where a world point shows.</summary>
	protected static void TapAt(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		Host.Touch(screen.x, screen.y); Host.Step();
		Host.Release(); Host.Step();
	}
}
