using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// What the power-ups need besides their spots: the countdown over the player, the clone PU_Clone
	/// loads ("PLAYER CLONE") and the log it leaves behind ("Ninja Log").
	/// </summary>
	public static class PowerUps
	{
		public static void Register()
		{
			Host.RegisterResource("PLAYER CLONE", Clone);
			Host.RegisterResource("Ninja Log", () => new GameObject("Ninja Log"));
		}

		/// <summary>The player's double: a player mover of its own, with a body and the default costume.</summary>
		static Object Clone()
		{
			GameObject go = Build.Node("PLAYER CLONE", null);
			go.tag = "Player";
			go.AddComponent<BoxCollider>().size = new Vector3(8, 8, 8);
			GameObject body = Build.Node("Body", go.transform);
			CharacterCostume costume = Build.Add<CharacterCostume>(Player.DefaultCostume, body.transform, c => c.ItemUniqueId = Player.DefaultCostume);
			Build.Add<PlayerClone>(go, p =>
			{
				p.ActorType = ActorType.PLAYER_CONTROL;
				p.m_Body = body;
				p.m_Costume = costume;
			});
			return go;
		}
	}
}
