/*
 * Registers a factory under each asset path the scripts load, built on demand: blank named objects
 * for ground and background blocks, and components for water, cascades, underground cliffs, the
 * bomb and the score orb. Nested loops cross the theme and suffix arrays so each combination gets
 * its own path.
 */
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The assets the scripts load by path (Resources), in their plainest working form. Art is blank:
	/// a block is a blank object.
	/// </summary>
	public static class Prefabs
	{
		static readonly string[] Themes = { "Simple", "Night", "Snow", "Volcanic" };
		static readonly string[] UndergroundSuffixes = { "", " Dark", " Snow", " Mystic" };
		static readonly string[] BackgroundSuffixes = { "", " NIGHT", " SNOW", " MYSTIC" };

		public static void Register()
		{
			foreach (string theme in Themes)
			{
				// Four themes, each with a plain and a Dark block, give eight paths.
				Block("GROUND BLOCKS/Ground Block " + theme + " 1x1x1");
				Block("GROUND BLOCKS/Ground Block " + theme + " 1x1x1 Dark");
			}
			Block("GROUND BLOCKS/Ground Block 1x3x1");
			// Water and both cascade ends get the same factories under the plain path and under
			// the " Mystic" one.
			foreach (string mystic in new[] { "", " Mystic" })
			{
				Host.RegisterResource("GROUND BLOCKS/Water Block Simple 1x1x1" + mystic, () => Build.Add<WaterCase>("Water Block", null).gameObject);
				Host.RegisterResource("GROUND BLOCKS/Cascade Block Begin" + mystic, () => Build.Add<Cascade>("Cascade Block Begin", null).gameObject);
				Host.RegisterResource("GROUND BLOCKS/Cascade Block End" + mystic, () => Build.Add<Cascade>("Cascade Block End", null).gameObject);
			}
			// Six sizes times four suffixes give 24 paths; the empty suffix yields the bare name.
			for (int i = 1; i <= 6; i++)
				foreach (string suffix in UndergroundSuffixes)
					Host.RegisterResource("UNDEGROUND/Undeground 1x1 " + i + suffix, () => Build.Add<UndegroundCliff>("Undeground", null).gameObject);
			foreach (string name in MapSectionCollection.BackgroundDecorationNames)
				foreach (string suffix in BackgroundSuffixes)
					Block("BACKGROUNDS/" + name + suffix);

			Host.RegisterResource("PICKABLES/Orb Score", Orb);
			Host.RegisterResource("Bomb", () => Build.Add<Bomb>("Bomb", null).gameObject);
			PowerUps.Register();
		}

		static void Block(string path)
		{
			// Names the object after the last path segment; a path with no '/' gives index -1 + 1
			// = 0, so the whole path.
			Host.RegisterResource(path, () => new GameObject(path.Substring(path.LastIndexOf('/') + 1)));
		}

		/// <summary>An orb: picked up for score and one orb of money.</summary>
		static Object Orb()
		{
			// The money value is set before Build.Add fills the blanks.
			Pickable orb = Build.Add<Pickable>("Orb Score", null, p => p.MoneyAddedOnPickup = 1);
			Build.Trigger(orb.gameObject, new Vector3(4, 4, 4));
			return orb.gameObject;
		}
	}
}
