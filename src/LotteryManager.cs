/*
 * Builds the lottery's reward pool from unlockables not yet unlocked, picks rewards from it and
 * grants them. A weighted reward-type draw is also kept: ProcessRewardSteps turns rewardWeights
 * into cumulative start points and GetRandomRewardType reads them. The Instance accessor finds the
 * scene's component or creates a persistent one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LotteryManager : MonoBehaviour
{
    public static LotteryManager _instance;
    private Dictionary<RewardType, int> rewardWeights;
    private Dictionary<RewardType, float> rewardSteps;
    private int sum;
    public List<Unlockable> unlockables;
    private List<Reward> rewardList = new List<Reward>();

    public int RewardCount {
        get { return rewardList.Count; }
    }

    public void Awake() {
        InitRewardList();
    }

    /// <summary>
    /// Rebuilt from scratch on each call, so items unlocked since the last call drop out; each
    /// entry wraps the unlockable's ItemRealId.
    /// </summary>
    public void InitRewardList() {
        rewardList.Clear();
        foreach (Unlockable unlockable in unlockables) {
            if (!unlockable.IsUnlocked) {
                rewardList.Add(new Reward(new UnlockableInCollection(unlockable.ItemRealId)));
            }
        }
    }

    /// <summary>
    /// Each type's step is the share of weight before it: weights 1 and 3 give sum 4 and steps 0
    /// and 0.25.
    /// </summary>
    private void ProcessRewardSteps()
    {
        rewardSteps = new Dictionary<RewardType, float>();
        sum = 0;
        foreach (KeyValuePair<RewardType, int> kvp in rewardWeights)
        {
            sum += kvp.Value;
        }
        float step = 0;
        foreach (KeyValuePair<RewardType, int> kvp in rewardWeights)
        {
            rewardSteps.Add(kvp.Key, step);
            step += (((float)kvp.Value) / ((float)sum));
        }
    }

    /// <summary>
    /// Reseeds from the clock on every call, then walks the steps keeping the last type whose start
    /// is below the draw and returns it at the first start that is not. With steps 0 and 0.25, a
    /// draw of 0.1 returns the first type, while 0.6 runs past the end and returns the last.
    /// </summary>
    public RewardType GetRandomRewardType()
    {
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
        float rand = UnityEngine.Random.value;
        float cumul = 0;
        RewardType chosenKey = RewardType.UNDEFINED;
        RewardType lastKey = RewardType.UNDEFINED;
        foreach (KeyValuePair<RewardType, float> kvp in rewardSteps)
        {
            lastKey = kvp.Key;
            if (rand > kvp.Value)
            {
                chosenKey = lastKey;
                cumul += kvp.Value;
            }
            else // We are already in the next step
            {
                return chosenKey;
            }
        }
        return lastKey;
    }

    /// <summary>
    /// Uniform pick from the rebuilt pool; with an empty pool the indexing throws, so callers check
    /// RewardCount first, as PanelLottery does.
    /// </summary>
    public Reward GetRandomReward() {
        InitRewardList();
        int randomIndex = UnityEngine.Random.Range(0, rewardList.Count);
        return rewardList[randomIndex];
    }

    /// <summary>
    /// Money and unlockable are checked separately, so a reward carrying both grants both; only the
    /// money branch saves.
    /// </summary>
    public void ObtainReward(Reward reward) {
        if (reward.money != 0) {
            GameManager.Instance.AddMoney(reward.money);
            UserCollection.Instance.Save();
        }
        if (reward.unlockable != null) {
            UserCollection.Instance.AddItemToCollection(reward.unlockable);
        }
    }

    public void Ping()
    {
        Debug.Log("Hello from Lottery Manager");
    }

    // Thread safe singleton get accessor
    private static object _lock = new object();
    /// <summary>
    /// The lock covers lookup and creation together. If several components exist, the one found is
    /// returned after logging an error; with none, a new GameObject is built and kept across scene
    /// loads.
    /// </summary>
    public static LotteryManager Instance {
        get {
            lock (_lock) {
                if (_instance == null) {
                    _instance = (LotteryManager)FindObjectOfType(typeof (LotteryManager));
                    if ( FindObjectsOfType(typeof(LotteryManager)).Length > 1 ){
                        Debug.LogError("[Singleton] Something went really wrong " +
                                       " - there should never be more than 1 singleton!" +
                                       " Reopenning the scene might fix it.");
                        return _instance;
                    }
                    if (_instance == null) {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<LotteryManager>();
                        singleton.name = "(singleton) " + typeof(LotteryManager);
                        DontDestroyOnLoad(singleton);
                        Debug.Log(  "[Singleton] An instance of " + typeof(LotteryManager) +
                                    " is needed in the scene, so '" + singleton +
                                    "' was created with DontDestroyOnLoad.");
                    }
                }
                return _instance;
            }
        }
    }
}
