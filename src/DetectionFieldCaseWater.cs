/*
 * A detection case for water cells: any other case type blocks sight, and the player check skips
 * both the water-hiding test and the second check.
 */
using UnityEngine;

public class DetectionFieldCaseWater : DetectionFieldCase {

	public override void TryDetectPlayer()
	{
		// Reads PlayerControl.CachedGridCase instead of the live grid case, and calls Detected
		// directly without the dashing test.
		var playerGridCase = PlayerControl.CachedGridCase;

		if (DEBUG_ShowLog)
			Debug.Log(gameObject.name + " Player has moved. Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ + 
		          " and player is " + PlayerControl.Instance.CurrentGridCase + " and case active : " + m_CaseActive);

		if ((int)playerGridCase.x == OPTIM_CurrentGridCaseX && (int)playerGridCase.z == OPTIM_CurrentGridCaseZ && m_CaseActive)
			if (PlayerControl.Instance.BushState != MovableState.HIDDEN
			    || PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())
				if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN)
				{
					Debug.LogError(gameObject.name + " PLAYER DETECTED on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ);
					PlayerControl.Instance.Detected();
				}
				
	}

	public override bool CaseBlocksFOV(CaseType t, float height)
	{
		// Water cells still obey the base height limit.
		return (t != CaseType.WATER || base.CaseBlocksFOV(t, height));
	}
}
