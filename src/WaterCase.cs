using UnityEngine;

/// <summary>
/// Marks a water block: its case is WATER (a better special case on it may replace that) and
/// MapSection sets its height one unit under the ground.
/// </summary>
public class WaterCase : SpecialCase
{
	public override CaseType CaseType
	{
		get
		{
			return CaseType.WATER;
		}
	}
}
