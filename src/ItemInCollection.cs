using System;

/// <summary>
/// An item the player holds, by its id, with how many of it.
/// </summary>
[Serializable]
public class ItemInCollection
{
	public string ItemUniqueId;
	public int Quantity;

	public ItemInCollection(string id)
	{
		ItemUniqueId = id;
	}
}
