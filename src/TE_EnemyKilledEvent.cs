/*
 * A KILL_ENEMY tracking event carrying the enemy type, the enemy's and previous case types, and
 * hidden and dashing flags, stored in the payload under fixed keys.
 */
using UnityEngine;

public class TE_EnemyKilledEvent : TrackingEvent
{
	private string enemyTypeKey = "enemy_type";
	private string enemyCaseTypeKey = "enemy_case_type";
	private string prevCaseKey = "previous_case_type";
	private string hiddenStatusKey = "hidden_status";
	private string dashingStatusKey = "dashing_status";


	/// <summary>
	/// Leaves the payload empty; call Init before any getter, since each unboxes its value and
	/// throws on a missing key.
	/// </summary>
	public TE_EnemyKilledEvent () : base (EventType.KILL_ENEMY)
	{
	}

	public TE_EnemyKilledEvent ( EnemyType enemyType, CaseType enemyCaseType, CaseType prevCase, bool hiddenStatus, bool dashingStatus) : base (EventType.KILL_ENEMY)
	{
		Init (enemyType, enemyCaseType, prevCase, hiddenStatus, dashingStatus);
	}

	public void Init (EnemyType enemyType, CaseType enemyCaseType, CaseType prevCase, bool hiddenStatus, bool dashingStatus)
	{
		// Values are boxed into the payload; calling Init again overwrites all five.
		SetData(enemyTypeKey, enemyType);
		SetData(enemyCaseTypeKey, enemyCaseType);
		SetData(prevCaseKey, prevCase);
		SetData(hiddenStatusKey, hiddenStatus);
		SetData(dashingStatusKey, dashingStatus);
	}

	public EnemyType GetEnemyType()
	{
		return (EnemyType)GetData (enemyTypeKey);
	}

	public CaseType GetEnemyCaseType()
	{
		return (CaseType)GetData (enemyCaseTypeKey);
	}

	public CaseType GetPreviousCaseType()
	{
		return (CaseType)GetData (prevCaseKey);
	}

	public bool GetHiddenStatus()
	{
		return (bool)GetData (hiddenStatusKey);
	}

	public bool GetDashingStatus()
	{
		return (bool)GetData (dashingStatusKey);
	}

}
