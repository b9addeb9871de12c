/*
 * Counts every MOVE event, whatever the destination, and wins once the count reaches the objective
 * from Config. It also reports a capped progress ratio and the objective inside a localized
 * description.
 */
using UnityEngine;

[System.Serializable]
public class C_MoveXCases : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Move X times", "Avance X fois", "Mover X veces", "Spostare X volte", "Bewegen X mal");

    int objective;
    int current;

    override public void Init()
    {
        type = ChallengeType.MoveXCases;
        ChallengesManager.Instance.Listen(this, EventType.MOVE, OnUpdateEvent);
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
        // Example: 30 of 120 moves gives 0.25. An objective of 0, or a count at or past it,
        // returns 1.
        return (objective == 0) || (current >= objective) ? 1f : (float)current / (float)objective;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Every uppercase X in the chosen translation is replaced, not only the placeholder.
            return description.Replace("X", objective.ToString());
        }
    }
}
