/*
 * Patrolling enemy that teleports to each patrol step instead of walking. FindPathTo returns a
 * one-node list holding only the destination, so MoveToNextPathStep makes a single relative
 * teleport. On the next scheduled call the list is empty, and arrival handling plays the step's
 * actions and moves to the next step.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyShinobi : Enemy
{
	public override System.Collections.Generic.List<PathNode> FindPathTo (int x, int y, int z)
	{
		List<PathNode> shortestPathList = new List<PathNode>();

		// We don't nee the full path but only hte destination node to teleport him at.
		PathNode destinationNode = new PathNode(null, x, y, z, null);

		shortestPathList.Add(destinationNode);

		return shortestPathList;
	}

	public override void MoveToNextPathStep ()
	{
		if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
			return;
		}

		if (m_MainPath != null && m_MainPath.Count > 0)
		{
			PathNode nextNodeToMoveTo = m_MainPath[0];

			Vector3 movementDirection = new Vector3(nextNodeToMoveTo.X - CurrentGridCase.x,
				nextNodeToMoveTo.Y - CurrentGridCase.y,
				nextNodeToMoveTo.Z - CurrentGridCase.z);

			// Already standing on the destination gives a zero offset, so there is no teleport and
			// no vision change.
			if (movementDirection != Vector3.zero)
			{
				// Vision is forced off before teleporting and restored only after arrival
				// handling.
				ForceFOVOff(true);
				TryTeleportToCaseRelative(movementDirection);
			}

			m_MainPath.RemoveAt(0);	

			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
		}
		else
		{
			ArrivedAtCurrentDestination();
			ForceFOVOff(false);
		}
	}

	public override void ArrivedAtCurrentDestination ()
	{
		if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null &&
			currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
		{
			ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
			currentPathStepActionIndex++;
			// The action delay here is not scaled by MovementMultiplier.
			Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration);
		}
		else
		{
			// A removed step leaves the index unchanged, since the next step shifts into its slot.
			if (PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel)
				PatrolSteps.RemoveAt(currentPathStepIndex);
			else
			{
				BecomeNormal();
				currentPathStepIndex++;
			}

			currentPathStepActionIndex = 0;

			if (currentPathStepIndex >= PatrolSteps.Count)
			{
				currentPathStepIndex = 0;
				if (ReversePathOnEnd)
					ReversePath();
			}

			TryFindPathToNextPatrolStep();
		}
	}
}
