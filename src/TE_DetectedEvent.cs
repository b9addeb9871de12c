/*
 * A DETECTED tracking event carrying the enemy type; after the parameterless constructor, Init
 * must run before GetEnemyType, whose unboxing of a missing value throws.
 */
using UnityEngine;

public class TE_DetectedEvent : TrackingEvent
{
	private string enemyTypeKey = "enemy_type";

	public TE_DetectedEvent () : base (EventType.DETECTED)
	{
	}

	public TE_DetectedEvent ( EnemyType enemyType) : base (EventType.DETECTED)
	{
		Init (enemyType);
	}

	public void Init (EnemyType enemyType)
	{
		SetData(enemyTypeKey, enemyType);
	}

	public EnemyType GetEnemyType()
	{
		return (EnemyType)GetData (enemyTypeKey);
	}
}
