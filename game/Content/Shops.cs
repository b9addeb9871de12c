using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The shops of the run: on the Shop sections the roadside power-up shop, on the Orb sections the
	/// bonus (orb) shop, on each Transition section the teleport end point of its difficulty, and on
	/// the second of the first sections the teleport shop. A shop stands by the road (lane ShopLane):
	/// the player steps aside into its entrance; the shopkeeper stands beside it.
	/// </summary>
	public static class Shops
	{
		public const int ShopLane = -2;
		/// <summary>Case along the section (z) where the shops and the end points stand.</summary>
		public const int ShopRow = 5;

		/// <summary>Populates a special section after its name: Shop, Orb or Transition.</summary>
		public static void Populate(Transform section)
		{
			MapSection s = section.GetComponent<MapSection>();
			if (section.name.StartsWith("Shop"))
				Shop<ShopEntrancePlaceHolder>(section, null);
			else if (section.name.StartsWith("Orb"))
				Shop<OrbBonusEntrancePlaceHolder>(section, e => e.ParentSection = s);
			else
				Build.Node("END POINT", section, Build.Case(0, 0, ShopRow)).AddComponent<TeleportEndPoint>().DifficultyEndPoint = s.m_SectionType;
		}

		/// <summary>The section after the start section, with the teleport shop (hidden until MEDIUM was reached).</summary>
		public static MapSection TeleportSection(Transform parent)
		{
			MapSection section = Sections.Section("Teleport Section", SectionType.EASY, 0, 0, t => Shop<TeleportEntrancePlaceHolder>(t, null));
			section.transform.SetParent(parent, false);
			section.transform.localPosition = Build.Case(0, 0, Sections.Length);
			return section;
		}

		static void Shop<T>(Transform section, System.Action<T> set) where T : Component
		{
			GameObject shop = Build.Node("SHOP", section, Build.Case(ShopLane, 0, ShopRow));
			Build.Trigger(Build.Add<T>("ENTRANCE", shop.transform, set).gameObject, new Vector3(4, 4, 4));
			Build.Node("SHOPKEEPER", shop.transform, Build.Case(-1, 0, 0));
		}
	}
}
