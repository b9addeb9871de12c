/*
 * Wins at a level end if no KILL_ENEMY event arrived since the latest LEVEL_START. The start
 * handler clears the flag through Reset, so a kill spoils only that level and the next one starts
 * clean.
 */
using UnityEngine;

[System.Serializable]
public class C_FinishLevelWithoutKill : Challenge
{

    bool enemyKilled;

    override public void Init()
    {
        type = ChallengeType.GoThroughXLevelsWithoutKillingAnyone;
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
        // The flag is checked only at LEVEL_END, so one kill anywhere in the level is enough to
        // block the win.
        enemyKilled = true;
    }
}
