using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The special cases on each regular section, along lane x 4: a bush to hide in, a water case
	/// and a wall that breaks when the player runs into it.
	/// </summary>
	public static class Cases
	{
		public const int Lane = 4, BushZ = 1, WaterZ = 3, BreakableZ = 5;

		public static void Populate(Transform section)
		{
			Build.Add<HidingPlace>(Build.Node("Bush", section, Build.Case(Lane, 0, BushZ)));
			section.GetComponent<MapSection>().m_GroundLayoutToBuild.rows[Lane + MapSection.AmplitudeX / 2].cells[WaterZ] = GroundType.W;
			Build.Add<Breakable>(Build.Node("Breakable", section, Build.Case(Lane, 0, BreakableZ)));
		}
	}
}
