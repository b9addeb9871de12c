/// <summary>
/// How a mover stands on its case: in plain sight, under water or hidden.
/// </summary>
public enum MovableState
{
	NORMAL,
	SUBMERGED,
	HIDDEN
}
