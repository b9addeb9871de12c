using UnityEngine;
using UnityEngine.UI;

namespace GameContent
{
	/// <summary>
	/// The screenshot and share parts of the gameplay scenes (the screenshot camera with its render
	/// texture, the share button on the game-over screen), the lights PerformanceManager sets the
	/// shadows of, and the debug tools: keyboard shortcuts, FPS and grid information widgets.
	/// </summary>
	public static class Tools
	{
		public static void Build()
		{
			UIGameplayController ui = UnityEngine.Object.FindObjectOfType<UIGameplayController>();
			GameObject shots = GameContent.Build.Node("ScreenshotManager", null);
			Camera camera = GameContent.Build.Node("Screenshot Camera", shots.transform).AddComponent<Camera>();
			camera.targetTexture = new RenderTexture(1024, 1024, 24);
			GameContent.Build.Add<ScreenshotManager>(shots, s => s.ScreenshotCamera = camera);
			GameContent.Build.Add<ShareImage>("ShareImage", null);
			GameContent.Build.UiAdd<Button_ShareScreenshot>("Share", Screen(ui, PanelName.GameOver));
			UnityEngine.Object.FindObjectOfType<PerformanceManager>().LightsInScene = UnityEngine.Object.FindObjectOfType<ThemeManager>().m_Suns;

			GameContent.Build.Add<DEBUG_KeyboardShortcuts>("DEBUG Keyboard Shortcuts", null);
			GameContent.Build.UiAdd<DEBUG_FPSWidget>("DEBUG FPS", ui.transform);
			GameContent.Build.UiAdd<DEBUG_GridInformation>("DEBUG Grid Information", ui.transform, g => g.DEBUG_ShowDebugInfo = true);
		}

		static Transform Screen(UIGameplayController ui, PanelName name)
		{
			return ui.m_Screens[(int)name].transform;
		}
	}
}
