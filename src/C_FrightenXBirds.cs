/*
 * Counts BIRD_FRIGHTENED events and wins when the count reaches nbBirdToWin from Config.
 * GetProgression turns the count into a 0–1 ratio, and Description puts the target into the
 * localized text.
 */
using UnityEngine;

[System.Serializable]
public class C_FrightenXBirds : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Frighten X birds", "Effraie X oiseaux", "asustar X pájaros", "Spaventare X uccelli", "erschrecken X vögel");

    private int nbBirdToWin;
    private int nbBirdFrightened;

    override public void Init()
    {
        type = ChallengeType.FrightenXBirds;
        ChallengesManager.Instance.Listen(this, EventType.BIRD_FRIGHTENED, OnBirdFrightened);
    }

    public Challenge Config(int nbBirdToWin)
    {
        this.nbBirdToWin = nbBirdToWin;
        return this;
    }

    override protected void Reset()
    {
        nbBirdFrightened = 0;
    }

    private void OnBirdFrightened(TrackingEvent evt)
    {
        nbBirdFrightened++;
        // With a target of 0, the first event already satisfies 1 >= 0 and wins.
        if (nbBirdFrightened >= nbBirdToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // Example: 4 of 10 birds gives 0.4. Both a zero target and a count at or above the target
        // return 1, which avoids a division by zero.
        return (nbBirdToWin == 0) || (nbBirdFrightened >= nbBirdToWin) ? 1f : (float)nbBirdFrightened / (float)nbBirdToWin;
    }

    public override string Description {
        get {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", nbBirdToWin.ToString());
        }
    }
}
