/*
 * Wins at each level end when no KILL_ENEMY event arrived since the latest LEVEL_START. The start
 * handler calls Reset to clear the kill flag, so each level is judged separately. Init leaves type
 * untouched.
 */
using UnityEngine;

[System.Serializable]
public class C_PickpocketXGuards : Challenge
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
        // One kill is enough to block the win at the coming LEVEL_END.
        enemyKilled = true;
    }
}
