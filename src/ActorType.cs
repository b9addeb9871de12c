/// <summary>
/// What stands on a grid case, as the movers see it.
/// </summary>
public enum ActorType
{
	PLAYER,
	PLAYER_CONTROL,
	ENEMY,
	BREAKABLE
}
