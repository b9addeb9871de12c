/*
 * Checks the TEST keys and the debug tools: keys that fire events and save the challenges, Escape
 * going back through the stored screens, screens left during a slide, numbered screenshots, the
 * grid inspector and the gamepad widget. Press presses every key it is given within one frame and
 * then steps once, so combinations such as Shift with an arrow are seen together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 23: the TEST harness keys and the debug tools.</summary>
public class DebugToolsTest : GameTest
{
	static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys) Host.PressKey(key);
		Host.Step();
	}

	[Fact]
	public void TestKeysFireTheirEventsAndSaveTheChallenges()
	{
		Boot(true);
		List<TrackingEvent> events = new List<TrackingEvent>();
		foreach (EventType type in new[] { EventType.LEVEL_START, EventType.LEVEL_END, EventType.KILL_ENEMY, EventType.SCORE_UPDATE })
			EventManager.Instance.Listen(type, events.Add);
		// The file is deleted first, so File.Exists at the end shows that S wrote it.
		File.Delete(Path.Combine(DataPath, "chlngs.sec"));

		// Seven keys give five events, in the order of the keys; the last event, a SCORE_UPDATE,
		// carries new_score 20.
		foreach (KeyCode key in new[] { KeyCode.Keypad5, KeyCode.Keypad7, KeyCode.Keypad8, KeyCode.K, KeyCode.V, KeyCode.V, KeyCode.S })
			Press(key);

		Assert.Contains("Push Key 5", Output);
		Assert.Equal(new[] { EventType.LEVEL_START, EventType.LEVEL_END, EventType.KILL_ENEMY, EventType.SCORE_UPDATE, EventType.SCORE_UPDATE }, events.ConvertAll(e => e.type));
		Assert.Equal(20, events[4].GetData<int>("new_score"));
		Assert.True(File.Exists(Path.Combine(DataPath, "chlngs.sec")));
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void EscapeGoesBackToTheStoredScreensAndStopsAtTheFirst()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		GameManager.Instance.Pause();
		Host.Run(1f);

		// The first Escape starts the slide back to InGame; the second lands during that slide and
		// is ignored, so the screen is InGame and not Main.
		Press(KeyCode.Escape);
		Press(KeyCode.Escape); // a second press during the slide back is ignored
		Assert.Equal((int)PanelName.InGame, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Host.Run(1f);
		// With the slides finished, one press goes back to Main and the next leaves Main in place,
		// as it is the first stored screen.
		Press(KeyCode.Escape);
		Host.Run(1f);
		Press(KeyCode.Escape);

		Assert.Equal((int)PanelName.Main, UIGameplayController.Instance.CurrentlyDisplayedScreen);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void ScreensLeftDuringASlideAreHiddenAndOneShownAgainStays()
	{
		Boot(true);
		List<Panel> screens = UIGameplayController.Instance.m_Screens;
		GameManager.Instance.StartSession();
		GameManager.Instance.Pause(); // before the slide to the in-game screen ends
		Host.Run(1f);
		// Both screens that were left during the slides end up hidden.
		Assert.False(screens[(int)PanelName.Main].gameObject.activeSelf);
		Assert.False(screens[(int)PanelName.InGame].gameObject.activeSelf);

		// Resume and then Pause at once: the pause menu, hidden on the way out, is shown again and
		// is still active once the slides end.
		GameManager.Instance.Resume();
		GameManager.Instance.Pause();
		Host.Run(1f);
		Assert.True(screens[(int)PanelName.PauseMenu].gameObject.activeSelf);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void PCapturesNumberedScreenshotsAndVidCoinHasNoVideo()
	{
		Boot(true);

		// Two presses give files numbered 0 and 1.
		Press(KeyCode.P);
		Press(KeyCode.P);
		UnityEngine.Object.FindObjectOfType<DEBUG_KeyboardShortcuts>().TryVidCoin();

		Assert.True(File.Exists(Path.Combine(DataPath, "Screenshot_default_0.png")));
		Assert.True(File.Exists(Path.Combine(DataPath, "Screenshot_default_1.png")));
		Assert.Contains("[Error] VIDCOIN NO VIDEO AVAILABLE", Output);
	}

	[Fact]
	public void ShiftArrowsMoveTheInspectedCaseAndShiftLSoundsThere()
	{
		Boot(true);
		DEBUG_GridInformation grid = UnityEngine.Object.FindObjectOfType<DEBUG_GridInformation>();

		// Shift+Up and Shift+Right each move the inspected case one step, ending on (1, 0, 4);
		// Shift+L then makes a sound from that case, which the output names.
		Press(KeyCode.LeftShift, KeyCode.UpArrow);
		Press(KeyCode.LeftShift, KeyCode.RightArrow);
		Press(KeyCode.LeftShift, KeyCode.L);

		Assert.Equal(new Vector3(1, 0, 4), grid.GridPositionToDebug);
		Assert.StartsWith(new Vector3(1, 0, 4).ToString(), grid.m_BlockGridPosition.text);
		Assert.Equal(CaseType.FREE.ToString(), grid.m_BlockType.text);
		Assert.Contains("MAKING SOUND from " + new Vector3(1, 0, 4), Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheGamepadWidgetShowsOnlyInGamepadMode(bool gamepad)
	{
		// Set before Boot so that the run starts in the chosen mode; set back to false at the end
		// so that later tests start with gamepad mode off.
		UserConfig.SetGamepadButtons(gamepad);
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);

		Panel inGame = UIGameplayController.Instance.m_Screens[(int)PanelName.InGame];
		// GetComponentInChildren with true also finds an inactive widget, so activeSelf can be
		// compared in both cases.
		Assert.Equal(gamepad, inGame.GetComponentInChildren<DEBUG_GamepadWidget>(true).gameObject.activeSelf);
		UserConfig.SetGamepadButtons(false);
	}
}
