/*
 * Toggles the money reward panel through its GameObject cached in Awake, and writes the won amount
 * into its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMoneyReward : MonoBehaviour
{
    public Text amountText;

    private GameObject myGameObject; // cached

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
    
    public void SetMoneyAmount(int amount)
    {
        amountText.text = amount.ToString();
    }
}
