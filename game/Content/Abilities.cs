using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The player's special ability, the editor's PlayerControl.m_SpecialAbility: the setting
	/// GAME_SPECIAL_ABILITY names it (MorphBush, the default, MorphEnemy, SlowTime, Teleport or ThrowBomb).
	/// </summary>
	public static class Abilities
	{
		/// <summary>How long a morph or the slowed time lasts, in seconds.</summary>
		public const float Duration = 5f;
		/// <summary>How far a target ability reaches, in cases: 4 × n(n+1)/2 aim cases around the player.</summary>
		public const int Reach = 2;

		public static void Equip(PlayerControl player)
		{
			string name = System.Environment.GetEnvironmentVariable("GAME_SPECIAL_ABILITY");
			switch (name)
			{
				case "MorphEnemy": player.m_SpecialAbility = MorphEnemy(player); break;
				case "SlowTime": player.m_SpecialAbility = SlowTime(player); break;
				case "Teleport": player.m_SpecialAbility = Teleport(player); break;
				case "ThrowBomb": player.m_SpecialAbility = ThrowBomb(player); break;
				default:
					if (!string.IsNullOrEmpty(name) && name != "MorphBush")
						Debug.LogWarning("GAME_SPECIAL_ABILITY=" + name + " is no special ability: the player holds MorphBush");
					player.m_SpecialAbility = MorphBush(player);
					break;
			}
		}

		/// <summary>An ability object on the player, inactive until the ability runs.</summary>
		static T Ability<T>(PlayerControl player, bool active, System.Action<T> set) where T : SpecialAbility
		{
			GameObject go = Build.Node(typeof(T).Name, player.transform);
			go.SetActive(active);
			return Build.Add(go, set);
		}

		public static SA_MorphBush MorphBush(PlayerControl player)
		{
			return Ability<SA_MorphBush>(player, false, a => a.morphDuration = Duration);
		}

		public static SA_SlowTime SlowTime(PlayerControl player)
		{
			return Ability<SA_SlowTime>(player, false, a => a.slowDuration = Duration);
		}

		/// <summary>The guard's look: its chronometer runs on the ability object, which stays active.</summary>
		public static SA_MorphEnemy MorphEnemy(PlayerControl player)
		{
			return Ability<SA_MorphEnemy>(player, true, a =>
			{
				a.morphDuration = Duration;
				a.abilityBodyRoot = a.transform;
				a.alternativeBody = Build.Node("Guard Body", a.transform);
				a.m_SelfGameObject = a.alternativeBody;
				a.m_SelfGameObject.SetActive(false);
			});
		}

		public static SA_Teleport Teleport(PlayerControl player)
		{
			return Target<SA_Teleport>(player, null);
		}

		public static SA_ThrowBomb ThrowBomb(PlayerControl player)
		{
			return Target<SA_ThrowBomb>(player, a => a.m_BombGameObject = (GameObject)Resources.Load("Bomb"));
		}

		/// <summary>A target ability with its "AVAILABLE CASES": one aim case a grid case within Reach.</summary>
		static T Target<T>(PlayerControl player, System.Action<T> set) where T : TargetAbility
		{
			return Ability<T>(player, false, a =>
			{
				Transform cases = Build.Node("AVAILABLE CASES", a.transform).transform;
				cases.gameObject.SetActive(false);
				for (int x = -Reach; x <= Reach; x++)
					for (int z = -Reach; z <= Reach; z++)
					{
						if (x == 0 && z == 0 || Mathf.Abs(x) + Mathf.Abs(z) > Reach) continue;
						AimCase c = Build.Add<AimCase>(Build.Node("Aim " + x + " " + z, cases, Build.Case(x, 0, z)));
						c.gameObject.AddComponent<BoxCollider>().size = new Vector3(8, 1, 8);
						a.AimCases.Add(c);
					}
				if (set != null) set(a);
			});
		}
	}
}
