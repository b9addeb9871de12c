/*
 * Times one level with the real-time clock and wins if it was finished fast enough. LEVEL_START
 * stamps startTime, and LEVEL_END stamps endTime and compares the gap with the limit set by
 * Config. A slower finish calls Reset.
 */
using UnityEngine;

[System.Serializable]
public class C_FinishALevelInXSeconds : Challenge
{
    float endTime;
    float startTime;
    float secondsMaxToWin;

    override public void Init()
    {
        type = ChallengeType.GoThroughALevelInLessThanXSeconds;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
    }

    public Challenge Config(int secondsMaxToWin)
    {
        this.secondsMaxToWin = secondsMaxToWin;
        return this;
    }

    override protected void Reset()
    {
        startTime = 0.0f;
        endTime = float.PositiveInfinity;
    }

    private void OnStartLevel(TrackingEvent evt)
    {
        // Time.realtimeSinceStartup keeps advancing while Time.timeScale is 0, so paused time
        // counts toward the gap.
        startTime = Time.realtimeSinceStartup;
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        endTime = Time.realtimeSinceStartup;
        // Example: start 10.0, end 55.5, limit 60 gives 45.5 <= 60, a win. A gap exactly equal to
        // the limit also wins.
        if(endTime - startTime <= secondsMaxToWin)
        {
            Win();
        }
        else
        {
            Reset();
        }
    }
}
