/*
 * Counts the player's moves down from a set number by listening to
 * PlayerControl.OnMovableAboutToMove, then calls the stored callback and unsubscribes when the
 * count reaches zero.
 */
using UnityEngine;

public class MovementTimer {

	public int RemainingMovements;
	private System.Action m_CallbackOnEnd;

	public void Init(int duration, System.Action actionOnEnd)
    {
		// A null callback keeps the one from an earlier Init.
		if (actionOnEnd != null)
		{
			m_CallbackOnEnd = actionOnEnd;
		}
		RemainingMovements = duration;
		// Unsubscribed first, so an Init before the end keeps one subscription: one count a move.
		PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
		PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;
	}

    private void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        CheckTimer();
    }

    public void CheckTimer()
    {
        RemainingMovements--;
        // Init(3, ...) fires on the third move; Init(0, ...) fires on the first, as the count goes
        // to -1.
        if (RemainingMovements <= 0)
        {        
            if (m_CallbackOnEnd != null)
            {
                m_CallbackOnEnd();
            }
            PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
        }
    }
}
