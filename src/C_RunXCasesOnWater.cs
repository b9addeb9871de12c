/*
 * Counts player moves that end on a WATER or WATER_HIDING_SPOT case and wins when that count
 * reaches the target from Config. Each MOVE event is read as a TE_PlayerMovesEvent to get the
 * destination case type. The counter feeds the progress ratio and the localized description.
 */
using UnityEngine;

[System.Serializable]
public class C_RunXCasesOnWater : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Run X steps on water", "Cours X pas sur l'eau", "Correr X pasos sobre el agua", "Eseguire X passaggi su acqua", "Fuhren X schritte auf dem wasser");

    private int nbCasesOnWaterToWin;
    private int nbCasesOnWater;


    override public void Init()
    {
        type = ChallengeType.RunXCasesOnWater;
        ChallengesManager.Instance.Listen(this, EventType.MOVE, OnMove);
    }

    public Challenge Config(int nbCasesOnWaterToWin)
    {
        this.nbCasesOnWaterToWin = nbCasesOnWaterToWin;
        return this;
    }

    override protected void Reset()
    {
        nbCasesOnWater = 0;
    }

    private void OnMove(TrackingEvent evt)
    {
        // The cast throws InvalidCastException if a MOVE event is not a TE_PlayerMovesEvent.
        TE_PlayerMovesEvent moveEvent = (TE_PlayerMovesEvent)evt;
        CaseType typeDestination = moveEvent.GetDestinationCaseType();

        // Moves onto any other case type leave the counter as it is. They do not reset it.
        if (typeDestination == CaseType.WATER || typeDestination == CaseType.WATER_HIDING_SPOT)
        {
            nbCasesOnWater++;
            if (nbCasesOnWater >= nbCasesOnWaterToWin)
            {
                Win();
            }
        }
    }

    public override float GetProgression()
    {
        // At exactly the target the ratio is already 1, so the strict comparison only matters
        // beyond it. Example: 3 of 12 gives 0.25, and 13 of 12 returns 1.
        return (nbCasesOnWaterToWin == 0 || nbCasesOnWater > nbCasesOnWaterToWin) ? 1f : (float)nbCasesOnWater / (float)nbCasesOnWaterToWin;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", nbCasesOnWaterToWin.ToString());
        }
    }
}
