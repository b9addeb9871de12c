/*
 * Counts LEVEL_START events and wins once the count reaches nbRetriesToWin from Config. Each level
 * start counts, including the first one. Progress is the plain ratio of starts to the target, and
 * the target appears in a localized description.
 */
using UnityEngine;

[System.Serializable]
public class C_RetryXTimes : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Play X sessions", "Joue X parties", "Juega X sesiones", "Giocare X sedute", "spielen X sitzungen");

    int nbRetriesToWin;
    int nbRetries;

    override public void Init()
    {
        type = ChallengeType.RetryXTimes;
        ChallengesManager.Instance.Listen(this, EventType.LEVEL_START, OnRetry);
    }

    public Challenge Config(int nbRetriesToWin)
    {
        this.nbRetriesToWin = nbRetriesToWin;
        return this;
    }

    override protected void Reset()
    {
        nbRetries = 0;
    }

    private void OnRetry(TrackingEvent evt)
    {
        nbRetries++;

        // Example: with a target of 3, the third level start gives 3 >= 3 and wins.
        if (nbRetries >= nbRetriesToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // A target of 0 returns 1 instead of dividing by zero. The ratio is not capped, so 4
        // starts against 3 gives about 1.33.
        return (nbRetriesToWin == 0) ? 1f : (float)nbRetries / (float)nbRetriesToWin;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", nbRetriesToWin.ToString());
        }
    }
}
