/*
 * Counts kills made while hidden and wins when that count reaches the target from Config. Each
 * KILL_ENEMY event is read as a TE_EnemyKilledEvent, and only kills whose hidden status is true
 * are counted. The same counter drives the progress ratio, and the target is shown in the
 * localized description.
 */
using UnityEngine;

[System.Serializable]
public class C_KillXEnemiesFromHidingSpot : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies from bushes", "Attaque X ennemis depuis les buissons", "atacar X enemigos de arbustos", "Attaccare X nemici da cespugli", "Angriff X feinde von buschen");

    int nbEnemiesToKillHiding;
    int enemyKilled;

    override public void Init()
    {
        type = ChallengeType.KillXEnemiesFromHidingSpot;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nbEnemiesToKillHiding)
    {
        this.nbEnemiesToKillHiding = nbEnemiesToKillHiding;
        return this;
    }

    override protected void Reset()
    {
        enemyKilled = 0;
    }

    public override float GetProgression()
    {
        // Example: 1 of 4 hidden kills gives 0.25. A target of 0 returns 1 instead of dividing by
        // zero, and a count at or past the target is capped at 1.
        return (nbEnemiesToKillHiding == 0) || (enemyKilled >= nbEnemiesToKillHiding) ? 1f : (float)enemyKilled / (float)nbEnemiesToKillHiding;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", nbEnemiesToKillHiding.ToString());
        }
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        // The cast throws InvalidCastException if a KILL_ENEMY event is not a TE_EnemyKilledEvent.
        TE_EnemyKilledEvent killEvent = (TE_EnemyKilledEvent)evt;
        bool hidden = killEvent.GetHiddenStatus();

        // Kills made while not hidden are ignored entirely and leave the count untouched.
        if (hidden)
        {
            enemyKilled++;
            if (enemyKilled >= nbEnemiesToKillHiding)
            {
                Win();
            }
        }
    }
}
