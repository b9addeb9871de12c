/*
 * Drives one cell of a tree-shaped detection field: each case works out its map cell from the root
 * field's cell and facing, decides whether it can be seen from the root's height, shows or hides
 * itself, and reports the player when they stand on it. SetRoot must run before
 * UpdateRealGridCase, and that before TryShowSelfAndChildren, because each step reads what the
 * previous one stored. Each of these recurses into m_DetectionChildren.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DetectionFieldCase : GridElement {

	/// <summary>
	/// Largest height gap, in world units, allowed between the root's height and a case; with the
	/// root at 2, a case at 7 blocks sight and one at 6 does not.
	/// </summary>
	public static float MaxHeightDifferenceWithMovable = 4.5f;

	public static float GroundOffset = 0.05f;

	protected GameObject m_SelfGameObject;

	protected MapManager m_MapManager;

	public bool DoesNotDetectOrDisplay = false;

	public bool DEBUG_ShowLog = false;

	public List<DetectionFieldCase> m_DetectionChildren = new List<DetectionFieldCase>();

	public Vector2 m_RootCaseOffset;

	/// <summary>
	/// Offset of this case from its parent transform, in whole cases, which UpdateRealGridCase
	/// rotates into a map cell.
	/// </summary>
	public int OPTIM_RootOffsetX;

	public int OPTIM_RootOffsetZ;

	public int OPTIM_CurrentGridCaseX;

	public int OPTIM_CurrentGridCaseY;

	public int OPTIM_CurrentGridCaseZ;

	protected bool m_CaseActive = false;

	protected DetectionField RootDetectionField;

	protected float m_CurrentParentHeight = 0.0f;

	protected float m_CurrentCaseHeight = 0.0f;

	/// <summary>
	/// Set by a DetectionFieldSpecialCase; while true the case stays hidden but its children are
	/// still tried.
	/// </summary>
	public bool Blindsided = false;

	protected MapManager cached_MapManager
	{
		get
		{
			if (m_MapManager == null)
			{
				m_MapManager = MapManager.Instance;
			}
			return m_MapManager;
		}
	}

	// Use this for initialization
	void Awake () {

		m_SelfGameObject = gameObject;

		// Draws 0 to 3; a 3 matches no branch and keeps the scene rotation. Setting
		// localEulerAngles also zeroes the x and z rotation.
		var randomDirections = UnityEngine.Random.Range(0, 4);
		// The seed is replaced after the draw, so it only affects later random calls; the id keeps
		// cases that awake in the same tick apart.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks + GetInstanceID();

		if (randomDirections == 0) // init -90
			transform.localEulerAngles = new Vector3(0.0f, -90, 0.0f);
		else if (randomDirections == 1) // init +90
			transform.localEulerAngles = new Vector3(0.0f, 90, 0.0f);
		else if (randomDirections == 2) //init 180
			transform.localEulerAngles = new Vector3(0.0f, 180, 0.0f);

	}

	/// <summary>
	/// Start runs once, so a case unsubscribed by DisableSelfAndHideChildren is not subscribed
	/// again by this class.
	/// </summary>
	private void Start()
	{
		PlayerControl.OnPlayerMovement += TryDetectPlayer;
	}

	private void OnDestroy()
	{
		PlayerControl.OnPlayerMovement -= TryDetectPlayer;
	}

	public void SetRoot(DetectionField field)
	{
		RootDetectionField = field;
		// Local position divided by the case size and rounded: a local position of (18, 0, -9)
		// gives offsets X = 2 and Z = -1.
		m_RootCaseOffset = new Vector2(Mathf.RoundToInt(transform.localPosition.x * CaseScaleInv.x), Mathf.RoundToInt(transform.localPosition.z * CaseScaleInv.z));
		
		OPTIM_RootOffsetX = Mathf.RoundToInt(transform.localPosition.x * CaseScaleInv.x);
		OPTIM_RootOffsetZ = Mathf.RoundToInt(transform.localPosition.z * CaseScaleInv.z);
		foreach (var caseField in m_DetectionChildren)
		{
			caseField.SetRoot(field);
		}
	}

	public void UpdateRealGridCase(int x, int y, int z)
	{
		// Rotates the offsets by the root's facing. With offsets X = 2, Z = -1 and root cell (10,
		// 0, 5): (0, 1) gives (12, 0, 4), (0, -1) gives (8, 0, 6), (1, 0) gives (9, 0, 3), (-1, 0)
		// gives (11, 0, 7).
		Vector2 orientation = RootDetectionField.CurrentOrientation;

		if (orientation.x != 0)
		{
			if (orientation.x > 0)
			{
				OPTIM_CurrentGridCaseX = x + OPTIM_RootOffsetZ;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z - OPTIM_RootOffsetX;
			}
			else
			{
				OPTIM_CurrentGridCaseX = x - OPTIM_RootOffsetZ;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z + OPTIM_RootOffsetX;
			}
		}
		else
		{
			if (orientation.y > 0)
			{
				OPTIM_CurrentGridCaseX = x + OPTIM_RootOffsetX;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z + OPTIM_RootOffsetZ;
			}
			else
			{
				OPTIM_CurrentGridCaseX = x - OPTIM_RootOffsetX;
				OPTIM_CurrentGridCaseY = y;
				OPTIM_CurrentGridCaseZ = z - OPTIM_RootOffsetZ;
			}
		}
	
		// Children receive the root's cell, not this case's, and apply their own offsets to it.
		foreach (var caseField in m_DetectionChildren)
		{
			caseField.UpdateRealGridCase(x, y, z);
		}
	}

	public virtual void DisableSelfAndHideChildren()
	{
		// Unlike HideSelfAndHideChildren, this also stops the case and its subtree from reacting
		// to player movement.
		PlayerControl.OnPlayerMovement -= TryDetectPlayer;
		m_SelfGameObject.SetActive(false);
		if (DEBUG_ShowLog) 
			Debug.Log(gameObject.name + " is being disabled 3");
		m_CaseActive = false;
		foreach (var caseField in m_DetectionChildren)
		{

			caseField.DisableSelfAndHideChildren();
		}
	}

	public virtual void HideSelfAndHideChildren()
	{
		m_SelfGameObject.SetActive(false);
		if (DEBUG_ShowLog) 
			Debug.Log(gameObject.name + " is being disabled 2");
		m_CaseActive = false;
		foreach (var caseField in m_DetectionChildren)
			caseField.HideSelfAndHideChildren();

	}


	/// <summary>
	/// Hides self and tries to display children if height is ok.
	/// </summary>
	/// <param name="movableHeight"></param>
	public virtual void HideSelfAndTryChildren(float movableHeight)
	{
		if (DEBUG_ShowLog) 
			Debug.LogError(gameObject.name + " is being disabled 1");
		m_CaseActive = false;
		m_SelfGameObject.SetActive(false);
		// Children are tried with the same root height, so this hidden case does not block sight
		// to the cases behind it.
		foreach (var field in m_DetectionChildren)
			field.TryShowSelfAndChildren(movableHeight);
	}

	public virtual void TryShowSelfAndChildren(float movableHeight)
	{
		if (DEBUG_ShowLog)
			Debug.LogError("Trying");
		m_CurrentParentHeight = movableHeight;
		m_CurrentCaseHeight =  MapManager.Instance.GetCaseHeight(OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);

		var caseType = cached_MapManager.GetCaseType(OPTIM_CurrentGridCaseX, OPTIM_CurrentGridCaseY, OPTIM_CurrentGridCaseZ);

		// A blocking case hides its whole subtree; an undetectable or blindsided one hides only
		// itself; otherwise the case is shown and its children are tried.
		if (CaseBlocksFOV(caseType, m_CurrentCaseHeight))
		{
			HideSelfAndHideChildren();
			if (DEBUG_ShowLog)
				Debug.Log(gameObject.name + " is being disabled 4");
			m_CaseActive = false;
		}
		else if (CaseIsIndetectable(caseType, m_CurrentCaseHeight) || Blindsided)
		{
			HideSelfAndTryChildren(movableHeight);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, m_CurrentCaseHeight + GroundOffset, transform.position.z);
			m_SelfGameObject.SetActive(true);
			m_CaseActive = true;
			// Runs after activation so a player already standing on the newly shown case is caught
			// without waiting for a movement event.
			TryDetectPlayer();
			foreach (DetectionFieldCase field in m_DetectionChildren)
				field.TryShowSelfAndChildren(movableHeight);
		}

	}

	public virtual void TryDetectPlayer()
	{
		var playerGridCase = PlayerControl.Instance.CurrentGridCase;

		if (DEBUG_ShowLog)
			Debug.Log(gameObject.name + " Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ+ 
		          " and player is " + PlayerControl.Instance.CurrentGridCase + " with CACHED :" + playerGridCase + " and case active : " + m_CaseActive);

		// Matches on x and z only. The player counts if not hidden in water, not hidden in a bush
		// unless moving, and not camouflaged; DoubleCheckDetection then repeats the test.
		if ((int)playerGridCase.x == OPTIM_CurrentGridCaseX && (int)playerGridCase.z == OPTIM_CurrentGridCaseZ && m_CaseActive && PlayerControl.Instance.WaterState != MovableState.HIDDEN)
			if (PlayerControl.Instance.BushState != MovableState.HIDDEN
			    || PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())
				if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN)
					DoubleCheckDetection();

	}

	public void DoubleCheckDetection ()
	{
		var playerGridCase = PlayerControl.Instance.CurrentGridCase;

		if (DEBUG_ShowLog)
			Debug.Log(gameObject.name + " Trying to detect on " + OPTIM_CurrentGridCaseX + " " + OPTIM_CurrentGridCaseZ+ 
		          " and player is " + PlayerControl.Instance.CurrentGridCase + " with CACHED :" + playerGridCase + " and case active : " + m_CaseActive);

		// Compares with the cell rounded from this case's own transform rather than the
		// OPTIM_CurrentGridCase values, and also lets a dashing player through.
		if ((int)playerGridCase.x == (int)CurrentGridCase.x)
			if ((int)playerGridCase.z == (int)CurrentGridCase.z && m_CaseActive && PlayerControl.Instance.WaterState != MovableState.HIDDEN)
				if (PlayerControl.Instance.BushState != MovableState.HIDDEN
				    || PlayerControl.Instance.BushState == MovableState.HIDDEN && PlayerControl.Instance.IsMoving())
					if (PlayerControl.Instance.CamouflageState != MovableState.HIDDEN && !PlayerControl.Instance.IsDashing())
						PlayerControl.Instance.Detected();
	}

	public virtual bool CaseBlocksFOV(CaseType t, float height)
	{
		return t == CaseType.OBSTACLE || t == CaseType.HIDING_SPOT || Mathf.Abs(m_CurrentParentHeight - height) > MaxHeightDifferenceWithMovable;
	}

	public virtual bool CaseIsIndetectable(CaseType t, float height)
	{
		return t == CaseType.WATER_HIDING_SPOT || m_CurrentParentHeight - height > MaxHeightDifferenceWithMovable;
	}
}
