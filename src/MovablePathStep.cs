/*
 * Snappable that only stores data: ActionDuration, RemoveStepOnArrivel and a list of
 * MovementDirection values, m_ActionsOnStepReached.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.Networking;


public class MovablePathStep : Snappable {

	public float ActionDuration;

	public bool RemoveStepOnArrivel = false;

	public List<MovementDirection> m_ActionsOnStepReached = new List<MovementDirection>();

	#region UNET

	void UNetVersion()
	{

	}
	#endregion
}
