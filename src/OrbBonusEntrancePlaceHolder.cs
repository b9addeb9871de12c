/*
 * Entrance trigger for a bonus shop: the player entering opens the BonusShop panel and records
 * this entrance in LastEnteredShop, until Close shuts it, hides the parent and rebuilds the
 * section's maps.
 */
using UnityEngine;

public class OrbBonusEntrancePlaceHolder : MonoBehaviour
{
    public static OrbBonusEntrancePlaceHolder LastEnteredShop = null;
    public MapSection ParentSection;
    private int N_Seed = -1;
    private int Type = -1;
    private Transform ShopKeeper;
    private bool ShopIsClosed = false;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !ShopIsClosed  )
        {
            UIGameplayController.Instance.ShowScreen((int)PanelName.BonusShop);
            LastEnteredShop = this;
        }
        
    }

    public void Close()
    {
        ShopIsClosed = true;
        // The parent must have a child named SHOPKEEPER, as its position is read right away.
        ShopKeeper = transform.parent.Find("SHOPKEEPER");
        FXManager.Instance.PlaySmoleParticles(ShopKeeper.position);
        transform.parent.gameObject.SetActive(false);
        if (ParentSection != null)
        {
            // La je refresh le tileMap pour enlever cette floppé de savonette obtenu bêtement par la qt de case dans cette houblonerie
            int savedOffset = ParentSection.GlobalMapOffset;
            ParentSection.InitializeHeightMapAndStaticMapAndActiveMovables();
            ParentSection.GlobalMapOffset = savedOffset;
        }
    }


}
