using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What stands on every regular section of the run, at the same places in each, so the player
	/// meets it from the first spawned section on (z 10 and beyond).
	/// </summary>
	public static class RunContent
	{
		public static void Populate(Transform section)
		{
			Guards.Place(section);
			Pickups.Populate(section);
			Traps.Populate(section);
			Cases.Populate(section);
		}
	}
}
