/*
 * Shows a won costume or costume colour on the lottery's reward panel and lets the player equip
 * it. ShowCostume picks the matching carousel entry, hides the previously shown model and tints
 * the body with the won colour when one is found; EquipUnlockedCostume then swaps the player's
 * costume, records it and navigates back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;
using System;

public class PanelCostumeReward : MonoBehaviour
{

    public List<CarouselCharacterCostume> costumes;

    private GameObject myGameObject; // cached
    public GameObject rewardingShareButton;
    public int rewardingShareMoney;
    public Button_ShareScreenshot shareScript;
    public Text costumeNameText;

    public GameObject currentDisplayedCostumeGO;
    private CarouselCharacterCostume currentDisplayedCostume;
    private CharacterColor currentDisplayedCharacterColor;

    void Awake()
    {
        myGameObject = gameObject;
    }

    public void Show()
    {
        myGameObject.SetActive(true);
    }

    public void Hide()
    {
        myGameObject.SetActive(false);
    }

    public void SetCostumeName(string name) {
        costumeNameText.text = name;
    }

    /// <summary>
    /// Takes the first carousel entry whose costume ID matches; with no match the previously
    /// selected entry stays selected.
    /// </summary>
    public void ShowCostume(string costumeUID, string colorSchemeId) {
        foreach (CarouselCharacterCostume costume in costumes) {
            if (costume.linkedCostume.ItemRealId == costumeUID) {
                currentDisplayedCostume = costume;
                break;
            }
        }

        if (currentDisplayedCostumeGO != null) {
            currentDisplayedCostumeGO.SetActive(false);
        }

        currentDisplayedCostume.gameObject.SetActive(true);
        currentDisplayedCostumeGO = currentDisplayedCostume.uiCostume.gameObject;
        currentDisplayedCostumeGO.SetActive(true);

        DisplayButtonRewardingShare();

        // The won colour is the lottery's unlockable of that ID; a costume's own ID names none,
        // and no colour is applied.
        currentDisplayedCharacterColor = null;
        // No break, so with repeated IDs the last unlockable wins; the as-cast leaves null for one
        // that is not a CharacterColor.
        foreach (Unlockable unlockable in LotteryManager.Instance.unlockables) {
            if (unlockable.ItemRealId == colorSchemeId)
                currentDisplayedCharacterColor = unlockable as CharacterColor;
        }
        if (currentDisplayedCharacterColor != null) {
            currentDisplayedCostume.uiCostume.ApplyMaterialToBodyRenderers(currentDisplayedCharacterColor.material);
        }
    }

    public void EquipUnlockedCostume() {
        // Smoke spawns half a case's height above the player's position.
        FXManager.Instance.PlaySmoleParticles(PlayerControl.Instance.transform.position + new Vector3(0, GridElement.CaseScale.y / 2, 0));
        PlayerControl.Instance.m_Costume.gameObject.SetActive(false);
        PlayerControl.Instance.m_Costume = currentDisplayedCostume.linkedCostume;
        PlayerControl.Instance.m_Costume.gameObject.SetActive(true);
        // Stores ItemUniqueId under this key, while the analytics below report ItemRealId.
        PlayerPrefs.SetString("lastCostumeUsedId", currentDisplayedCostume.linkedCostume.ItemUniqueId);

        if (GoogleAnalyticsV3.instance != null) {
            GoogleAnalyticsV3.instance.LogEvent ("Costume", "Equip Costume", currentDisplayedCostume.linkedCostume.ItemRealId, 1L);
        }

        String customEventName = "Equip Costume";
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("CostumeID", currentDisplayedCostume.linkedCostume.ItemRealId);
        parameters.Add("CurrentMoney", UserCollection.Instance.CurrentMoney);
        Analytics.CustomEvent(customEventName, parameters);

        // Messy but effective
        if (UIGameplayController.Instance.LastDisplayedScreens.Contains((int)PanelName.Garage))
        {
            // Goes back two screens when the Garage is in the screen history, and one screen
            // otherwise.
            UIGameplayController.Instance.ShowPreviousScreen(2);
        } 
        else
        {
            UIGameplayController.Instance.ShowPreviousScreen();
        }
    }

    public void DisplayButtonRewardingShare() {
    }

    public void HideButtonRewardingShare() {
    }

    public void GetRewardingShareMoney() {
        UserCollection.Instance.AddMoney(rewardingShareMoney);
        HideButtonRewardingShare();
        Debug.LogError("TODO");
    }
}
