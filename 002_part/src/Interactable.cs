using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// What stands on a grid case and can be interacted with by a mover (a player, a guard, a wall that
/// breaks). The movers switch on ActorType to know what they ran into.
/// </summary>
public class Interactable : Snappable
{
	public ActorType ActorType;

	void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool modified = false;

		modified |= base.OnSerialize(writer, forceAll);

		return modified;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
