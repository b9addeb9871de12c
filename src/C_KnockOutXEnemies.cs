/*
 * Init subscribes to kill events through ChallengesManager, and Config stores the target,
 * returning the same object. OnEnemyKilled increments the count and calls Win, while
 * GetProgression and Description report against the same target; Reset clears only the count.
 */
using UnityEngine;

/// <summary>
/// Counts every kill event, with no condition, toward the target.
/// </summary>
[System.Serializable]
public class C_KnockOutXEnemies : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies", "Attaque X ennemis", "atacar X enemigos", "Attaccare X nemici", "Angriff X feinde");

    int nbEnemiesTokill;
    int nbKilledEnemy;

    override public void Init()
    {
        type = ChallengeType.KnockOutXEnemies;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nbEnemiesTokill)
    {
        this.nbEnemiesTokill = nbEnemiesTokill;
        return this;
    }

    override protected void Reset()
    {
        nbKilledEnemy = 0;
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        nbKilledEnemy++;
        // The check runs again on every later kill, so Win is called on each kill at or past the
        // target; a target of zero or less wins on the first kill.
        if (nbKilledEnemy >= nbEnemiesTokill)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        // No cap at 1, so kills beyond the target push progress above 1; a zero target gives 1.
        return (nbEnemiesTokill == 0) ? 1f : (float)nbKilledEnemy / (float)nbEnemiesTokill;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            // Every "X" becomes the target, for example 10 gives "Attack 10 enemies".
            return description.Replace("X", nbEnemiesTokill.ToString());
        }
    }
}
