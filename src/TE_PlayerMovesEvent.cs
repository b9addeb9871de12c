/*
 * A MOVE tracking event carrying the movement direction and the destination case type.
 */
using UnityEngine;

public class TE_PlayerMovesEvent : TrackingEvent
{
	private string directionKey = "direction";
	private string destinationCaseTypeKey = "case_type";

	public TE_PlayerMovesEvent () : base (EventType.MOVE)
	{
	}

	public TE_PlayerMovesEvent (Vector3 direction, CaseType caseType) : base (EventType.MOVE)
	{
		Init (direction, caseType);
	}

	public void Init (Vector3 direction, CaseType caseType)
	{
		SetData(directionKey, direction);
		SetData(destinationCaseTypeKey, caseType);
	}

	public Vector3 GetMovementDirection()
	{
		// The Vector3 is boxed in the payload, so the getter returns a copy and throws if Init
		// never ran.
		return (Vector3)GetData (directionKey);
	}

	public CaseType GetDestinationCaseType()
	{
		return (CaseType)GetData (destinationCaseTypeKey);
	}
}
