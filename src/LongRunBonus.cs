/*
 * Computes the level, reward and progress of a bonus. Levels holds the amount each level needs in
 * turn, so the thresholds are running sums. GetCurrentLevel finds the last threshold the amount
 * reaches, and the reward, next-amount and progress methods index Rewards and Levels with that
 * result. The description follows the manager's current language index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LongRunBonus : MonoBehaviour
{
    public LongRunBonusType Type;

    public string Description_EN;
    public string Description_FR;
    public string Description_ES;
    public string Description_IT;
    public string Description_DE;

    public List<int> Levels = new List<int>();
    public List<float> Rewards = new List<float>();

    public bool MaxedOut(int currentAmount)
    {
        return currentAmount >= TotalAmount;
    }

    public int TotalAmount
    {
        get
        {
            int t = 0;
            for (int i = 0; i < Levels.Count; i++)
            {
                t += Levels[i];
            }
            return t;
        }
    }

    /// <summary>
    /// Returns 0 both below the first threshold and when it is reached. With Levels 10, 20, 30 the
    /// thresholds are 10, 30, 60: amounts 0 and 15 give 0, 30 gives 1, and 60 gives 2.
    /// </summary>
    public int GetCurrentLevel(int CurrentAmount)
    {
        int levelIndex = 0;
        int cumulatedAmount = 0;

        for (int i = 0; i < Levels.Count; i++)
        {
            cumulatedAmount += Levels[i];
            if (CurrentAmount >= cumulatedAmount)
            {
                levelIndex = i;
            }
        }

        return levelIndex;
    }

    /// <summary>
    /// Adds up the sizes of levels already reached; with the same Levels, amount 35 gives 10 + 20 =
    /// 30.
    /// </summary>
    public int CumulatedAmountPreviousLevels(int CurrentAmount)
    {
        int cumulatedAmount = 0;
        int totalAmount = 0;
        for (int i = 0; i < Levels.Count; i++)
        {
            totalAmount += Levels[i];

            if (CurrentAmount >= totalAmount)
            {
                cumulatedAmount += Levels[i];
            }
        }

        return cumulatedAmount;
    }

    public int NextLevelAmount(int CurrentAmount)
    {
        int levelIndex = GetCurrentLevel(CurrentAmount);
        if (levelIndex < Levels.Count - 1)
        {
            return Levels[levelIndex + 1];
        }
        else
        {
            return Levels[levelIndex];
        }
    }

    public float GetCurrentReward(int CurrentAmount)
    {
        int levelIndex = GetCurrentLevel(CurrentAmount);
        return Rewards[levelIndex];

    }
    public float GetNextReward(int currentAmount)
    {
        int levelIndex = GetCurrentLevel(currentAmount);
        if (levelIndex < Rewards.Count - 1)
        {
            return Rewards[levelIndex + 1];
        }
        else
        {
            return Rewards[levelIndex];
        }
    }

    /// <summary>
    /// Share of the next level filled, clamped to 0..1. For amount 35 the level is 1 and
    /// NextLevelAmount is Levels[2] = 30, so the result is (35 - 30) / 30 ≈ 0.17.
    /// </summary>
    public float GetCurrentProgress(int CurrentAmount)
    {
        return Mathf.Clamp01((float)(CurrentAmount - CumulatedAmountPreviousLevels(CurrentAmount)) / (float)NextLevelAmount(CurrentAmount));
    }

    public string DescriptionLocalized
    {
        get
        {
            switch ((LanguageCode)LanguageManager.CurrentLanguage)
            {
                default:
                case LanguageCode.ENGLISH: return Description_EN;
                case LanguageCode.FRENCH: return Description_FR;
                case LanguageCode.SPANISH: return Description_ES;
                case LanguageCode.ITALIAN: return Description_IT;
                case LanguageCode.GERMAN: return Description_DE;
            }
        }
    }
}
