using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The special cases on each regular section, along lane x 4: a bush to hide in, a water case
	/// and a wall that breaks when the player runs into it; on the guard's lane, a low obstacle
	/// before its patrol (sight passes over it) and a tall one after it (sight stops there).
	/// </summary>
	public static class Cases
	{
		public const int Lane = 4, BushZ = 1, WaterZ = 3, BreakableZ = 5;
		public const int ObstacleLane = Guards.RunX, LowObstacleZ = 2, ObstacleZ = 8;

		public static void Populate(Transform section)
		{
			Build.Add<HidingPlace>(Build.Node("Bush", section, Build.Case(Lane, 0, BushZ)));
			section.GetComponent<MapSection>().m_GroundLayoutToBuild.rows[Lane + MapSection.AmplitudeX / 2].cells[WaterZ] = GroundType.W;
			Build.Add<Breakable>(Build.Node("Breakable", section, Build.Case(Lane, 0, BreakableZ)));
			Build.Add<Obstacle_Low>(Build.Node("Low Obstacle", section, Build.Case(ObstacleLane, 0, LowObstacleZ)));
			Build.Add<Obstacle>(Build.Node("Obstacle", section, Build.Case(ObstacleLane, 0, ObstacleZ)));
		}
	}
}
