/*
 * Draws a smoothed frame-time and frame-rate readout in the top-left corner, with vSync turned off
 * at start.
 */
using UnityEngine;

public class DEBUG_FPSWidget : MonoBehaviour
{
    float deltaTime = 0.0f;

	// Use this for initialization
	void Start ()
    {
        QualitySettings.vSyncCount = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Moves the average a tenth of the way toward each new frame time: a 0.1 s frame over a
        // 0.016 s average gives about 0.024 s.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 4 / 100;
        style.normal.textColor = new Color(1.0f, 1.0f, 0.5f, 1);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
