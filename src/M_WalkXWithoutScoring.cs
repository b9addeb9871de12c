/*
 * Medal earned after nbStepsToWin MOVE events with no SCORE event between them; Init subscribes
 * both handlers, and each SCORE calls Reset to zero the step count.
 */
using UnityEngine;


public class M_WalkXWithoutScoring : Medal
{
	public int nbStepsToWin;
	public int nbStepsWalked;

	public M_WalkXWithoutScoring(int nbStepsToWin) : this("Forgot Something", nbStepsToWin)
	{
	}

	public M_WalkXWithoutScoring(string name, int nbStepsToWin) : base(name)
	{
		Config(nbStepsToWin);
	}

	public override void Init()
	{
		EventManager.Instance.Listen(EventType.MOVE, OnMove);
		EventManager.Instance.Listen(EventType.SCORE, OnScore);
	}

	public void Config(int nbStepsToWin)
	{
		this.nbStepsToWin = nbStepsToWin;
	}

	public override void Reset()
	{
		nbStepsWalked = 0;
	}

	public void OnMove(TrackingEvent evt)
	{
		nbStepsWalked++;
		if(nbStepsWalked >= nbStepsToWin)
		{
			Earn();
		}
	}

	public void OnScore(TrackingEvent evt)
	{
		// With nbStepsToWin 5, three moves then a score leave 0, so five more moves are needed.
		Reset();
	}


}
