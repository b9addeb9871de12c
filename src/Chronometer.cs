/* 
 * Description: Utility class for chronometers, countdowns and timers.
 */
using UnityEngine;

/** Describer on how to advance in time with the chrono. */
public enum ChronometerMode
{
	/** Real time time elapsed. */
	REALTIME,
	/** Advancing with the time scale. */
	SCALED
}

/// <summary>
/// Countdown driven by Update. Init only arms it; nothing counts until StartChrono.
/// </summary>
public class Chronometer : MonoBehaviour 
{
	/** The duration of the chronometer. */					public float initialDuration;
	/** The remaining time for the chronometer. */			public float remainingTime;
	/** The action to launch when countdown reaches 0. */	public System.Action finishAction;
	/** Currently running. */								public bool running = false;
	/** How does the chronometer measure time. */			public ChronometerMode mode;
	
	/** Tool for realtime calculation. */
	private float lastRealtimeCheck = 0;
	/** Tool for realtime calculation. */
	private float realtimeCheck = 0;
	
	/** Initialize the chronometer with the given time, mode and callback. */
	public void Init(float time, ChronometerMode mode, System.Action finishAction)
	{
		initialDuration = time;
		remainingTime = time;
		this.mode = mode;
		this.finishAction = finishAction;
		running = false;
	}
	
	/** Update the internal countdown. */
	void Update()
	{
		if (!running)
			return;
			
		switch (mode)
		{
		case ChronometerMode.REALTIME : 
			// REALTIME ignores Time.timeScale, so it keeps counting while the game is paused.
			UpdateRealTime();
			break;
		case ChronometerMode.SCALED :
			UpdateScaledTime();
			break;
		default : 
			UpdateRealTime();
			break;
		}
		
		// remainingTime can overshoot below zero by up to one frame's time.
		if (remainingTime <= 0)
		{
			// Stopped before the callback, so the callback can Init and start it again without
			// being switched off afterwards.
			StopChrono();
			finishAction();
		}
	}
	
	/** Make the chronometer start the countdown. */
	public void StartChrono()
	{
		running = true;
		// Resets the reference time so any span spent stopped is not subtracted on restart.
		lastRealtimeCheck = Time.realtimeSinceStartup;
	}
	
	/** Make the chronometer stop. */
	public void StopChrono()
	{
		running = false;
	}
	
	/** Updates the countdown in realtime mode. */
	private void UpdateRealTime()
	{
		realtimeCheck = Time.realtimeSinceStartup;
		remainingTime -= (realtimeCheck - lastRealtimeCheck);
		lastRealtimeCheck = realtimeCheck;
	}
	
	/** Updates the countdown in scaled mode. */
	public void UpdateScaledTime()
	{
		remainingTime -= Time.deltaTime;
	}
}
