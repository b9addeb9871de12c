/*
 * An enemy limited to free and water cases; obstacles, hiding spots and breakable cases are
 * refused, and any other case type is logged as an error and refused too. Serialization adds
 * nothing beyond the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyWater : Enemy
{
	public override bool IsCaseCompatible(CaseType _caseType)
	{
		bool res = false;

		switch(_caseType)
		{
			case CaseType.OBSTACLE:
			case CaseType.LOW_OBSTACLE:
			case CaseType.HIDING_SPOT:
			case CaseType.BREAKABLE:
			case CaseType.WATER_HIDING_SPOT:
				res = false;
				break;
			case CaseType.FREE:
			case CaseType.WATER:
				res = true;
				break;
			default:
				Debug.LogError("No casetype recognized");
				res = false;
				break;
		}

		return res;
	}

	private void UNetVersion()
	{

	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool dirty = false;

		dirty |= base.OnSerialize (writer, forceAll);

		return dirty;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
	}
}
