using UnityEngine;

/// <summary>
/// A wall on a grid case that breaks when the player runs into it: the case becomes free, the wall
/// stops standing in the movers' way and a BREAK event is fired.
/// </summary>
public class Breakable : Interactable
{
	public AudioClip m_BreakSound;

	void Awake()
	{
		ActorType = ActorType.BREAKABLE;
	}

	public void Break()
	{
		MapManager.Instance.FreeCase(CurrentGridCase);
		MapManager.Instance.CurrentActiveMovingObjects.Remove(this);

		SoundManager.Instance.Play(m_BreakSound);
		EventManager.Instance.FireEvent(EventType.BREAK);

		// Hidden rather than destroyed: its section still lists it among its movers.
		gameObject.SetActive(false);
	}
}
