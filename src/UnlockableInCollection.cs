using System;

/// <summary>
/// An unlockable given as a reward, by its item id; serializable since challenge rewards are saved.
/// </summary>
[Serializable]
public class UnlockableInCollection
{
	public string unlockableUniqueId;

	public UnlockableInCollection(string id)
	{
		unlockableUniqueId = id;
	}
}
