/*
 * Shows rewarded video ads and grants a reward when a view completes, using Unity Ads first and
 * VidCoin as the fallback. Each Show method records the pending reward in m_CurrentReward before
 * starting the ad. The provider's completion handler, OnUnityAdsFinish or OnViewDidDisappear, then
 * calls GiveReward, which reads that field. Money is granted at once, while continue, action and
 * finish callbacks are parked in fields and run by Update on the next frame. VidCoin availability
 * is cached from OnCampaignsUpdate, and the static Instance is set in Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Advertisements;

public class SEC_AdManager : MonoBehaviour
{

    public static SEC_AdManager Instance;

    /// <summary>
    /// TRIALPREMIUM has no branch in GiveReward, so a completed view with that value grants
    /// nothing.
    /// </summary>
    public enum Reward { VIRTUALMONEY = 0, RETRY, TRIALPREMIUM, ACTION};
    private Reward m_CurrentReward;

    private bool m_AdAvailableFreeMoney = false;

    public bool AdAvailableFreeMoney
    {
        get
        {
            // True when Unity Ads has a video ready or the last VidCoin campaign update reported
            // one; the Show methods try the providers in this same order.
            return (UnityEngine.Advertisements.Advertisement.IsReady() || m_AdAvailableFreeMoney);
        }
    }

    private bool m_AdAvailableContinue = false;

    public bool AdAvailableContinue
    {
        get
        {
            return (UnityEngine.Advertisements.Advertisement.IsReady() || m_AdAvailableContinue);
        }
    }


    /// <summary>
    /// m_RewardCallback is the action queued for an ACTION reward; m_FinishedCallback runs after
    /// any completed reward, and every Show method resets it to null.
    /// </summary>
    System.Action m_RewardCallback                  = null;
    System.Action m_FinishedCallback                = null;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Clearing the VidCoin event lists first removes any handlers already registered, so each
        // delegate below ends up registered exactly once.
        VidCoin.OnDidValidateView.Clear();
        VidCoin.OnViewDidDisappear.Clear();
        VidCoin.OnCampaignsUpdate.Clear();

        VidCoin.OnDidValidateView.Add(OnDidValidateViewDelegate);
        VidCoin.OnViewDidDisappear.Add(OnViewDidDisappear);
        VidCoin.OnCampaignsUpdate.Add(OnCampaignsUpdate);

    }

    // Update is called once per frame
    void Update()
    {
        // Callbacks queued by GiveReward run here, a frame later, inside Unity's frame loop rather
        // than inside the ad provider's callback; each slot holds one pending action and is
        // cleared after it runs.
        if (m_threadCallback != null)
        {
            m_threadCallback();
            m_threadCallback = null;
        }

        if (m_threadFinishCallback != null)
        {
            m_threadFinishCallback();
            m_threadFinishCallback = null;
        }
    }

    System.Action m_threadCallback = null;
    System.Action m_threadFinishCallback = null;

    public void OnViewDidDisappear(Dictionary<string, System.Object> viewInfo)
    {
        Debug.Log("[VidCoin] View disappeared");
        
        // viewInfo must hold a statusCode entry boxing a VCStatusCode, or the indexer or cast
        // throws. Only SUCCESS grants the reward; cancelled or unvalidated views do nothing.
        var statusCode = (VidCoin.VCStatusCode)viewInfo["statusCode"];

        switch (statusCode)
        {
            case VidCoin.VCStatusCode.SUCCESS:
                {
                    GiveReward();
                }
                break;

            case VidCoin.VCStatusCode.USR_CANCELLED:
            case VidCoin.VCStatusCode.NOT_VALIDATED:
                {

                }
                break;
        }
    }

    public void OnDidValidateViewDelegate(Dictionary<string, System.Object> viewInfo)
    {
        Debug.Log("[VidCoin] Received response from server.");

        // Server validation is only logged here; the reward itself is granted when the view
        // disappears with SUCCESS.
        var statusCode = (VidCoin.VCStatusCode)viewInfo["statusCode"];

        switch (statusCode)
        {
            case VidCoin.VCStatusCode.SUCCESS:
                {

                }
                break;
            case VidCoin.VCStatusCode.DENIED:
                {
                    Debug.Log("[VidCoin] VidCoin denied the view.");
                }
                break;

        }
    }

    public void OnCampaignsUpdate()
    {
        // Refreshed on every campaign update; these cached flags back the VidCoin fallback used
        // when Unity Ads isn't ready.
        m_AdAvailableFreeMoney = VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus);
        m_AdAvailableContinue = VidCoin.VideoIsAvailableForPlacement(GameConstants.VidCoinPlacementCodeBonus);
    }

    public void ShowAdForVirtualMoney(System.Action _callback)
    {
        // Stored once the ad is asked for and run only after a completed view; the next request
        // drops it.
        ShowAdForVirtualMoney();
        // This assignment must come after the call, because the parameterless overload clears
        // m_FinishedCallback.
        m_FinishedCallback = _callback;
    }

    public void ShowAdForVirtualMoney()
    {
        // The pending reward is set before showing, because the completion handler reads
        // m_CurrentReward to decide what to grant. If neither provider is ready, nothing is shown
        // and no callback ever fires.
        m_CurrentReward = Reward.VIRTUALMONEY;
        m_FinishedCallback = null;

        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            // OnUnityAdsFinish receives the result; only ShowResult.Finished leads to a reward.
            options.resultCallback = OnUnityAdsFinish;
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }
    }

    public void ShowAdForAction(System.Action reward)
    {
        // The callback is kept in m_RewardCallback and queued by GiveReward for the next Update
        // once a view completes.
        m_RewardCallback = reward;
        m_CurrentReward = Reward.ACTION;
        m_FinishedCallback = null;

        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnUnityAdsFinish;
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }
    }

    public void ShowAdForContinue()
    {
        // A completed view makes GiveReward queue GameManager.Instance.Continue for the next
        // Update.
        m_CurrentReward = Reward.RETRY;
        m_FinishedCallback = null;
		
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnUnityAdsFinish;
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
        else if (m_AdAvailableFreeMoney)
        {
            VidCoin.PlayAdForPlacementCode(GameConstants.VidCoinPlacementCodeBonus);
        }
    }

    public void OnUnityAdsFinish(UnityEngine.Advertisements.ShowResult result)
    {
		Debug.LogError("AD FINISHED STATUS : " + result.ToString());
        // Skipped and Failed are only logged, so a partly watched or failed ad grants nothing.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("[UnityAds] Unity validated the view.");

                GiveReward();
                break;

            case ShowResult.Skipped:
                Debug.Log("[UnityAds] User Cancelled the view.");

                break;

            case ShowResult.Failed:
                Debug.Log("[UnityAds] Unity denied the view.");
                break;

        }
    }

    public void GiveReward()
    {
        // VIRTUALMONEY is applied and saved immediately, adding GameConstants.FreeMoneyForAd to
        // the balance. RETRY and ACTION only store a callback that Update invokes next frame, and
        // a second reward before that frame overwrites the slot.
        switch (m_CurrentReward)
        {
            case Reward.VIRTUALMONEY:
                {
                    UserCollection.Instance.AddMoney(GameConstants.FreeMoneyForAd);
                    UserCollection.Instance.Save();
                }
                break;

            case Reward.RETRY:
                {
                    m_threadCallback = GameManager.Instance.Continue;
                }
                break;
            case Reward.ACTION:
                {
                    if (m_RewardCallback != null)
                        m_threadCallback = m_RewardCallback;
                }
                break;
        }

        // The finish callback is moved to the Update slot and cleared here, so it fires once per
        // request.
        if (m_FinishedCallback != null)
        {
            m_threadFinishCallback = m_FinishedCallback;
            m_FinishedCallback = null;
        }
    }

}
