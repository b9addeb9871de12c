/*
 * Counts consecutive level ends with no kill and wins when the count reaches the objective from
 * Config. A kill raises failCondition and zeros the counter. The next LEVEL_END then calls Reset
 * instead of counting, so the streak restarts from the level after.
 */
using UnityEngine;

[System.Serializable]
public class C_TemplateChallenge : Challenge
{
    int objective;
    int counter = 0;
    bool failCondition = false;

    override public void Init()
    {
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
     }

    public void Config(int objective)
    {
        this.objective = objective;
    }

    override protected void Reset()
    {
        counter = 0;
        failCondition = false;
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        if (failCondition)
        {
            Reset();
        }
        else
        {
            counter = counter + 1;
            // Example: with an objective of 2, two clean level ends in a row give counts 1 and 2,
            // and the second one wins.
            if (counter >= objective)
            {
                Win();
            }
        }
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        failCondition = true;
        counter = 0;
     }
}
