/*
 * Debug keyboard shortcuts. Escape shows the previous UI screen, and P captures a screenshot. The
 * class also offers a reload of the current level and a rewarded-video test.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_KeyboardShortcuts : MonoBehaviour 
{
	public int superSizeScreenshot;
	private int currentScreenshot = 0;

	public int clearSections;

	public string screenshotName = "default";

	// Use this for initialization
	void Start () 
	{
	
	}


	private bool pressed = false;

	void Update () {

		// pressed is never set, so Escape always goes back to the previous screen.
		if (Input.GetKeyDown(KeyCode.Escape) && !pressed)
		{
			UIGameplayController.Instance.ShowPreviousScreen();
		}
		else
			if(Input.GetKeyDown(KeyCode.P))
		{
			TakeScreenshot();
		}
	}

	public void TakeScreenshot()
	{
		// Names restart at _0 for each component instance, e.g. "Screenshot_default_0.png".
		// superSizeScreenshot multiplies the capture resolution.
		Application.CaptureScreenshot("Screenshot_" + screenshotName + "_" + currentScreenshot + ".png", superSizeScreenshot);
		currentScreenshot++;
		Debug.Log("Screenshot captured");
	}

	protected void loadlevel()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

    public void TryVidCoin()
    {
		if (VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus))
		{
			VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
		}
		else
        {
			Debug.LogError("VIDCOIN NO VIDEO AVAILABLE");
		}

    }
}
