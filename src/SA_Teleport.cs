using UnityEngine;

/// <summary>
/// Teleports the player to the aimed cell: TargetAbility gives it as a grid case, and the move is
/// made relative to the player's own case.
/// </summary>
public class SA_Teleport : TargetAbility
{
    public override void ValidateTargetAbility(int x, int y, int z)
    {
        // Aiming ends before the move whether or not the teleport succeeds.
        DisableAimingMode();

        PlayerControl.Instance.TryTeleportToCaseRelative(new Vector3(x, y, z) - PlayerControl.Instance.CurrentGridCase);

    }
}
