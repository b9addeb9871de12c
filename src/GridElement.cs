/*
 * Base for objects on a grid of 9-unit cases, converting between world positions and grid indices
 * and measuring facing, distance and direction on the x-z plane. CaseScaleInv must stay the
 * reciprocal of CaseScale, since conversions multiply by it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GridElement : NetworkBehaviour {

	public static Vector3 CaseScale = new Vector3(9.0f, 9.0f, 9.0f);
	public static Vector3 CaseScaleInv = new Vector3(1.0f / 9.0f, 1.0f / 9.0f, 1.0f / 9.0f);

	protected Vector3 currentPos;

	public MovementDirection GetCurrentOrientation()
	{
		// eulerAngles.y lies in [0, 360): 90 gives LOOK_RIGHT, 300 gives LOOK_LEFT, 350 gives
		// LOOK_UP.
		var rot = transform.eulerAngles.y;

		if (rot < 45 || rot >= 315) // -45 / 45
			return MovementDirection.LOOK_UP;
		else if (rot < 135) // 45 / 135
			return MovementDirection.LOOK_RIGHT;
		else if (rot < 225) // 135 / 225
			return MovementDirection.LOOK_DOWN;
		else
			return MovementDirection.LOOK_LEFT;
	}

	public static Vector3 GetRealWorldPositionFromGridCase(Vector3 gridCase)
	{
		return GetRealWorldPositionFromGridCase((int)gridCase.x, (int)gridCase.y, (int)gridCase.z);
	}

	public static Vector3 GetRealWorldPositionFromGridCase(int x, int y, int z)
	{
		// The scale is cast to int, so a non-integer CaseScale would be truncated.
		return new Vector3 (x * (int)CaseScale.x, y * (int)CaseScale.y, z * (int)CaseScale.z);
	}

	public static Vector3 GetGridCaseFromRealWorldPosition(Vector3 realWorldPosition)
	{
		// Truncates toward zero while CurrentGridCase rounds: world x 14 gives 1 here and 2 there,
		// and -5 gives 0 here and -1 there.
		return new Vector3 ((int)(realWorldPosition.x * CaseScaleInv.x), (int)(realWorldPosition.y * CaseScaleInv.y), (int)(realWorldPosition.z * CaseScaleInv.z));
	}

	/// <summary>
	/// Returns the current grid case the current entity is in
	/// </summary>
	public Vector3 CurrentGridCase
	{
		get 
		{
			currentPos = transform.position;
			return new Vector3 (Mathf.RoundToInt(currentPos.x * CaseScaleInv.x), Mathf.RoundToInt(currentPos.y * CaseScaleInv.y), Mathf.RoundToInt(currentPos.z * CaseScaleInv.z));
		}
	}

	/// <summary>
	/// Snaps the element position to its grid position 
	/// </summary>
	public Vector3 SnappedRealWorldPosition
	{
		get 
		{
			currentPos = transform.position;
			// Rounds to the nearest case and back: a world x of 14 snaps to 18.
			return new Vector3 (Mathf.RoundToInt(currentPos.x * CaseScaleInv.x) * (int)CaseScale.x, Mathf.RoundToInt(currentPos.y * CaseScaleInv.y) * (int)CaseScale.y, Mathf.RoundToInt(currentPos.z * CaseScaleInv.z) * (int)CaseScale.z);
		}
	}

	public int DistanceFromGridCase(int x, int y, int z)
	{
		return DistanceFromGridCase (new Vector3 (x, y, z));
	}

	/// <summary>
	/// Returns the distance in grid scale from this current element to the posision in parameter
	/// </summary>
	/// <param name="gridCase">Grid case.</param>
	public int DistanceFromGridCase(Vector3 gridCase)
	{
		// Grid y is ignored and diagonal steps count as one: from (0, 0, 0) to (3, 5, 2) gives 3.
		int diffX = Mathf.Abs((int)gridCase.x - (int)CurrentGridCase.x);
		int diffZ = Mathf.Abs((int)gridCase.z - (int)CurrentGridCase.z);

		return Mathf.Max(diffX, diffZ);
	}

	/// <summary>
	/// Distances from grid case.
	/// </summary>
	/// <returns>The from grid case.</returns>
	/// <param name="gridCase1">Grid case 1.</param>
	/// <param name="gridCase2">Grid case 2.</param>
	public static int DistanceFromGridCase(Vector3 gridCase1, Vector3 gridCase2)
	{
		int diffX = Mathf.Abs((int)gridCase1.x - (int)gridCase2.x);
		int diffZ = Mathf.Abs((int)gridCase1.z - (int)gridCase2.z);

		return Mathf.Max(diffX, diffZ);
	}

	public Vector3 GetGeneralDirection(Vector3 gridCase)
	{
		int diffX = (int)gridCase.x - (int)CurrentGridCase.x;
		int diffZ = (int)gridCase.z - (int)CurrentGridCase.z;

		// Ties go to x: a difference of (2, -2) gives (1, 0, 0), and no difference at all gives
		// (-1, 0, 0).
		if (Mathf.Abs(diffX) >= Mathf.Abs(diffZ))
		{
			if (diffX > 0) 
				return new Vector3 (1, 0, 0);
			else 
				return new Vector3 (-1, 0, 0);
		}
		else
		{
			if (diffZ > 0) 
				return new Vector3 (0, 0, 1);
			else 
				return new Vector3 (0, 0, -1);
		}
	}
}
