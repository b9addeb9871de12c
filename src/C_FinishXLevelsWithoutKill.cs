/*
 * Counts consecutive levels finished without a kill and wins once the streak reaches
 * nblevelsToWin, which is 1 unless Config changes it. A kill sets the flag and zeros the streak at
 * once. The next LEVEL_END sees the flag and calls Reset, so counting resumes from the following
 * level. LEVEL_START only logs.
 */
using UnityEngine;

[System.Serializable]
public class C_FinishXLevelsWithoutKill : Challenge
{
    bool enemyKilled;
    int nbLevelSuccess;
    int nblevelsToWin = 1;

    override public void Init()
    {
        type = ChallengeType.GoThroughXLevelsWithoutKillingAnyone;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnStartLevel);
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nblevelsToWin)
    {
        this.nblevelsToWin = nblevelsToWin;
        return this;
    }

    override protected void Reset()
    {
        enemyKilled = false;
        nbLevelSuccess = 0;
    }

    private void OnStartLevel(TrackingEvent evt)
    {
     Debug.Log("   [Challenge] Level started");
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        if (enemyKilled)
        {
            Reset();
        }
        else
        {
            nbLevelSuccess++;
            // Example: with a target of 3, clean ends give counts 1, 2, 3 and the third one wins.
            // A kill in the second level makes that level's end reset the count to 0.
            if(nbLevelSuccess >= nblevelsToWin)
            {
                Win();
            }
        }
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        enemyKilled = true;
        nbLevelSuccess = 0;
    }
}
