/*
 * Grid cursor the player drags with the mouse or a touch to choose a case. SpawnOnGrid shows it at
 * a case and stores a callback; while active, Update moves it by the drag distance from where the
 * press began and snaps it, and a release soon after the press hides it and passes the snapped
 * case to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class MovableCaseSelector : Snappable
{
	protected Action<int, int, int> callbackOnValidate;
	private GameObject m_SelfGameObject;
	private bool isActive = false;

	protected Vector2 touchBeginPosition;
	protected Vector2 touchEndPosition;

	protected Vector2 movement;
	protected float dX;
	protected float dY;

	protected float absdX;
	protected float absdY;

	public float MobileDistanceForOneCase = 50f;
	protected int repeat = -1;

	protected float touchBeginTime;
	protected Vector2 offset;

	public Vector3 initialPosition;
	public Vector2 MaxDistanceFromStartingPoint = new Vector2(2f, 2f);

	// VERY IMPORTANT => we permute axes to match with camera rotation
	protected Vector2 mapIncline = new Vector2(0.5f, 0.8f).normalized;
	protected Vector2 mapIncline2 = new Vector2(-1f, 0.2f).normalized;

	public float timeForTap = 0.25f;

	public void SpawnOnGrid(Vector3 t, Vector2 maxDistanceFromSpawn, Action<int,int,int> OnValidate)
    {
		// Coordinates are cast to int, truncating toward zero: (2.7, 0, -1.5) becomes (2, 0, -1).
		SpawnOnGrid((int)t.x, (int)t.y, (int)t.z, maxDistanceFromSpawn, OnValidate);
    }


	public void SpawnOnGrid(int x, int y, int z, Vector2 maxDistanceFromSpawn, Action<int, int, int> OnValidate)
    {
		// Uses m_SelfGameObject, which Awake assigns.
		m_SelfGameObject.SetActive(true);
		this.transform.position = GetRealWorldPositionFromGridCase(x, y, z);
		MaxDistanceFromStartingPoint = maxDistanceFromSpawn;
		isActive = true;
		callbackOnValidate = OnValidate;
	}

	public void HideSelector()
	{
		m_SelfGameObject.SetActive(false);
		isActive = false;
	}

	public void ValidateSelection()
	{
		HideSelector();
		if (callbackOnValidate != null)
		{
			Vector3 t = CurrentGridCase;
			callbackOnValidate(((int)t.x), ((int)t.y), ((int)t.z));
		}
	}

	void Awake()
	{
		m_SelfGameObject = this.gameObject;
		m_SelfGameObject.SetActive(false);
		HideSelector();
	}

	void Update()
	{
		if(isActive)
		{
			MobileControls();
		}
	}

	public void MobileControls()
	{
		if (Input.GetMouseButton(0))
		{
			if (Input.GetMouseButtonDown(0))
			{
				touchBeginPosition = Input.mousePosition;
				repeat = -1;
				// Each drag is measured from the position at press, not from the last frame, so
				// dragging back undoes the movement.
				initialPosition = this.transform.position;
				touchBeginTime = Time.realtimeSinceStartup;
			}
			else
			{
				touchEndPosition = Input.mousePosition;
				movement = touchEndPosition - touchBeginPosition;

				//le produit scalaire nous donnera la direction relative sans rotation des donnés du touchscreen
				dX = Vector2.Dot(movement, mapIncline2);
				dY = Vector2.Dot(movement, mapIncline);

				absdX = Mathf.Abs(dX);
				absdY = Mathf.Abs(dY);

				// One case per MobileDistanceForOneCase pixels, clamped per axis: with 50 and a
				// limit of 2, a drag of (100, -30) gives (2, -0.6), scaled by CaseScale on world X
				// and Z before snapping.
				offset = new Vector2(
					Mathf.Clamp(movement.x / MobileDistanceForOneCase, -MaxDistanceFromStartingPoint.x, MaxDistanceFromStartingPoint.x),
					Mathf.Clamp(movement.y / MobileDistanceForOneCase, -MaxDistanceFromStartingPoint.y, MaxDistanceFromStartingPoint.y)
				);

				transform.position = initialPosition + new Vector3(offset.x * GridElement.CaseScale.x, 0f, offset.y * GridElement.CaseScale.z);

				SnapToGrid();
			}
		}
		else
		{
			if (Input.GetMouseButtonUp(0))
			{
                // Only a release within timeForTap seconds of the press validates; a longer drag
                // releases with no effect, the selector left where it snapped.
                if (Time.realtimeSinceStartup < touchBeginTime + timeForTap)
                {
                    ValidateSelection();
                }
			}
		}
	}


	private bool IsCaseCompatible(CaseType t)
	{
		if (t == CaseType.NORMAL)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	#region UNET

	void UNetVersion()
	{

	}
	#endregion
}
