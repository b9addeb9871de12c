using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh game for each test: its own data folder, a reset engine and game statics, the scenes
/// registered as the start registers them.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Directory.CreateDirectory(DataPath);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		Host.Reset();
		UserCollection.Instance = null;
		LongRunProgression.ProgressionLoaded = false;
		GameConstants.InTutorial = false;
		GameConstants.MissionToLaunch = -1;
		Time.timeScale = 1f;
		GameContent.Scenes.Register();
		Console.SetOut(output);
	}

	/// <summary>What the game printed so far.</summary>
	protected string Output { get { return output.ToString(); } }

	/// <summary>Starts the game from the boot scene and runs until the gameplay scene is live.</summary>
	protected void Boot(bool tutorialDone)
	{
		if (tutorialDone) PlayerPrefs.SetInt("TutoDone", 1);
		Host.LoadScene(GameContent.Scenes.Boot);
		Host.Run(2f);
	}

	/// <summary>The first section spawned after the scene's first sections, and where it starts (z).</summary>
	protected static MapSection FirstSpawned { get { return MapManager.Instance.EntireMap[MapManager.Instance.FirstSections.Count]; } }
	protected static int FirstSpawnedZ { get { return FirstSpawned.GlobalMapOffset; } }

	/// <summary>Quits and starts the game again on the same data folder, as a restart does.</summary>
	protected void Restart()
	{
		Host.Quit();
		Host.Reset();
		UserCollection.Instance = null;
		LongRunProgression.ProgressionLoaded = false;
		GameContent.Scenes.Register();
		Boot(true);
	}

	/// <summary>
	/// Walks up the first guard's line (x -3) to the case under its patrol (rows 3 to 7 of the first
	/// spawned section) and waits there until the guard comes back towards it and sees the player.
	/// </summary>
	protected static void WalkIntoTheFirstGuardsSight()
	{
		for (int i = 0; i < 3; i++) Swipe(-300, 0);
		while (PlayerControl.CachedGridCase.z < FirstSpawnedZ + 1) Swipe(0, 300);
		for (int i = 0; i < 600 && !GameManager.Instance.GameIsOver; i++) Host.Step();
		Host.Run(1.5f);
	}

	/// <summary>A swipe: touch, move, lift, then the step's time.</summary>
	protected static void Swipe(float dx, float dy)
	{
		Host.Touch(540, 900); Host.Step();
		Host.Drag(540 + dx, 900 + dy); Host.Step();
		Host.Release(); Host.Step();
		Host.Run(0.5f);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Host.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		try { Directory.Delete(DataPath, true); } catch (IOException) { }
	}
}
