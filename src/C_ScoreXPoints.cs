/*
 * Adds up the points carried by SCORE events and wins once the total reaches pointsToWin from
 * Config. The total also drives a progress ratio and the localized description.
 */
using UnityEngine;

[System.Serializable]
public class C_ScoreXPoints : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Score X points", "Marque X points", "Conseguir X puntos", "Segnare X punti", "Score X punkte");

    private int pointsToWin;
    private int pointsScored;

    override public void Init()
    {
        type = ChallengeType.ScoreX;
        ChallengesManager.Instance.Listen(this, EventType.SCORE, OnScoreUpdate);
    }

    public Challenge Config(int _pointsToWin)
    {
        pointsToWin = _pointsToWin;
        return this;
    }

    override protected void Reset()
    {
        pointsScored = 0;
    }

    private void OnScoreUpdate(TrackingEvent evt)
    {
        // The total grows by the integer the event holds under "point_scored". A negative value
        // would lower it.
        pointsScored += evt.GetData<int>("point_scored");

        if (pointsScored >= pointsToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Example: 250 of 1000 gives 0.25. A target of 0 returns 1, and a total above the target
        // is capped at 1. A total exactly at the target also gives 1 by division.
        return (pointsToWin == 0 || pointsScored > pointsToWin) ? 1f : (float)pointsScored / (float)pointsToWin;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", pointsToWin.ToString());
        }
    }
}
