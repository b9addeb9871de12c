using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The player: a grid mover tagged Player with a trigger-sized box, its body, and the costumes it
	/// can wear (the default ninja, unlocked from the start, and the game's costume ids).
	/// </summary>
	public static class Player
	{
		public const string DefaultCostume = "ninja";

		public static PlayerControl Build(Vector3 position)
		{
			GameObject go = GameContent.Build.Node("Player", null, position);
			go.tag = "Player";
			go.AddComponent<BoxCollider>().size = new Vector3(8, 8, 8);
			GameObject body = GameContent.Build.Node("Body", go.transform);
			List<CharacterCostume> costumes = new List<CharacterCostume>();
			List<string> ids = new List<string> { DefaultCostume };
			ids.AddRange(GameConstants.IAP_NonConsumableIds);
			foreach (string id in ids)
			{
				CharacterCostume costume = GameContent.Build.Add<CharacterCostume>(id, body.transform, c => c.ItemUniqueId = id);
				costume.gameObject.SetActive(costumes.Count == 0);
				costumes.Add(costume);
			}
			return GameContent.Build.Add<PlayerControl>(go, p =>
			{
				p.ActorType = ActorType.PLAYER_CONTROL;
				p.m_Body = body;
				p.m_Costume = costumes[0];
			});
		}

		public static List<CharacterCostume> Costumes(PlayerControl player)
		{
			return new List<CharacterCostume>(player.m_Body.GetComponentsInChildren<CharacterCostume>(true));
		}
	}
}
