/*
 * Holds the configured long-run bonuses and a per-type cache of their current rewards, and routes
 * orb investments to LongRunProgression and the money collection. Awake loads progression before
 * building the cache, so cached rewards reflect the saved totals.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class LongRunManager : MonoBehaviour {

    public static LongRunManager Instance;

    public List<LongRunBonus> ExistingBonuses = new List<LongRunBonus> ();
    public List<int> InvestedAmounts= new List<int> ();

    /// <summary>
    /// Indexed by the integer value of LongRunBonusType with 32 slots, so a type value of 32 or
    /// more throws in CacheCurrentRewards.
    /// </summary>
    private List<float> m_CachedRewards = new List<float>(32);

    void Awake()
    {
        Instance = this;
        LongRunProgression.Load();
        CacheCurrentRewards();
    }

    public LongRunBonus GetLongRunBonusFromType(LongRunBonusType t)
    {
        foreach (LongRunBonus b in ExistingBonuses)
        {
            if(b.Type.Equals(t))
            {
                return b;
            }
        }

        return null;
    }

    public static int GetInvestedAmount(LongRunBonusType t)
    {
        return LongRunProgression.GetLRIndividualProgression(t).currentAmount;
    }

    /// <summary>
    /// Changes progression and money but neither saves nor recaches; callers do both afterwards, as
    /// LongRunBonusDisplayer.StopAddingOrbs does.
    /// </summary>
    public static void AddToInvestedAmount(LongRunBonusType t, int n)
    {
        if(GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("Upgrades", "Invest Orb", t.ToString(), (long)n);
        }
        LongRunProgression.AddToInvestedAmount(t, n);
        UserCollection.Instance.RemoveMoney(n, t.ToString(), true);
    }

    public void CacheCurrentRewards()
    {
        m_CachedRewards.Clear();
        for(int i = 0; i < 32; ++i)
        {
            m_CachedRewards.Add(0);
        }

        // Types with no configured bonus keep reward 0; duplicate types leave the last one's
        // reward.
        foreach (LongRunBonus b in ExistingBonuses)
        {
            m_CachedRewards[(int)b.Type] = b.GetCurrentReward(LongRunProgression.GetInvestedAmount(b.Type));
        }
    }

    public float GetCurrentRewardFromType(LongRunBonusType t)
    {
        return m_CachedRewards[(int)t];
    }
}
