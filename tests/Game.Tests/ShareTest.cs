/*
 * Checks the image composed for sharing. After an endless run it shows the day decor and the
 * score, leaves the player where he stood and writes one PNG under the data path. After a mission
 * it shows the jail decor and the failed mission text instead of the score.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Job 20: the screenshot of the run and its share.</summary>
public class ShareTest : GameTest
{
	[Fact]
	public void ShareOnTheGameOverScreenWritesThePngOfTheRun()
	{
		Boot(true);
		GameManager.Instance.StartSession();
		Host.Run(1f);
		// Three forward swipes give the run a score and the player a position that the shot must
		// not move.
		for (int i = 0; i < 3; i++) Swipe(0, 300);
		Vector3 position = PlayerControl.Instance.transform.position;
		GameManager.Instance.GameOver(true);
		Host.Run(1f);

		Object.FindObjectOfType<Button_ShareScreenshot>().OnClick();

		ScreenshotManager shots = ScreenshotManager.Instance;
		Assert.True(shots.DayDecor.activeSelf);
		Assert.False(shots.JailDecor.activeSelf);
		Assert.Equal(GameManager.Instance.CurrentScore.ToString(), shots.ScoreText.text);
		Assert.Equal(position, PlayerControl.Instance.transform.position);
		string png = Assert.Single(Directory.GetFiles(DataPath, "*.png"));
		byte[] bytes = File.ReadAllBytes(png);
		// 0x89 is the first byte of the PNG signature. Bytes 18 and 19 are the low half of the
		// big-endian width in the IHDR chunk, so the picture is 1024 pixels wide.
		Assert.Equal(0x89, bytes[0]);
		Assert.Equal(1024, bytes[18] << 8 | bytes[19]);
		Assert.Contains("setType(\"image/png\")", Output);
		Assert.Equal(0, Host.ExceptionCount);
	}

	[Fact]
	public void AMissionShotShowsTheJailAndTheFailedMission()
	{
		Boot(true);
		UIGameplayController.Instance.ShowScreen((int)PanelName.MissionPackSelect);
		PanelMissionPackSelect.Instance.LaunchMission(0);
		Host.Run(2f);

		// Taken straight from the mission with no game over, so the text reads as a failed mission
		// 1.
		GameManager.Instance.takeScreenShot();

		ScreenshotManager shots = ScreenshotManager.Instance;
		Assert.True(shots.JailDecor.activeSelf);
		Assert.False(shots.DayDecor.activeSelf);
		Assert.False(shots.ScoreText.gameObject.activeSelf);
		Assert.Equal("MISSION 1\nFAILED", shots.MissionText.text);
		Assert.Equal(0, Host.ExceptionCount);
	}
}
