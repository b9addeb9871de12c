using UnityEngine;

/// <summary>
/// Teleports the player to the aimed cell, given relative to the player's position.
/// </summary>
public class SA_Teleport : TargetAbility
{
    public override void ValidateTargetAbility(int x, int y, int z)
    {
        // Aiming ends before the move whether or not the teleport succeeds.
        DisableAimingMode();

        PlayerControl.Instance.TryTeleportToCaseRelative(x, y, z);

    }
}
