/*
 * A case that never tries children or detects the player; it only marks m_AffectedCase as
 * Blindsided while its own cell blocks sight, and clears the flag when it is shown.
 */
using UnityEngine;

public class DetectionFieldSpecialCase : DetectionFieldCase {

	public DetectionFieldCase m_AffectedCase;

	public override void TryShowSelfAndChildren(float movableHeight)
	{
		m_CurrentParentHeight = movableHeight;
		m_CurrentCaseHeight = MapManager.Instance.GetCaseHeight(OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);

		if (CaseBlocksFOV(cached_MapManager.GetCaseType(OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ), m_CurrentCaseHeight))
		{
			// The affected case reads this flag in its next TryShowSelfAndChildren, so this case
			// must run first for the flag to apply in the same pass.
			m_AffectedCase.Blindsided = true;
			if (DEBUG_ShowLog) 
				Debug.Log(gameObject.name + " is being disabled 5");
			m_SelfGameObject.SetActive(false);
			m_CaseActive = false;
		}
		else
		{
			if (DEBUG_ShowLog) 
				Debug.Log("height of current case : " + m_CurrentCaseHeight);
			transform.position = new Vector3(transform.position.x, m_CurrentCaseHeight + DetectionFieldCase.GroundOffset, transform.position.z);
			m_SelfGameObject.SetActive(true);
			m_CaseActive = true;
			m_AffectedCase.Blindsided = false;

		}
	}

	public override bool CaseBlocksFOV(CaseType t, float height)
	{
		if (DEBUG_ShowLog)
			Debug.Log(gameObject.name + " grid case : " + CurrentGridCase.ToString() + " has height:  " + height + " and case active : " + m_CaseActive);
		// Unlike the base rule, water hiding spots also block here.
		return t == CaseType.OBSTACLE || t == CaseType.HIDING_SPOT || t == CaseType.WATER_HIDING_SPOT || Mathf.Abs(m_CurrentParentHeight - height) > DetectionFieldCase.MaxHeightDifferenceWithMovable;
	}

	public override void TryDetectPlayer(){ return; }
}
