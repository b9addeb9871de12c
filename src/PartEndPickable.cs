/*
 * Pickable whose pickup effect is just the base Pickable effect, unchanged.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PartEndPickable : Pickable
{
	
    public override void ApplyPickableEffect()
    {
		base.ApplyPickableEffect();
	}
	#region UNET

	void UNetVersion()
	{

	}
	#endregion
}
