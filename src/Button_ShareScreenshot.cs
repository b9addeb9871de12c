using UnityEngine;

/// <summary>
/// Share button: takes the game's screenshot and hands it, with the run's score, to the share
/// sheet.
/// </summary>
public class Button_ShareScreenshot : MonoBehaviour
{
	public void OnClick()
	{
		GameManager.Instance.takeScreenShot();
		ShareImage.Instance.shareImage(ScreenshotManager.Instance.GetTextureFromScreenshot(), GameManager.Instance.CurrentScore);
	}
}
