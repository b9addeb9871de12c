/*
 * Counts USE_POWER_UP events and wins once the count reaches the objective set by Config.
 * GetProgression reports a ratio capped at 1, and Description shows the objective in the current
 * language.
 */
using UnityEngine;

[System.Serializable]
public class C_UseXPowerUps : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Use X power ups", "Utilise X powerups", "Utilizar X powerups", "Uso X powerups", "Verwenden X powerups");

    int objective;
    int current;

    override public void Init()
    {
        type = ChallengeType.UseXPowerUps;
        ChallengesManager.Instance.Listen(this, EventType.USE_POWER_UP, OnUpdateEvent);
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

        if (current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Example: 1 of 4 power ups gives 0.25. A zero objective, or a count at or above it,
        // returns 1.
        return (objective == 0) || (current >= objective) ? 1f : (float)current / (float)objective;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Replace changes every uppercase X in the text, so translations must keep X only as
            // the placeholder.
            return description.Replace("X", objective.ToString());
        }
    }
}
