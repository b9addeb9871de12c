/*
 * SpecialCase that marks its case as an obstacle: CaseType always returns CaseType.OBSTACLE.
 */
using UnityEngine;

using UnityEngine.Networking;

public class Obstacle : SpecialCase {

	public override CaseType CaseType
	{
		get
		{
			return CaseType.OBSTACLE;
		}
	}
    #region UNET

    void UNetVersion()
    {

    }
    #endregion
}
