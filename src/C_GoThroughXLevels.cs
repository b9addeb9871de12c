/*
 * Counts every LEVEL_END event, however the level went, and wins once the count reaches
 * nblevelsToWin from Config. Only Reset clears the count.
 */
using UnityEngine;

[System.Serializable]
public class C_GoThroughXLevels : Challenge
{
    int nblevelsToWin;
    int nbLevelSuccess;

    override public void Init()
    {
        type = ChallengeType.GoThroughXLevels;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_END, OnFinishLevel);
    }

    public Challenge Config(int nblevelsToWin)
    {
        this.nblevelsToWin = nblevelsToWin;
        return this;
    }

    override protected void Reset()
    {
        nbLevelSuccess = 0;
    }

    private void OnFinishLevel(TrackingEvent evt)
    {
        nbLevelSuccess++;
        // Example: with a target of 3, the third level end gives 3 >= 3 and wins.
        if (nbLevelSuccess >= nblevelsToWin)
        {
            Win();
        }
    }
}
