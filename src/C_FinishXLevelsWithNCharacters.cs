/*
 * Wins at each level end in which no KILL_ENEMY event followed the latest LEVEL_START. The start
 * handler clears the kill flag via Reset, so each level is judged on its own. Init also writes a
 * debug log line every time it runs.
 */
using UnityEngine;

[System.Serializable]
public class C_FinishXLevelsWithNCharacters : Challenge
{
    bool enemyKilled;

    override public void Init()
    {
        Debug.Log("C_FinishXLevelsWithNCharacters - MISSING TYPE !!!");

        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    override protected void Reset()
    {
        enemyKilled = false;
    }

    private void OnStartLevel(TrackingEvent evt)
    {
        Reset();
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        if (!enemyKilled)
        {
            Win();
        }
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        enemyKilled = true;
    }
}
