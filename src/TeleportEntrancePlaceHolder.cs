/*
 * Shows or hides its parent according to the saved "Reached_Medium" flag and prepares the maps of
 * FirstSections[1]. When the player enters the trigger, it opens the teleport shop with a seed and
 * a type that are drawn once and then reused.
 */
using UnityEngine;

public class TeleportEntrancePlaceHolder : MonoBehaviour
{

    /// <summary>
    /// -1 means not yet drawn. The seed falls in 0–99 and the type is 0 or 1, because the integer
    /// Random.Range excludes its maximum.
    /// </summary>
    private int N_Seed = -1;
    private int Type = -1;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("Reached_Medium", 0) == 0)
        {
            transform.parent.gameObject.SetActive(false);
        }
        else
        {
            transform.parent.gameObject.SetActive(true);
        }
        MapManager.Instance.FirstSections[1].InitializeHeightMapAndStaticMapAndActiveMovables();
        MapManager.Instance.FirstSections[1].GlobalMapOffset = 10;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (N_Seed == -1)
        {
            N_Seed = Random.Range(0, 100);
        }
        if (Type == -1)
        {
            Type = Random.Range(0, 2);
        }
        if (other.CompareTag("Player"))
        {
            PanelTeleportShop.Instance.OpenPowerUpShopPanel(N_Seed, Type);
        }
    }
}
