using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The player's collection: money, items held and mission results, saved as one binary file in
/// persistent data.
/// </summary>
[Serializable]
public class UserCollection
{
	public static UserCollection Instance;

	/// <summary>
	/// Raised once the items of the collection have changed.
	/// </summary>
	public static event Action OnCollectionUpdateLate;

	private const string saveFilename = "uc.sec";

	private int m_Money;
	private List<ItemInCollection> m_Items = new List<ItemInCollection>();
	private List<MissionResult> m_MissionResults = new List<MissionResult>();

	sealed class CollectionBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type type = Type.GetType(typeName + ", " + assemblyName);
			// Only the save's own types are built from the file.
			if (type == typeof(UserCollection)
				|| type == typeof(ItemInCollection)
				|| type == typeof(ItemInCollection[])
				|| type == typeof(List<ItemInCollection>)
				|| type == typeof(MissionResult)
				|| type == typeof(MissionResult[])
				|| type == typeof(List<MissionResult>))
			{
				return type;
			}
			throw new SerializationException("Unexpected type in save file: " + typeName);
		}
	}

	/// <summary>
	/// Loads the collection once; later calls keep the one in memory.
	/// </summary>
	public static void Init()
	{
		if (Instance == null)
		{
			Instance = Load();
		}
	}

	public static string GetSaveFilePath()
	{
		return Path.Combine(Application.persistentDataPath, saveFilename);
	}

	static UserCollection Load()
	{
		if (File.Exists(GetSaveFilePath()))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new CollectionBinder();
			FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);
			try
			{
				return (UserCollection)bf.Deserialize(file);
			}
			catch (Exception e)
			{
				Debug.LogError("Unable to deserialize collection: " + e.ToString());
			}
			finally
			{
				file.Close();
			}
		}
		else
		{
			Debug.LogWarning("No file to load at path : " + GetSaveFilePath());
		}
		return new UserCollection();
	}

	public void Save()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(GetSaveFilePath());
		bf.Serialize(file, this);
		file.Close();
	}

	/// <summary>
	/// Empties the collection (money, items, mission results) and saves it.
	/// </summary>
	public void Reset()
	{
		m_Money = 0;
		m_Items.Clear();
		m_MissionResults.Clear();
		Save();
		OnMoneyChanged();
		OnCollectionChanged();
	}

	#region Money
	public int CurrentMoney
	{
		get
		{
			return m_Money;
		}
	}

	public void AddMoney(int n)
	{
		m_Money += n;
		OnMoneyChanged();
	}

	public bool RemoveMoney(int amount, string reason)
	{
		return RemoveMoney(amount, reason, false);
	}

	/// <summary>
	/// Pays only when the money is enough, and tells whether it was paid; silent leaves the spending
	/// unlogged.
	/// </summary>
	public bool RemoveMoney(int amount, string reason, bool silent)
	{
		if (amount > m_Money)
		{
			return false;
		}
		m_Money -= amount;
		if (!silent)
		{
			Debug.Log("Money spent : " + amount + " for " + reason);
		}
		OnMoneyChanged();
		return true;
	}

	void OnMoneyChanged()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.FireEvent(EventType.MONEY);
		}
	}
	#endregion

	#region Items
	public void AddItemToCollection(string id)
	{
		AddItemToCollection(id, false);
	}

	/// <summary>
	/// Adds one of the item; with onlyIfNotUnlocked, an item already held is left as it is.
	/// </summary>
	public void AddItemToCollection(string id, bool onlyIfNotUnlocked)
	{
		ItemInCollection item = GetItemInCollectionFromId(id);
		if (item == null)
		{
			item = new ItemInCollection(id);
			m_Items.Add(item);
		}
		else if (onlyIfNotUnlocked && item.Quantity > 0)
		{
			return;
		}
		item.Quantity++;
		OnCollectionChanged();
	}

	public void AddItemToCollection(UnlockableInCollection unlockable)
	{
		AddItemToCollection(unlockable.unlockableUniqueId);
	}

	public bool IsItemUnlocked(string id)
	{
		ItemInCollection item = GetItemInCollectionFromId(id);
		return item != null && item.Quantity > 0;
	}

	public ItemInCollection GetItemInCollectionFromId(string id)
	{
		foreach (ItemInCollection item in m_Items)
		{
			if (item.ItemUniqueId == id)
			{
				return item;
			}
		}
		return null;
	}

	void OnCollectionChanged()
	{
		if (OnCollectionUpdateLate != null)
		{
			OnCollectionUpdateLate();
		}
	}
	#endregion

	#region Missions
	/// <summary>
	/// The saved result of a mission; an unplayed one gets a result with no completion, kept so that
	/// later updates reach the same object.
	/// </summary>
	public MissionResult GetMissionResult(string id)
	{
		foreach (MissionResult r in m_MissionResults)
		{
			if (r.MissionUniqueId == id)
			{
				return r;
			}
		}
		MissionResult result = new MissionResult(id);
		m_MissionResults.Add(result);
		return result;
	}

	/// <summary>
	/// Keeps the best of the saved and the new result, so keys once earned stay, and saves.
	/// </summary>
	public void UpdateMissionResult(string id, MissionResult mr)
	{
		MissionResult best = GetMissionResult(id);
		best.Completed |= mr.Completed;
		best.CompletedNoKill |= mr.CompletedNoKill;
		if (mr.CompletionTime != -1 && (best.CompletionTime == -1 || mr.CompletionTime < best.CompletionTime))
		{
			best.CompletionTime = mr.CompletionTime;
		}
		Save();
	}

	/// <summary>
	/// Skull keys earned over all the missions, counted by each mission as in Mission.KeysEarned.
	/// </summary>
	public int CurrentKeys
	{
		get
		{
			int keys = 0;
			MissionPack pack = MapManager.Instance.AllMissionsPack;
			for (int i = 0; i < pack.MissionPaths.Count; i++)
			{
				Mission mission = ((GameObject)Resources.Load(Path.Combine(pack.PrefabPath, pack.MissionPaths[i]))).GetComponent<Mission>();
				mission.SetUniqueId(pack.MissionIds[i]);
				mission.ForceResultUpdate();
				keys += mission.KeysEarned;
			}
			return keys;
		}
	}
	#endregion
}
