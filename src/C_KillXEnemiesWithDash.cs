/*
 * Counts kills made while dashing and wins when that count reaches the target from Config. Each
 * KILL_ENEMY event is cast to TE_EnemyKilledEvent, and only events whose dashing status is true
 * raise the counter. The counter also feeds the progress ratio and the localized description.
 */
using UnityEngine;

[System.Serializable]
public class C_KillXEnemiesWithDash : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies with Dash", "Attaque X ennemis avec le Dash", "Dash X enemigos ", "Dash X nemici", "Angriff X feinde mit Dash");

    int nbEnemiesToKillDashing;
    int enemyKilled;

    override public void Init()
    {
        type = ChallengeType.KillXEnemiesWithTheDash;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnEnemyKilled);
    }

    public Challenge Config(int nbEnemiesToKillDashing)
    {
        this.nbEnemiesToKillDashing = nbEnemiesToKillDashing;
        return this;
    }

    override protected void Reset()
    {
        enemyKilled = 0;
    }

    private void OnEnemyKilled(TrackingEvent evt)
    {
        // The cast throws InvalidCastException if a KILL_ENEMY event is not a TE_EnemyKilledEvent.
        TE_EnemyKilledEvent killEvent = (TE_EnemyKilledEvent)evt;
        bool isDashing = killEvent.GetDashingStatus();

        if (isDashing) {
            enemyKilled++;
            if (enemyKilled >= nbEnemiesToKillDashing)
            {
                Win();
            }
        }
    }

    public override float GetProgression()
    {
        // Example: 2 of 5 dashing kills gives 0.4, and a target of 0 gives 1. The ratio has no
        // upper cap, so 6 of 5 would give 1.2.
        return (nbEnemiesToKillDashing == 0) ? 1f : (float)enemyKilled / (float)nbEnemiesToKillDashing;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            return description.Replace("X", nbEnemiesToKillDashing.ToString());
        }
    }
}
