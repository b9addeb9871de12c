/*
 * Public fields with default values for movement, climbing, water and hiding, which the Unity
 * inspector can override per object; the class has no behaviour of its own.
 */
using UnityEngine;

public class MovableConfigFile : MonoBehaviour
{
    public string CONFIG_NAME;

    public bool RotateBeforeMoving = true;

    public float MaxClimbHeight = 4.5f;

    public float MovementAnimationDuration = 0.5f;
    public float MovementJumpHeight = 0.25f;

    public float RestingAnimationDistance = 0.15f;

    public float WaterYOffset = 4.5f;

    public float TimeBetweenPathSteps = 1f;

    public float TimeBeforeFallingInWater = 0.25f;
    public float TimeBeforeDiving = 0.5f;

    public float RunningJumpHeightMultiplier = 0.75f;

    public float YOffsetWhenSubmerged = -7f;
    public float YOffsetWhenHidden = -10f;
}
