/*
 * Wins when enough KILL_ENEMY events fall within a sliding window of timeOffset seconds. Each kill
 * enqueues its real-time stamp and raises sum. CheckScore then drops stamps older than the window
 * from the front, which keeps sum equal to the queue length. GetProgression prunes against the
 * current time as well, so the shown progress drops as kills age out. Config must run before Reset
 * or any kill, because it creates the queue.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class C_KillXEnnemiesInLessThanTSeconds : Challenge
{
    [System.NonSerialized]
    static ChallengeLocalizedDescription m_DescriptionLocalized = new ChallengeLocalizedDescription("Attack X enemies in Y seconds", "Attaque X ennemis en Y secondes", "atacar X enemigos en Y segundos", "Attaccare X nemici in Y secondi", "Angriff X feinde in Y sekunden");

    int nbEnemiesToKillToWin;
    float timeOffset;

    private int sum;
    /// <summary>
    /// Holds kill timestamps in arrival order, oldest first.
    /// </summary>
    private Queue<float> killingWindow;

    override public void Init()
    {
        type = ChallengeType.KillXEnemiesInLessThanTseconds;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnKill);
    }

    public Challenge Config(int scoreToEarn, float timeOffset)
    {
        killingWindow = new Queue<float>();
        nbEnemiesToKillToWin = scoreToEarn;
        this.timeOffset = timeOffset;
        return this;
    }

    override protected void Reset()
    {
        killingWindow.Clear();
        sum = 0;
    }

    public void AddKill()
    {
        float currentTime = Time.realtimeSinceStartup;
        killingWindow.Enqueue(currentTime);
        sum += 1;
        CheckScore(currentTime);
    }

    public void CheckScore(float currentTime)
    {
        // Stamps are queued in time order, so pruning can stop at the first one still inside the
        // window. Example: window 5, stamps 1, 3 and 7, current time 7: stamp 1 is dropped (6 > 5)
        // and stamp 3 stays (4 is not > 5).
        while (killingWindow.Count > 0 && (currentTime - killingWindow.Peek()) > timeOffset)
        {
            sum -= 1;
            killingWindow.Dequeue();
        }
    }

    public void OnKill(TrackingEvent evt)
    {
        AddKill();
        // This check runs after AddKill has pruned the queue, so only kills within the window
        // count toward the win.
        if (sum >= nbEnemiesToKillToWin)
        {
            Win();
        }
    }

    public override float GetProgression()
    {
        CheckScore(Time.realtimeSinceStartup);
        return (nbEnemiesToKillToWin == 0) ? 1f : (float)sum / (float)nbEnemiesToKillToWin;
    }

    public override string Description
    {
        get
        {
            var description = m_DescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            description = description.Replace("X", nbEnemiesToKillToWin.ToString());
            // timeOffset.ToString() follows the current culture's number format, so 2.5 may appear
            // as 2,5.
            description = description.Replace("Y", timeOffset.ToString());
            return description;
        }
    }
}
