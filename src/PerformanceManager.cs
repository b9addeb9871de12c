/*
 * Adjusts shadow quality and target frame rate across three levels, 0 to 2. The saved level is
 * applied at Start, and Update steps down one level whenever the frame rate stays below
 * LowFPSThreshold for over three seconds; every change is stored in PlayerPrefs under "Quality".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class PerformanceManager : MonoBehaviour {

	public List<Light> LightsInScene = new List<Light>();

	private float deltaTime = 0f;


	public float LowFPSThreshold = 25f;
	public float MediumFPSThreshold = 30f;

	private float currentFPS;
	private float avgFPS = 30f;


	private bool frameDrop = false;
	private float frameDropStart;

	public int CurrentLevel = 2;

    private void Start()
    {
        int level = PlayerPrefs.GetInt("Quality",2);
		
		SetQualityLevel(level);
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            SetQualityLevel(2);
        }

        // Runs after the level change, so the target becomes 30 whether focus is gained or lost.
        Application.targetFrameRate = 30;
    }

    void Update ()
    {
        currentFPS = 1.0f / Time.unscaledDeltaTime;

        if (currentFPS < LowFPSThreshold)
        {
            if (!frameDrop)
            {
                frameDrop = true;
                frameDropStart = Time.realtimeSinceStartup;
            }   
            else
            {
                // SetQualityLevel clears frameDrop, so each further drop needs another three
                // seconds of low frame rate; at level 0 it keeps reapplying level 0.
                if (Time.realtimeSinceStartup > frameDropStart + 3f)
                {
                    SetQualityLevel(CurrentLevel - 1);
                }
            }
        }
        else
        {
            frameDrop = false;
        }
	}

	public void SetQualityLevel(int level)
	{
        // Out-of-range levels are clamped, so -1 becomes 0 and 5 becomes 2.
        if(level < 0)
        {
            level = 0;
        }
        if(level > 2)
        {
            level = 2;
        }


        if (level == 0)
		{
			foreach (Light li in LightsInScene)
			{
				li.shadows = LightShadows.None;
			}
            Application.targetFrameRate = 45;
        }
		else if (level == 1)
		{
			foreach (Light li in LightsInScene)
			{
				li.shadows = LightShadows.Hard;
				li.shadowResolution = LightShadowResolution.Low;
			}
            Application.targetFrameRate = 45;
        }
		else
		{
			foreach (Light li in LightsInScene)
			{
				li.shadows = LightShadows.Soft;
				li.shadowResolution = LightShadowResolution.Medium;
			}
            Application.targetFrameRate = 60;
        }
        frameDrop = false;
		CurrentLevel = level;
        PlayerPrefs.SetInt("Quality", CurrentLevel);
    }
}
