using System.Collections.Generic;
using UnityEngine;

namespace GameContent
{
	/// <summary>
	/// The guards: a guard (Enemy) with its BODY, its sight field (cases ahead of it, each one
	/// linked to the next) and its patrol steps; the patrol steps the guards load by path.
	/// </summary>
	public static class Guards
	{
		/// <summary>Lateral case of the run's guard, away from the straight line x 0.</summary>
		public const int RunX = -3;

		public static void Register()
		{
			Host.RegisterResource("Patrol Step", () => Step("Patrol Step", null, Vector3.zero, false, MovementDirection.WAIT).gameObject);
			Host.RegisterResource("Temporary Patrol Step", () => Step("Temporary Patrol Step", null, Vector3.zero, true).gameObject);
		}

		/// <summary>The run's guard: it walks up and down x RunX between z 3 and z 7, looking ahead.</summary>
		public static void Place(Transform section)
		{
			Guard("Guard", section, Build.Case(RunX, 0, 4), 0f, 2,
				Step("Patrol Step A", section, Build.Case(RunX, 0, 7), false, MovementDirection.WAIT),
				Step("Patrol Step B", section, Build.Case(RunX, 0, 3), false, MovementDirection.WAIT));
		}

		/// <summary>A guard facing yaw degrees, seeing sight cases ahead, walking its steps (none: it stands).</summary>
		public static Enemy Guard(string name, Transform parent, Vector3 localPosition, float yaw, int sight, params MovablePathStep[] steps)
		{
			GameObject go = Build.Node(name, parent, localPosition);
			go.transform.localEulerAngles = new Vector3(0, yaw, 0);
			GameObject body = Build.Node("BODY", go.transform);
			DetectionField field = Build.Add<DetectionField>("Sight", go.transform);
			DetectionFieldCase previous = null;
			for (int i = 1; i <= sight; i++)
			{
				DetectionFieldCase c = Build.Add<DetectionFieldCase>("Sight " + i, field.transform);
				c.transform.localPosition = new Vector3(0, 0, i * GridElement.CaseScale.z);
				if (previous == null) field.FirstRow.Add(c);
				else previous.m_DetectionChildren.Add(c);
				previous = c;
			}
			return Build.Add<Enemy>(go, e =>
			{
				e.ActorType = ActorType.ENEMY;
				e.m_EnemyType = EnemyType.NORMAL;
				e.m_Body = body;
				e.m_FieldOfDetection = field;
				e.PatrolSteps = new List<MovablePathStep>(steps);
			});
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
