using System;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What stands on every regular section of the run, at the same places in each, so the player
	/// meets it from the first spawned section on (z 10 and beyond): the pickups, traps and cases, and
	/// the guards of the section's tier (the plain guard on EASY, the other kinds from MEDIUM on).
	/// </summary>
	public static class RunContent
	{
		public static Action<Transform> Populate(SectionType tier)
		{
			Action<Transform> guards = tier == SectionType.MEDIUM ? Guards.Medium
				: tier == SectionType.HARD ? Guards.Hard
				: tier == SectionType.EXTREME ? Guards.Extreme
				: (Action<Transform>)Guards.Place;
			return section =>
			{
				guards(section);
				Pickups.Populate(section);
				Traps.Populate(section);
				Cases.Populate(section);
			};
		}
	}
}
