/*
 * Measures a duration in score points rather than seconds. Init records the current score and
 * hooks the player's about-to-move event, and each move checks whether the score has gained
 * ScoreDuration points; if so, it fires the end callback and unhooks. With a start of 40 and a
 * duration of 10, the callback fires on the first move at a score of 50 or more.
 */
using UnityEngine;

public class ScoreTimer {

    private int startingScore;

    public int ScoreDuration;

    System.Action m_CallbackOnEnd;

    public void Init(int duration, System.Action actionOnEnd)
    {
        if(actionOnEnd != null)
        {
            m_CallbackOnEnd = actionOnEnd;
        }

        ScoreDuration = duration;

        startingScore = GameManager.Instance.CurrentScore;

        PlayerControl.Instance.OnMovableAboutToMove += PlayerControl_Instance_OnMovableAboutToMove;
    }

    private void PlayerControl_Instance_OnMovableAboutToMove(Vector3 destinationRealWorld, float duration)
    {
        CheckTimer();
    }

    public void CheckTimer()
    {
        if(GameManager.Instance.CurrentScore >= startingScore + ScoreDuration)
        {
            if (m_CallbackOnEnd != null)
            {
                m_CallbackOnEnd();
            }

            PlayerControl.Instance.OnMovableAboutToMove -= PlayerControl_Instance_OnMovableAboutToMove;
        }
    }

}
