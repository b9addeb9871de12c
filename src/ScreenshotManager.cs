/*
 * Renders an off-screen end-of-run picture with a dedicated camera and reads it back as a texture.
 * TakeScreenshot shows only the decor that matches the section type, or the jail decor with a
 * mission-failed line in mission mode. It then poses the player on the PlayerPosition marker,
 * renders once and puts the player back. GetTextureFromScreenshot copies the camera's target
 * RenderTexture into a new RGB24 Texture2D, so it needs to run after TakeScreenshot to get the
 * latest render.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenshotManager : MonoBehaviour {

    public static ScreenshotManager Instance;

    public Camera ScreenshotCamera;

    public GameObject DayDecor;
    public GameObject NightDecor;
    public GameObject SnowDecor;
    public GameObject MysticDecor;
    public GameObject JailDecor;

    public Transform PlayerPosition;

    public Text ScoreText;

    public Text MissionText;

    private void Awake()
    {
       
        Instance = this;
        // Disabled so the camera draws only when Render is called explicitly.
        ScreenshotCamera.enabled = false;
    }

    public void TakeScreenshot(SectionType decor, int score)
    {
        // Every overlay and decor is switched off first, so only the one chosen below appears in
        // the render.
        ScoreText.gameObject.SetActive(false);
        MissionText.gameObject.SetActive(false);

        DayDecor.SetActive(false);
        NightDecor.SetActive(false);
        SnowDecor.SetActive(false);
        MysticDecor.SetActive(false);
        JailDecor.SetActive(false);


        if (MapManager.Instance.MISSION_MODE)
        {
            JailDecor.SetActive(true);
            MissionText.gameObject.SetActive(true);
            // Missions are shown counting from one, so a MissionToLaunch of 0 reads as MISSION 1.
            MissionText.text = "MISSION " + (GameConstants.MissionToLaunch+1) + "\nFAILED";
        }
        else
        {
            switch (decor)
            {
                case SectionType.EASY:
                    DayDecor.SetActive(true);
                    break;
                case SectionType.MEDIUM:
                    NightDecor.SetActive(true);
                    break;
                case SectionType.HARD:
                    SnowDecor.SetActive(true);
                    break;
                case SectionType.EXTREME:
                    MysticDecor.SetActive(true);
                    break;
                // Section types not listed above fall back to the day decor.
                default:
                    DayDecor.SetActive(true);
                    break;
            }
            ScoreText.text = score.ToString();
            ScoreText.gameObject.SetActive(true);
        }
        // Position and rotation are saved so the player can be returned to the run after being
        // posed for the render.
        Vector3 savedPosition = PlayerControl.Instance.transform.position;
        Vector3 savedRotation = PlayerControl.Instance.transform.localEulerAngles;
        PlayerControl.Instance.transform.position = PlayerPosition.transform.position;
        PlayerControl.Instance.CancelIdle();
        PlayerControl.Instance.m_Body.transform.localPosition = Vector3.zero;
        PlayerControl.Instance.TubaGO.SetActive(false);
        PlayerControl.Instance.transform.localEulerAngles = PlayerPosition.transform.localEulerAngles;
        ScreenshotCamera.Render();
        PlayerControl.Instance.transform.position = savedPosition;
        PlayerControl.Instance.transform.localEulerAngles = savedRotation;
        PlayerControl.Instance.StartIdle();

    }

    public Texture2D GetTextureFromScreenshot()
    {
        RenderTexture activeRenderTexture = ScreenshotCamera.targetTexture;
        // ReadPixels reads from RenderTexture.active, so the camera's target has to be made active
        // first.
        RenderTexture.active = activeRenderTexture;
        Texture2D texture = new Texture2D(ScreenshotCamera.targetTexture.width, ScreenshotCamera.targetTexture.height, TextureFormat.RGB24, false);
        for(int i=0; i<texture.width; i++)
        {
            for (int j = 0; j < texture.height; j++)
            {
                texture.SetPixel(i, j, Color.clear);
            }
        }
        // Copies the whole target to the texture's origin; Apply then uploads the pixels so the
        // texture can be displayed.
        texture.ReadPixels(new Rect(0, 0, activeRenderTexture.width, activeRenderTexture.height), 0, 0);
        texture.Apply();
      
        return texture;
    }
}
