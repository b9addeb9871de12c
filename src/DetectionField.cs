using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A guard's vision cone made of grid cases, laid out according to the guard's facing.
/// </summary>
public class DetectionField : MonoBehaviour 
{
	public Vector2 CurrentOrientation;

	public List<DetectionFieldCase> FirstRow = new List<DetectionFieldCase>();
	public List<DetectionFieldSpecialCase> SpecialCases = new List<DetectionFieldSpecialCase>();

	public bool DEBUG_ShowLog = false;

	void Awake()
	{
		// Orientation has to be known before the cases are linked to this root.
		UpdateCurrentOrientation();

		foreach(DetectionFieldCase dfc in FirstRow)
		{
			dfc.SetRoot(this);
		}

		foreach(DetectionFieldSpecialCase dfsc in SpecialCases)
		{
			dfsc.SetRoot(this);
		}
	}

	//This method is used to remove enemy's vision
	public void Disable()
	{
		foreach(DetectionFieldCase fdc in FirstRow)
		{
			fdc.DisableSelfAndHideChildren();
		}
	}

	public void HideSelfAndChildren()
	{
		foreach(DetectionFieldCase fdc in FirstRow)
		{
			fdc.HideSelfAndHideChildren();
		}
	}

	/// <summary>
	/// All cases get their grid positions updated before any of them is shown, so visibility checks
	/// between cases read positions from the current move.
	/// </summary>
	public void TryShowSelfAndChildren(float height, int x, int y, int z)
	{
		UpdateCurrentOrientation();

		foreach(DetectionFieldSpecialCase dfsc in SpecialCases)
		{
			dfsc.UpdateRealGridCase(x, y, z);
		}

		foreach(DetectionFieldCase dfc in FirstRow)
		{
			dfc.UpdateRealGridCase(x, y, z);
		}

		foreach(DetectionFieldSpecialCase dfsc in SpecialCases)
		{
			dfsc.TryShowSelfAndChildren(height);
		}

		foreach(DetectionFieldCase dfc in FirstRow)
		{
			dfc.TryShowSelfAndChildren(height);
		}
	}

	/// <summary>
	/// Snaps the yaw to four directions: under 45 or from 315 on is up, under 135 right, under 225
	/// down, the rest left.
	/// </summary>
	protected void UpdateCurrentOrientation()
	{
		//Get y (sign)
		float y = transform.eulerAngles.y;

		if(y < 45 || y >= 315) //up
		{
			CurrentOrientation = Vector2.up;
		}
		else if(y < 135) // right
		{
			CurrentOrientation = Vector2.right;
		}
		else if(y < 225) // down
		{
			CurrentOrientation = Vector2.down;
		}
		else // Left
		{
			CurrentOrientation = Vector2.left;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(DEBUG_ShowLog)
			CurrentOrientation.ToString();
	}
	
}
