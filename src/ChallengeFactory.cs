/*
 * Builds a ready-to-use challenge for a ChallengeType at a player level. The level picks a
 * LevelMultiplier from the table, then each type case scales its own base objective and base
 * reward by that pair before chaining Config and AddReward. Levels outside the table are clamped
 * with an error log, and UNDEFINED or unknown types log an error and return null, so callers must
 * check the result.
 */
using System;
using UnityEngine;

/// <summary>
/// This factory creates a Challenge depending on a given type ChallengeType.
/// </summary>
public class ChallengeFactory {

	/// <summary>
	/// Pair of scale factors for one level: objectiveMultiplier scales a type's base target count
	/// and rewardMultiplier scales its base reward amount.
	/// </summary>
	public struct LevelMultiplier {
		public float objectiveMultiplier;
		public float rewardMultiplier;
		
		public LevelMultiplier(float objectiveM, float rewardM) {
			this.objectiveMultiplier = objectiveM;
			this.rewardMultiplier = rewardM;
		}
	}

	// These constants define the objective multiplier and reward multiplier for each level.
	public static LevelMultiplier[] Level_ObjectiveMultiplier = {
		new LevelMultiplier(1.0f, 1.0f),
		new LevelMultiplier(1.25f, 1.5f),
		new LevelMultiplier(1.5f, 2.0f),
		new LevelMultiplier(2.0f, 2.5f),
		new LevelMultiplier(2.5f, 3.0f),
		new LevelMultiplier(3.0f, 4.0f),
		new LevelMultiplier(4.0f, 5.0f),
		new LevelMultiplier(7.0f, 8.5f),
		new LevelMultiplier(8.0f, 10.0f),
		new LevelMultiplier(10.0f, 15.0f),
		new LevelMultiplier(15.0f, 20.0f)
	};

	/// <summary>
	/// Creates a new challenge based on a type, at level 0.
	/// </summary>
	/// <returns>The new challenge.</returns>
	/// <param name="type">Challenge type name.</param>
	public static Challenge CreateNewChallenge(ChallengeType type) {
		// Level 0 uses the first table entry, which scales both the objective and the reward by 1.
		return CreateNewChallenge(type, 0);
	}

	/// <summary>
	/// Creates a new challenge based on a type and a level.
	/// </summary>
	/// <returns>The new challenge.</returns>
	/// <param name="type">Challenge type name.</param>
	/// <param name="level">Player level.</param>
	public static Challenge CreateNewChallenge(ChallengeType type, int level) {
		// This default is always overwritten by one of the three branches below.
		LevelMultiplier multiplier = new LevelMultiplier(1f, 1f);
		// Clamps the level to the table: with 11 entries, level 11 or more uses index 10 (15x
		// objective, 20x reward), and any negative level uses index 0.
		if (level >= Level_ObjectiveMultiplier.Length) {
			UnityEngine.Debug.LogError("Level too High");
			multiplier = Level_ObjectiveMultiplier[Level_ObjectiveMultiplier.Length - 1];
		} else if (level < 0) {
			UnityEngine.Debug.LogError("Level too low");
			multiplier = Level_ObjectiveMultiplier[0];
		} else {
			multiplier = Level_ObjectiveMultiplier[level];
		}
		switch (type) {
		case ChallengeType.GoThroughXLevels:
			// The objective is base times multiplier, truncated by the int cast; at level 1 this
			// gives (int)(5 * 1.25) = 6 levels and a reward of 50 * 1.5 = 75.
			return new C_GoThroughXLevels().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.PickUpXPreciousItems:
			// Builds the same class with the same numbers as the PickupXChests case below.
			return new C_PickupXChests().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.KnockOutXEnemies:
			return new C_KnockOutXEnemies().Config((int)(15 * multiplier.objectiveMultiplier)).AddReward(new Reward(100.0f * multiplier.rewardMultiplier));
		case ChallengeType.FrightenXBirds:
			return new C_FrightenXBirds().Config((int)(10 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.DiveIntoWaterXTimes:
			return new C_DiveWaterXTimes().Config((int)(10 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.BlinkXTimes:
			return new C_BlinkXTimes().Config((int)(10 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.GoThroughXLevelsWithoutKillingAnyone:
			return new C_FinishXLevelsWithoutKill().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(100.0f * multiplier.rewardMultiplier));
		case ChallengeType.KillEveryoneInOneEntireLevel:
			// Has no Config call, so the level scales only the reward.
			return new C_KillEveryoneInLevel().AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.BreakXWalls:
			return new C_BreakXWalls().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.RunXCasesOnWater:
			return new C_RunXCasesOnWater().Config((int)(50 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.KillXEnemiesFromHidingSpot:
			return new C_KillXEnemiesFromHidingSpot().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.KillXEnemiesWithTheDash:
			return new C_KillXEnemiesWithDash().Config((int)(10 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.CollectXOrbs:
			return new C_CollectXOrbs().Config((int)(20 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.GoThroughALevelInLessThanXSeconds:
			// The 15 passed to Config is fixed, so the level changes only the reward.
			return new C_FinishALevelInXSeconds().Config(15).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.KillXEnemiesInLessThanTseconds:
			// Config gets fixed values (3 and 5.0), so only the reward scales with the level.
			return new C_KillXEnnemiesInLessThanTSeconds().Config(3, 5.0f).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.RetryXTimes:
			return new C_RetryXTimes().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.ScoreX:
			return new C_ScoreXPoints().Config((int)(50 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.UseXPowerUps:
			return new C_UseXPowerUps().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.MoveXCases:
			return new C_MoveXCases().Config((int)(100 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.PickupXChests:
			return new C_PickupXChests().Config((int)(5 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.FinishXMissions:
			// With a base of 1, truncation gives an objective of 1 for levels 0 to 2 (1.0, 1.25,
			// 1.5) and 2 from level 3 onward.
			return new C_FinishXMissions().Config((int)(1 * multiplier.objectiveMultiplier)).AddReward(new Reward(50.0f * multiplier.rewardMultiplier));
		case ChallengeType.UNDEFINED:
			// Enum.GetName puts the type's name in the log message before returning null.
			UnityEngine.Debug.LogError("[Challenge Factory] Cant find Challenge initialiser for type " + Enum.GetName(typeof(ChallengeType), type));
			return null;
		default:
			// Reached for any enum value that has no case above.
			UnityEngine.Debug.LogError("[Challenge Factory] Cant find Challenge initialiser for type " + Enum.GetName(typeof(ChallengeType), type));
			return null;
		}
	}

}
