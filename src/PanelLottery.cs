/*
 * Drives the lottery screen: buying a parchment with orbs, breaking it and presenting its reward.
 * TryBuyParchment takes the price and starts the parchment animation, or ShowParchment starts it
 * for a given ForceReward; GetReward picks the reward and OpenReward shows it, granting
 * unlockables at once and money one orb at a time over three seconds. isBuying blocks buying again
 * and leaving until RewardHasBeenGiven clears it, and HideReward resets the panels and buy
 * buttons.
 */
using UnityEngine;
using System;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class PanelLottery : Panel
{
    public static PanelLottery Instance;
    public PanelMoneyReward moneyPanel;
    public PanelCostumeReward costumePanel;
    public AudioClip BuySound;
    public GameObject BuyButtonGO;
    public GameObject BackButtonGO;
    public GameObject SoldOutGO;
    public UnityEngine.UI.Text m_PriceText;
    private Reward reward;
    private float lastOrbFXTime;
    public Reward ForceReward = null;
    private bool isBuying = false;

    private void Awake() {
        Instance = this;
        m_PriceText.text = GameConstants.ParchmentPrice.ToString();
    }    

    private void Start()
    {
        HideReward();
    }

    public void GetReward() 
    {

        // A forced reward is used once, only if it carries an unlockable or money, then cleared;
        // otherwise a random one is drawn from the rebuilt pool.
        if (ForceReward == null || (ForceReward.unlockable == null && ForceReward.money == 0)) 
        {
            reward = LotteryManager.Instance.GetRandomReward();
        } 
        else 
        {
            reward = ForceReward;
            ForceReward = null;
        }
        OpenReward(reward);
    }

    public void HideReward()
    {
        // Rebuilding the pool here drops the item just won, so the buy or sold-out choice below
        // uses the current count.
        LotteryManager.Instance.InitRewardList();
        HideMoneyPanel();
        HideCostumePanel();
        ParchmentAnimation.Instance.HideParchment();

        // While a forced reward is pending, neither button is brought back.
        if (ForceReward == null || (ForceReward.money == 0 && ForceReward.unlockable == null)) 
        {
            if (LotteryManager.Instance.RewardCount > 0)
            {
                BuyButtonGO.SetActive(true);
                BuyButtonGO.transform.localScale = Vector3.zero;
                SoldOutGO.SetActive(false);
                LeanTween.scale(BuyButtonGO, Vector3.one, 0.25f);
            }
            else
            {
                BuyButtonGO.SetActive(false);
                SoldOutGO.SetActive(true);
                SoldOutGO.transform.localScale = Vector3.zero;
                LeanTween.scale(SoldOutGO, Vector3.one, 0.25f);
            }
        }
    }


    public void OpenReward(Reward reward) {
        if (reward.unlockable != null) {
            HideMoneyPanel();
            ShowCostumePanel();
            string unlockableUniqueId = reward.unlockable.unlockableUniqueId;
            // For a colour, the costume ID is the text before the first underscore, e.g.
            // hero_colorscheme_1 gives hero, and the full ID is passed as the colour to apply.
            if (unlockableUniqueId.Contains("colorscheme")) {
                string costumeId = unlockableUniqueId.Split('_')[0];
                Debug.LogWarning("Costume Color : " + costumeId);
                costumePanel.ShowCostume(costumeId, unlockableUniqueId);
                SetCostumeName("New color for:\n" + costumeId);
            } else {
                string costumeId = unlockableUniqueId;
                string defaultColorSchemeId = unlockableUniqueId + "_colorScheme_0";
                costumePanel.ShowCostume(costumeId, unlockableUniqueId);
                SetCostumeName(costumeId);
            }

            // The unlockable is added to the collection by its ID as soon as it is shown.
            UserCollection.Instance.AddItemToCollection(unlockableUniqueId);
        } else if (reward.money != 0) {
            HideCostumePanel();
            ShowMoneyPanel();
            SetMoneyAmount(reward.money);
            // Spreads the money over 3 s: 30 orbs schedule one OrbFX every 0.1 s, the last at
            // exactly 3 s, each adding one orb.
            float interval = 3.0f/reward.money;

            OrbRewardWidget.Instance.DisplayOrbReward(reward.money);

            for (int i = 0; i < reward.money; ++i) {
                Invoke("OrbFX", interval * (i + 1));
            }

            FXManager.Instance.ShowOrbBonus(reward.money, 3f);
        }
    }
    
    void OrbFX()
    {
        lastOrbFXTime = Time.time;
        UserCollection.Instance.AddMoney(1);
    }

    public void ShowMoneyPanel()
    {
        moneyPanel.Show();
    }

    public void HideMoneyPanel()
    {
        moneyPanel.Hide();
    }
    
    public void SetMoneyAmount(int amount)
    {
        moneyPanel.SetMoneyAmount(amount);
    }

    public void ShowCostumePanel()
    {
        costumePanel.Show();
    }

    public void HideCostumePanel()
    {
        costumePanel.Hide();
    }

    public void SetCostumeName(string name) {
        costumePanel.SetCostumeName(name);
    }

    public void TryBuyParchment()
    {
        // Checked first so repeated taps during a purchase do nothing.
        if (isBuying) {
            return;
        } 
        else if(LotteryManager.Instance.RewardCount == 0) 
        {
            FXManager.Instance.PlayFeedbackText("NO MORE COSTUME AVAILABLE");
        }
        else if(UserCollection.Instance.CurrentMoney >= GameConstants.ParchmentPrice)
        {
            isBuying = true;
            SoundManager.Instance.Play(BuySound);
            LeanTween.scale(this.BuyButtonGO,Vector3.zero, 0.25f);
            LeanTween.scale(this.BackButtonGO,Vector3.zero, 0.25f);
            
            bool moneyRemoved = UserCollection.Instance.RemoveMoney(GameConstants.ParchmentPrice,"buy_parchment");
            // The parchment appears only when RemoveMoney reports success.
            if(moneyRemoved)
            {
                // Integer Random.Range excludes the upper bound, so this passes a value from 4 to
                // 9.
                ParchmentAnimation.Instance.ShowNewParchment(UnityEngine.Random.Range(4,10));

                if(GoogleAnalyticsV3.instance != null)
                {
                    GoogleAnalyticsV3.instance.LogEvent ("Orb Flow", "Bought Parchment", "", UserCollection.Instance.CurrentMoney);
                }

                String customEventName = "Bought Parchment";
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("CurrentMoney", UserCollection.Instance.CurrentMoney);
                Analytics.CustomEvent(customEventName, parameters);
            }
        }
        else
        {
                OverlayMoneyWidget.Instance.ShakeMoneyWidget();
        }
    }
    
    /// <summary>
    /// Starts the parchment for a given reward without charging; tweens already running on the
    /// buttons are cancelled so their pop-in does not override the shrink.
    /// </summary>
    public void ShowParchment(Reward r) {
        ForceReward = r;
        isBuying = true;
        SoundManager.Instance.Play(BuySound);
        LeanTween.cancel(SoldOutGO);
        LeanTween.scale(SoldOutGO, Vector3.zero, 0.25f);
        LeanTween.cancel(BuyButtonGO);
        LeanTween.scale(BuyButtonGO, Vector3.zero, 0.25f);
        LeanTween.cancel(BackButtonGO);
        LeanTween.scale(BackButtonGO, Vector3.zero, 0.25f);
        ParchmentAnimation.Instance.ShowNewParchment(UnityEngine.Random.Range(4,10));
    }

    /// <summary>
    /// Breaking is possible only while a parchment is in play.
    /// </summary>
    public void TryBreakParchment()
    {
        if (isBuying) {
            ParchmentAnimation.Instance.TryBreak();
        }
    }

    /// <summary>
    /// Only the back button returns here; the buy button comes back through HideReward.
    /// </summary>
    public void RewardHasBeenGiven() {
        isBuying = false;
        LeanTween.scale(this.BackButtonGO,Vector3.one, 0.25f);
    }

    public void BackButton()
    {
        if (!isBuying) {
            UIGameplayController.Instance.ShowPreviousScreen();
        }
    }
}
