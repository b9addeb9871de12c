using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The guards: a guard (Enemy, or one of its kinds) with its BODY, its sight field (cases ahead of
	/// it, each one linked to the next) and its patrol steps; the patrol steps the guards load by path.
	/// EASY's sections hold the plain guard; MEDIUM, HARD and EXTREME hold the other kinds, on lanes
	/// x -4, -3, 2, 4 and the river row, looking along their lane.
	/// </summary>
	public static class Guards
	{
		/// <summary>Lateral case of the run's guard, away from the straight line x 0.</summary>
		public const int RunX = -3;
		/// <summary>The river row of the river sections (Sections' RiverRow, as a lateral case).</summary>
		public const int RiverX = 3;

		public static void Register()
		{
			Host.RegisterResource("Patrol Step", () => Step("Patrol Step", null, Vector3.zero, false, MovementDirection.WAIT).gameObject);
			Host.RegisterResource("Temporary Patrol Step", () => Step("Temporary Patrol Step", null, Vector3.zero, true).gameObject);
			Host.RegisterResource("Armadillo Step", () => Step("Armadillo Step", null, Vector3.zero, true).gameObject);
		}

		/// <summary>The run's guard: it walks up and down x RunX between z 3 and z 7, looking ahead.</summary>
		public static void Place(Transform section)
		{
			Guard<Enemy>("Guard", section, Build.Case(RunX, 0, 4), 0f, 2, EnemyType.NORMAL, null, Patrol(section, "Guard", RunX, 7, 3));
		}

		/// <summary>MEDIUM: the guards whose sight comes and goes (armadillo, narcoleptic, mimic chest).</summary>
		public static void Medium(Transform section)
		{
			Guard<EnemyArmadillo>("Armadillo", section, Build.Case(RunX, 0, 4), 0f, 2, EnemyType.ARMADILLO, a =>
			{
				a.bodyRolled = Build.Node("BODY Rolled", a.m_Body.transform);
				a.bodyStanding = Build.Node("BODY Standing", a.m_Body.transform);
			}, Patrol(section, "Armadillo", RunX, 7, 3));
			Guard<EnemyNarcoleptic>("Narcoleptic", section, Build.Case(-4, 0, 2), 0f, 2, EnemyType.NARCOLEPTIC, n =>
			{
				n.bodyRolled = Build.Node("BODY Rolled", n.m_Body.transform);
				n.bodyStanding = Build.Node("BODY Standing", n.m_Body.transform);
				n.m_Head = Build.Node("Head", n.m_Body.transform);
				n.m_SleepingParticles = Build.Node("Sleeping Particles", n.m_Head.transform).AddComponent<ParticleSystem>();
			}, Patrol(section, "Narcoleptic", -4, 6, 1));
			// A chest that is a guard: the chest pickup always shows it, and pays once it is killed.
			EnemyChest chest = Guard<EnemyChest>("Mimic Chest", section, Build.Case(2, 0, 8), 180f, 2, EnemyType.CHEST, c =>
			{
				c.m_ChestLidGO = Build.Node("Lid", c.m_Body.transform);
				c.m_Ajar_Head = Build.Node("Ajar Head", c.m_Body.transform);
				c.m_AjarEyesGO = Build.Node("Ajar Eyes", c.m_Ajar_Head.transform);
				c.m_Open_Head = Build.Node("Open Head", c.m_Body.transform);
				c.m_DeadBodyGO = Build.Node("Dead Body", c.m_Body.transform);
				c.m_DeadBodyGO.SetActive(false);
			});
			Build.Add<Pickable_Chest>(chest.gameObject, p => p.TopLidGO = chest.m_ChestLidGO);
			Build.Trigger(chest.gameObject, new Vector3(4, 4, 4));
			Water(section);
		}

		/// <summary>HARD: the guards that move their own way (statue, shinobi), and the armoured guard.</summary>
		public static void Hard(Transform section)
		{
			Armoured(section);
			Guard<EnemyShinobi>("Shinobi", section, Build.Case(-4, 0, 1), 180f, 2, EnemyType.SHINOBI, null, Patrol(section, "Shinobi", -4, 6, 1));
			Guard<EnemyStatue>("Statue", section, Build.Case(2, 0, 9), 180f, 2, EnemyType.STATUE, null, Patrol(section, "Statue", 2, 6, 9));
			Water(section);
		}

		/// <summary>EXTREME: the guards a stab does not kill (armoured guard, crow, watchtower).</summary>
		public static void Extreme(Transform section)
		{
			Armoured(section);
			// Along the bush, the water and the breakable wall of lane x 4.
			Guard<EnemyCrow>("Crow", section, Build.Case(Cases.Lane, 0, 0), 0f, 2, EnemyType.CROW, null, Patrol(section, "Crow", Cases.Lane, 6, 0));
			MovablePathStep turn = Step("Watchtower Step", section, Build.Case(-4, 0, 5), false, MovementDirection.LOOK_UP, MovementDirection.LOOK_DOWN);
			turn.ActionDuration = 2f;
			Guard<EnemyWatchtower>("Watchtower", section, Build.Case(-4, 0, 5), 180f, 2, EnemyType.WATCHTOWER, w =>
			{
				w.m_rotationTargetGO = Build.Node("Lookout", w.m_Body.transform);
				w.head = Build.Node("Head", w.m_rotationTargetGO.transform);
				w.detectionCase = w.m_FieldOfDetection.FirstRow[0].gameObject;
			}, turn);
			Water(section);
		}

		static void Armoured(Transform section)
		{
			Guard<Enemy>("Armoured Guard", section, Build.Case(RunX, 0, 4), 0f, 2, EnemyType.ARMORED, null, Patrol(section, "Armoured Guard", RunX, 7, 3));
		}

		/// <summary>On a river section, the water guard walks the river row from a free case into the water, seeing over water.</summary>
		static void Water(Transform section)
		{
			MapSection s = section.GetComponent<MapSection>();
			if (s.RiverCountOnStart + s.RiverCountOnEnd == 0) return;
			Guard<EnemyWater, DetectionFieldCaseWater>("Water Guard", section, Build.Case(RiverX, 0, 2), 0f, 2, EnemyType.WATER, null, Patrol(section, "Water Guard", RiverX, 7, 2));
		}

		/// <summary>A guard of kind T facing yaw degrees, seeing sight cases ahead, walking its steps (none: it stands).</summary>
		public static T Guard<T>(string name, Transform parent, Vector3 localPosition, float yaw, int sight, EnemyType type, Action<T> set, params MovablePathStep[] steps) where T : Enemy
		{
			return Guard<T, DetectionFieldCase>(name, parent, localPosition, yaw, sight, type, set, steps);
		}

		/// <summary>The same, its sight made of cases of kind TSight; set gives the kind's own parts.</summary>
		public static T Guard<T, TSight>(string name, Transform parent, Vector3 localPosition, float yaw, int sight, EnemyType type, Action<T> set, params MovablePathStep[] steps) where T : Enemy where TSight : DetectionFieldCase
		{
			GameObject go = Build.Node(name, parent, localPosition);
			go.transform.localEulerAngles = new Vector3(0, yaw, 0);
			GameObject body = Build.Node("BODY", go.transform);
			DetectionField field = Build.Add<DetectionField>(name + " Sight", go.transform);
			DetectionFieldCase previous = null;
			for (int i = 1; i <= sight; i++)
			{
				DetectionFieldCase c = Build.Add<TSight>(name + " Sight " + i, field.transform);
				c.transform.localPosition = new Vector3(0, 0, i * GridElement.CaseScale.z);
				if (previous == null) field.FirstRow.Add(c);
				else previous.m_DetectionChildren.Add(c);
				previous = c;
			}
			return Build.Add<T>(go, e =>
			{
				e.ActorType = ActorType.ENEMY;
				e.m_EnemyType = type;
				e.m_Body = body;
				e.m_FieldOfDetection = field;
				e.PatrolSteps = new List<MovablePathStep>(steps);
				if (set != null) set(e);
			});
		}

		/// <summary>A guard's patrol along lane x: a step on each of the rows, walked in that order and back.</summary>
		static MovablePathStep[] Patrol(Transform section, string guard, int x, params int[] rows)
		{
			MovablePathStep[] steps = new MovablePathStep[rows.Length];
			for (int i = 0; i < rows.Length; i++)
				steps[i] = Step(guard + " Step " + (i + 1), section, Build.Case(x, 0, rows[i]), false, MovementDirection.WAIT);
			return steps;
		}

		/// <summary>The slow motion of a kill plays one of its sounds.</summary>
		public static void SlowMo(TimeManager t)
		{
			t.m_SlowMoSoundEffects = new List<AudioClip> { AudioClip.Create("Slow Mo", 1f) };
		}

		/// <summary>The cage that falls on a detected player, with its four smoke puffs.</summary>
		public static void Cage(FXManager f)
		{
			f.cageSmokeParticles = new ParticleSystem[4];
			for (int i = 0; i < 4; i++)
				f.cageSmokeParticles[i] = Build.Node("Cage Smoke " + i, f.transform).AddComponent<ParticleSystem>();
		}

		public static MovablePathStep Step(string name, Transform parent, Vector3 localPosition, bool temporary, params MovementDirection[] actions)
		{
			return Build.Add<MovablePathStep>(Build.Node(name, parent, localPosition), s =>
			{
				s.ActionDuration = 0.5f;
				s.RemoveStepOnArrivel = temporary;
				s.m_ActionsOnStepReached = new List<MovementDirection>(actions);
			});
		}
	}
}
