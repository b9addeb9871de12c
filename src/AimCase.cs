using UnityEngine;

/// <summary>
/// One case a target ability can aim at, placed around the player. Its collider is what the aiming
/// tap hits; it shows only when its grid case is within reach in height.
/// </summary>
public class AimCase : MonoBehaviour
{
	public void CheckIfCaseCompatible(float playerHeight, float maxDifference)
	{
		// Same conversion as TargetAbility uses on the hit collider, so the checked case is the
		// one that would be aimed at.
		Vector3 gridCase = GridElement.GetGridCaseFromRealWorldPosition(transform.position);
		float caseHeight = MapManager.Instance.GetCaseHeight(gridCase);

		bool compatible = Mathf.Abs(caseHeight - playerHeight) <= maxDifference;

		// An inactive case has no live collider, so it can't be hit.
		gameObject.SetActive(compatible);
	}
}
