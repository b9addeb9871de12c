/*
 * Keeps each bonus type's invested orb total in one static list and persists it with
 * BinaryFormatter to a file under Application.persistentDataPath. Load runs once per session;
 * reads create missing entries at zero, and Save rewrites the whole list, so changes made with
 * AddToInvestedAmount stay in memory until Save is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class LongRunProgression
{
    [System.Serializable]
    public class LRIndividualProgression
    {
        public LongRunBonusType type;
        public int currentAmount;

        public LRIndividualProgression(LongRunBonusType t, int amount)
        {
            type = t;
            currentAmount = amount;
        }
    }

    [System.Serializable]
    class LongRunProgressionManager
    {
        public List<LRIndividualProgression> IndividualProgressions = new List<LRIndividualProgression>();
    }

    /// <summary>
    /// Used only when loading: maps each serialized type name to a Type and accepts only the
    /// progression types listed, throwing SerializationException for anything else, including names
    /// that do not resolve.
    /// </summary>
    sealed class ProgressionBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == typeof(LongRunProgressionManager)
                || type == typeof(LRIndividualProgression)
                || type == typeof(LRIndividualProgression[])
                || type == typeof(List<LRIndividualProgression>)
                || type == typeof(LongRunBonusType))
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

    public static bool ProgressionLoaded = false;
    public static List<LRIndividualProgression> InvestedAmounts = new List<LRIndividualProgression>();
    private const string saveFilename = "lrp.sec";

    /// <summary>
    /// Linear search by type; an unknown type gets a new zero entry appended, so even a read grows
    /// the list that the next Save writes.
    /// </summary>
    public static LRIndividualProgression GetLRIndividualProgression(LongRunBonusType t)
    {
        for (int i = 0; i < InvestedAmounts.Count; i++)
        {
            if (InvestedAmounts[i].type.Equals(t))
            {
                return InvestedAmounts [i];
            }
        }

        InvestedAmounts.Add(new LRIndividualProgression(t, 0));
        return InvestedAmounts[InvestedAmounts.Count - 1];
    }

    public static int GetInvestedAmount(LongRunBonusType t)
    {
        return GetLRIndividualProgression(t).currentAmount;
    }
    
    public static void AddToInvestedAmount(LongRunBonusType t, int n)
    {
        LRIndividualProgression lrip = GetLRIndividualProgression(t);
        lrip.currentAmount += n;
    }

    public static string GetSaveFilePath()
    {
        return Path.Combine(Application.persistentDataPath, saveFilename);
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates any existing file, so the saved list replaces the previous one
        // entirely.
        FileStream file = File.Create(GetSaveFilePath());

        LongRunProgressionManager manager = new LongRunProgressionManager();
        manager.IndividualProgressions = InvestedAmounts;
        
        bf.Serialize(file, manager);
        file.Close();
    }
    
    public static void Load()
    {
        // A second call does nothing even if the file changed since; if deserialization throws,
        // the flag stays false and a later call retries.
        if (ProgressionLoaded) {
            return;
        }

        if (File.Exists(GetSaveFilePath())) {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new ProgressionBinder();
            FileStream file = File.Open(GetSaveFilePath(), FileMode.Open);
            LongRunProgressionManager manager = (LongRunProgressionManager)bf.Deserialize(file);
            file.Close();
            InvestedAmounts = manager.IndividualProgressions;

        } 
        else 
        {
            // With no file yet, starts empty and writes an empty save so the next load finds one.
            Debug.LogWarning("No file to load at path : " + GetSaveFilePath());
            InvestedAmounts = new List<LRIndividualProgression> ();
            Save();
        }

        ProgressionLoaded = true;
    }
}
