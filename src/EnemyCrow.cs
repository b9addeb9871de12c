/*
 * Enemy variant that reports every case type as compatible.
 */
using UnityEngine;

public class EnemyCrow : Enemy
{
	public override bool IsCaseCompatible (CaseType _caseType)
	{
		return true;
	}
}
