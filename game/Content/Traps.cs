using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The traps on each regular section, one of each kind along lane x 1; each acts when the
	/// player steps on its case.
	/// </summary>
	public static class Traps
	{
		public const int Lane = 1, AlertZ = 1, BurningZ = 3, ConfusionZ = 5, SlowDownZ = 7;

		public static void Populate(Transform section)
		{
			Build.Add<Trap_AlertEnemies>(Build.Node("Trap Alert", section, Build.Case(Lane, 0, AlertZ)));
			Build.Add<Trap_Burning>(Build.Node("Trap Burning", section, Build.Case(Lane, 0, BurningZ)));
			Build.Add<Trap_Confusion>(Build.Node("Trap Confusion", section, Build.Case(Lane, 0, ConfusionZ)));
			Build.Add<Trap_SlowDown>(Build.Node("Trap Slow Down", section, Build.Case(Lane, 0, SlowDownZ)));
		}
	}
}
