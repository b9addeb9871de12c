/*
 * Counts PICKUP_CHEST events and wins when the count reaches the objective set by Config.
 * GetProgression gives a ratio capped at 1, and Description fills the objective into the text for
 * the current language.
 */
using UnityEngine;

[System.Serializable]
public class C_PickupXChests : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Find X chests", "Trouve X coffres", "Encuentra X cofres", "Trovare X baule", "Finden X truhen");

    int objective;
    int current;

    override public void Init()
    {
        type = ChallengeType.PickupXChests;
        ChallengesManager.Instance.Listen(this, EventType.PICKUP_CHEST, OnUpdateEvent);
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

        // With an objective of 0, the first pickup already wins.
        if (current >= objective)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Example: 2 of 8 chests gives 0.25. A zero objective returns 1 rather than dividing by
        // zero.
        return (objective == 0) || (current >= objective) ? 1f : (float)current / (float)objective;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", objective.ToString());
        }
    }
}
