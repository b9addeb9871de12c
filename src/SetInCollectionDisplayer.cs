/*
 * Watches a set of item ids in the user's collection. After each late collection update it calls
 * TryUnlockReward once for every id whose item has a quantity above zero, so owning three items of
 * the set calls it three times.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetInCollectionDisplayer : MonoBehaviour {

	public List<string> m_UniqueIdsInSet = new List<string>();

	public Unlockable RewardForFirstCompletion;

	void Start() {
		// The handler subscribes to a static event in Start and is removed when destroyed.
		UserCollection.OnCollectionUpdateLate += UserCollection_OnCollectionUpdateLate;
	}

	void OnDestroy() {
		UserCollection.OnCollectionUpdateLate -= UserCollection_OnCollectionUpdateLate;
	}

	private void UserCollection_OnCollectionUpdateLate()
	{
		foreach(string unlockableUniqueId in m_UniqueIdsInSet)
		{
			ItemInCollection ic = UserCollection.Instance.GetItemInCollectionFromId(unlockableUniqueId);

			if(ic != null && ic.Quantity > 0)
			{
				TryUnlockReward();
			}
		}
	}

	private void TryUnlockReward()
	{
		Debug.LogError("TODO : Unlock reward if needed");
	}
}
