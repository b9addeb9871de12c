using UnityEngine;

/// <summary>
/// What stands on a grid case and can be interacted with by a mover (a player, a guard, a wall that
/// breaks). The movers switch on ActorType to know what they ran into.
/// </summary>
public class Interactable : Snappable
{
	public ActorType ActorType;
}
