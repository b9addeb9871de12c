/*
 * Wins at each level end when no KILL_ENEMY event came after the latest LEVEL_START. Starting a
 * level calls Reset to clear the kill flag, so every level gets a fresh check. Init does not
 * assign type.
 */
using UnityEngine;

[System.Serializable]
public class NOPE_C_PickpocketXGuards : Challenge
{

    bool enemyKilled;

    override public void Init()
    {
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
        // Once set, the flag blocks the win until the next LEVEL_START clears it.
        enemyKilled = true;
    }
}
