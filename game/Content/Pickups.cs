using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The pickups: on each regular section an orb, a chest (shown by the game's chance) and a
	/// power-up spot along lane x -1, and a valuable to steal; the daily magic chest on the endless
	/// run's start section.
	/// </summary>
	public static class Pickups
	{
		public const int Lane = -1, OrbZ = 1, ChestZ = 3, PowerUpZ = 5;
		public const int ValuableX = 2, ValuableZ = 1;
		/// <summary>The magic chest's case on the start section: two cases left of the player.</summary>
		public const int MagicChestX = -2, MagicChestZ = 3;

		public static void Populate(Transform section)
		{
			Transform pickables = Build.Node("PICKABLES", section).transform;
			Object.Instantiate(Resources.Load("PICKABLES/Orb Score"), Build.Case(Lane, 0, OrbZ), Quaternion.identity, pickables);
			Pickable_Chest chest = Build.Add<Pickable_Chest>(Build.Node("Chest", pickables, Build.Case(Lane, 0, ChestZ)));
			Build.Trigger(chest.gameObject, new Vector3(4, 4, 4));
			Build.Trigger(Build.Add<Pickable_Item>(Build.Node("Valuable", pickables, Build.Case(ValuableX, 0, ValuableZ))).gameObject, new Vector3(4, 4, 4));
			PowerUpPlaceHolder spot = Build.Add<PowerUpPlaceHolder>(Build.Node("Power Up", section, Build.Case(Lane, 0, PowerUpZ)), p =>
			{
				p.ForcePowerUpType = true;
				p.TypeForced = PowerUpType.PU_UNDEFINED;
			});
			Build.Trigger(spot.gameObject, new Vector3(4, 4, 4));
		}

		/// <summary>The daily magic chest; the orb shown while it cools down stands beside it.</summary>
		public static Pickable_DailyReward MagicChest(Transform section)
		{
			GameObject unavailable = Build.Node("Magic Chest Orb", section, Build.Case(MagicChestX, 0, MagicChestZ));
			Pickable_DailyReward chest = Build.Add<Pickable_DailyReward>(Build.Node("Magic Chest", section, Build.Case(MagicChestX, 0, MagicChestZ)), c => c.Orb_IfUnavailableGO = unavailable);
			Build.Trigger(chest.gameObject, new Vector3(4, 4, 4));
			return chest;
		}
	}
}
