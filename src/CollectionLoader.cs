/*
 * Seeds the user's collection when the scene starts. Awake initializes UserCollection so that its
 * Instance exists before any Start runs. Start first clears the collection if resetCollection is
 * checked, but only in a debug build or the editor. It then moves any money stored under the
 * "Money" PlayerPrefs key into the collection. Next it adds the inspector-listed Unlockables and
 * the by-name items, and partialLoad can cap these additions. Finally it saves and can remove
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionLoader : MonoBehaviour {
    [Header("Check to reset user Collection (isDebugBuild secured)")]
    public bool resetCollection = false;
	[Header("Check load only the firsts elements")]
	public bool partialLoad = false;
	[Header("if partialLoad nb elements to load")]
	public int nbToLoad=0;
	public bool destroyAfterLoading = false;

    [Header("Will be added to user collection if not already unlocked")]
    public List<Unlockable> addToUnlocked;

	public List<string> addToUnlockedByName;

	// Use this for initialization
	void Awake () {
		//Init needs to be done first
        UserCollection.Init();
	}

    private void Start()
    {
        if (Debug.isDebugBuild || Application.isEditor)
        {
            if (resetCollection)
            {
				Debug.LogError("Resetting collection");
                UserCollection.Instance.Reset();
            }
                
        }

		// One counter spans both lists, so the cap is shared. For example, with nbToLoad = 3 and
		// two Unlockables, only the first by-name entry is added.
		var itemLoaded = 0;

        // tmp de 2016.09 - migration des monnaies dans la collection
        int oldMoneys = PlayerPrefs.GetInt("Money", 0);
        // GetInt returns 0 when the key is missing, so only a non-zero stored amount is migrated.
        // The collection is saved before the key is removed, and a copy stays under
        // "backup_Money".
        if (oldMoneys != 0)
        {
            UserCollection.Instance.AddMoney(oldMoneys);
            UserCollection.Instance.Save();
            PlayerPrefs.SetInt("backup_Money", oldMoneys);
            PlayerPrefs.SetInt("Money", 0);
            PlayerPrefs.DeleteKey("Money");
        }

        // fin tmp de 2016.09


        if (addToUnlocked != null)
		{
			if (addToUnlocked.Count>1)
				Debug.LogError("A LOT OF UNLOCKABLES BY DEFAULT !!! MAKE SURE YOU'RE NOT BUILDING FOR RELEASE !!!!");

			foreach (Unlockable u in addToUnlocked)
			{	
				// With partialLoad set and nbToLoad at 0, nothing from either list is added.
				if(partialLoad && itemLoaded>=nbToLoad)
					break;
				
				UserCollection.Instance.AddItemToCollection(u.ItemRealId, true);
				itemLoaded++;
			}
		}

		if (addToUnlockedByName != null)
		{
			foreach (string u in addToUnlockedByName)
			{	
				if(partialLoad && itemLoaded>=nbToLoad)
					break;
				UserCollection.Instance.AddItemToCollection(u, true);
				itemLoaded++;
			}
		}
			
        // update and save
        UserCollection.Instance.Save();

		// Destroy(this) removes only this component, not its GameObject.
		if(destroyAfterLoading)
			Destroy(this);
    }
}
