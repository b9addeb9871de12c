/*
 * Checks the user collection for whether this item's normalised id is unlocked.
 */
using UnityEngine;

public class Unlockable : MonoBehaviour
{
    public string ItemUniqueId;

    string realid = null;

    public bool IsUnlocked
    {
        get
        {
			return UserCollection.Instance.IsItemUnlocked(ItemRealId);
        }
    }

    public string ItemRealId
    {
        get{
            if (string.IsNullOrEmpty(realid))
            {
                // Cached once computed: "Red Car-2" becomes "red_car_2".
                realid = ItemUniqueId.Replace(' ', '_').Replace('-', '_').ToLower();
            }
            return realid;
        }
    }
}
