/*
 * Counts MISSION_SUCESS events toward the objective set by Config and wins once the count reaches
 * it. It also reports a progress ratio and a description in the current language.
 */
using UnityEngine;

[System.Serializable]
public class C_FinishXMissions : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Finish X missions", "Finis X missions", "Finalizar X misiones", "Finire X missioni", "Vollständige X missionen");

    int objective;
    int current;

    override public void Init()
    {
        type = ChallengeType.FinishXMissions;
        ChallengesManager.Instance.Listen(this, EventType.MISSION_SUCESS, OnUpdateEvent);
    }

    public Challenge Config(int objective)
    {
        this.objective = objective;
        return this;
    }

    override protected void Reset()
    {
        current = 0;
    }

    private void OnUpdateEvent(TrackingEvent evt)
    {
        current++;

        if(current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Example: 3 of 5 gives 0.6. An objective of 0 returns 1 instead of dividing by zero, and
        // a count past the objective is capped at 1.
        return (objective == 0) || (current >= objective) ? 1f : (float)current / (float)objective;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Replace swaps every uppercase X in the chosen text, so a translation must not use
            // that letter anywhere except the placeholder.
            return description.Replace("X", objective.ToString());
        }
    }
}
