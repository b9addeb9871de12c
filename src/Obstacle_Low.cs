/*
 * SpecialCase that marks its case as a low obstacle: CaseType always returns
 * CaseType.LOW_OBSTACLE.
 */
using UnityEngine;

using UnityEngine.Networking;
public class Obstacle_Low : SpecialCase {

	public override CaseType CaseType
	{
		get
		{
			return CaseType.LOW_OBSTACLE;
		}
	}
    #region UNET

    void UNetVersion()
    {

    }
    #endregion
}
