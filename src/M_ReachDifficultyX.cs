/*
 * Stores a level target through Config. Init subscribes to no event, and Reset and OnEvent have
 * empty bodies, so this class itself never calls Earn.
 */
using UnityEngine;

public class M_ReachDifficultyX : Medal {
	
	private int levelToReach;
	
	public M_ReachDifficultyX(int levelToReach) : base("Moving Forward " + levelToReach)
	{
		this.Config(levelToReach);
	}
	
	public M_ReachDifficultyX(string name, int levelToReach) : base(name)
	{
		this.Config(levelToReach);
	}
	
	public override void Init()
	{
	}
	
	public void Config(int objective)
	{
		this.levelToReach = objective;
	}
	
	public override void Reset()
	{
	}
	
	public void OnEvent(TrackingEvent evt)
	{
	}
}
