/// <summary>
/// A step of a patrol: a move of one case, a wait, or a look without moving.
/// </summary>
public enum MovementDirection
{
	WAIT,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	LOOK_UP,
	LOOK_DOWN,
	LOOK_LEFT,
	LOOK_RIGHT
}
