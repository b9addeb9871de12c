/*
 * Counts MOVE events whose direction vector has a positive z and earns the medal when the count
 * reaches nbStepsToWin. Earn then resets the count.
 */
using UnityEngine;

public class M_WalkXSteps : Medal {
	public int nbStepsToWin;

	public int nbStepsWalked = 0;

	public M_WalkXSteps(int nbStepsToWin) : base("Walk " + nbStepsToWin + " Steps")
	{
		this.Config(nbStepsToWin);
	}
	
	public M_WalkXSteps(string name, int nbStepsToWin) : base(name)
	{
		this.Config(nbStepsToWin);
	}

	public override void Init()
	{
		EventManager.Instance.Listen(EventType.MOVE, OnMove);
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
		// Moves whose z is zero or less are not counted.
		if(evt.GetData<Vector3>("direction").z > 0) {
			nbStepsWalked++;
			
			if(nbStepsWalked >= nbStepsToWin)
			{
				Earn();
			}
		}
	}
}
