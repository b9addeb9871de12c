/// <summary>
/// The power-ups, numbered from 0 so a random index picks one; PU_UNDEFINED is none.
/// </summary>
public enum PowerUpType
{
	PU_CAMO = 0,
	PU_CLONE = 1,
	PU_MAKE_IT_RAIN = 2,
	PU_POW = 3,
	PU_SPEED = 4,
	PU_UNDEFINED = -1
}
