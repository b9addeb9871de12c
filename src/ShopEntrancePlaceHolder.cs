/*
 * A shop trigger that opens the power-up shop panel when the Player enters. It passes a seed from
 * 0 to 99 and a type from 0 to 3, rolled when any collider first enters and kept afterwards, so
 * re-entering shows the same shop. Close marks the shop closed and hides the sibling SHOPKEEPER
 * with a particle puff. LastEnteredShop records the last shop opened.
 */
using UnityEngine;

public class ShopEntrancePlaceHolder : MonoBehaviour {

    Transform ShopKeeper;

    private int N_Seed = -1;
    private int Type = -1;

    private bool ShopIsClosed = false;

    private void OnTriggerEnter(Collider other)
    {
        if(N_Seed == -1)
        {
            N_Seed = Random.Range(0, 100);
        }
        if(Type == -1)
        {
            Type = Random.Range(0, 4);     
        }
        
        
        if (other.CompareTag("Player") && !ShopIsClosed)
        {

            PanelPowerUpShop.Instance.OpenPowerUpShopPanel(N_Seed, Type);
            LastEnteredShop = this;
        }


    }

    public void Close()
    {
        ShopIsClosed = true;

        ShopKeeper = this.transform.parent.Find("SHOPKEEPER");
        FXManager.Instance.PlaySmoleParticles(ShopKeeper.position);
        ShopKeeper.gameObject.SetActive(false);
    }

    public static ShopEntrancePlaceHolder LastEnteredShop = null;

}
