using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What stands on the missions' sections: the pack's mission (a guard, and the MissionKey that
	/// ends it) and the tutorial (its hint zones and its end zone), along the player's line x 0.
	/// </summary>
	public static class Missions
	{
		public static void Mission1(Transform section)
		{
			Guards.Place(section);
			MissionKey key = Build.Add<MissionKey>("Mission Key", section);
			key.transform.localPosition = Build.Case(0, 0, 8);
			Build.Trigger(key.gameObject, new Vector3(4, 4, 4));
		}

		/// <summary>Hints: tap (1) from the first row, slide (2) from row 3, dash (5) from row 5; the end at row 9.</summary>
		public static void Tutorial(Transform section)
		{
			Zone(section, 0, 1, 1);
			Zone(section, 3, 2, 2);
			Zone(section, 5, 5, 5);
			Build.Trigger(Build.Add<TutoEndZone>(Row("Tuto End Zone", section, 9)).gameObject, new Vector3(81, 9, 9));
		}

		static void Zone(Transform section, int z, int tutoIndex, int message)
		{
			TutoZone zone = Build.Add<TutoZone>(Row("Tuto Zone " + tutoIndex, section, z), t =>
			{
				t.tutoIndex = tutoIndex;
				t.tutoMessageIndex = message;
			});
			Build.Trigger(zone.gameObject, new Vector3(81, 9, 9));
		}

		/// <summary>A node across the whole row z of the section.</summary>
		static GameObject Row(string name, Transform section, int z)
		{
			return Build.Node(name, section, Build.Case(0, 0, z));
		}
	}
}
