/*
 * Wins when the kills counted in the current level reach the enemy total carried by the
 * level-start event. LEVEL_START reads that total, KILL_ENEMY raises the tally, and LEVEL_END
 * clears the tally through Reset.
 */
using UnityEngine;

[System.Serializable]
public class C_KillEveryoneInLevel : Challenge
{
    int nbEnemiesInLevel;
    int nbKilledEnemy;

    override public void Init()
    {
        type = ChallengeType.KillEveryoneInOneEntireLevel;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    override protected void Reset()
    {
        nbKilledEnemy = 0;
    }

    private void OnStartLevel(TrackingEvent evt)
    {
        // The cast throws InvalidCastException if a LEVEL_START event is not a TE_LevelStartEvent.
        TE_LevelStartEvent lvlEvent = (TE_LevelStartEvent)evt;
        nbEnemiesInLevel = lvlEvent.GetEnemyNumber();
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        Reset();
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        nbKilledEnemy++;
        // Example: with 4 enemies, the fourth kill gives 4 >= 4 and wins. If the start event
        // reported 0 enemies, the first kill wins.
        if (nbKilledEnemy >= nbEnemiesInLevel)
        {
            Win();
        }
    }
}
