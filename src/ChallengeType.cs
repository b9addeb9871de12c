/// <summary>
/// The kinds of challenge ChallengeFactory can build.
/// </summary>
public enum ChallengeType
{
	/// <summary>
	/// This is the default of Challenge.type until Init sets it. Description falls back to these
	/// names, and saved challenges keep the numeric value, so renaming or reordering members
	/// changes what is shown or restored.
	/// </summary>
	UNDEFINED,
	BlinkXTimes,
	BreakXWalls,
	CollectXOrbs,
	DiveIntoWaterXTimes,
	FinishXMissions,
	FrightenXBirds,
	GoThroughALevelInLessThanXSeconds,
	GoThroughXLevels,
	GoThroughXLevelsWithoutKillingAnyone,
	KillEveryoneInOneEntireLevel,
	KillXEnemiesFromHidingSpot,
	KillXEnemiesInLessThanTseconds,
	KillXEnemiesWithTheDash,
	KnockOutXEnemies,
	MoveXCases,
	PickUpXPreciousItems,
	PickupXChests,
	RetryXTimes,
	RunXCasesOnWater,
	ScoreX,
	UseXPowerUps
}
