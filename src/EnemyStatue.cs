/*
 * Drives a statue enemy that advances one grid case each time the player moves, walking a path
 * toward its current patrol step and cycling through those steps. Start subscribes to movement
 * events, places the statue at its case height and computes the first path, and OnDestroy removes
 * the same subscriptions. Each move is a two-part LeanTween animation, and calls made while it
 * runs are ignored.
 */
using UnityEngine;
using UnityEngine.Networking;

public class EnemyStatue : Enemy
{
	private void Start()
	{
		PlayerClone.OnCloneMovement += UpdateFOV;
		PlayerControl.OnPlayerMovement += UpdateFOV;
		PlayerControl.OnPlayerMovement += MoveToNextPathStep;

		// The audio to play during movement.
		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;
		m_AudioSource.clip = SoundManager.Instance.Statue_Move;
		m_AudioSource.spatialBlend = 1;

		if (m_Body == null)
		{
			m_Body = transform.Find("BODY").gameObject;
		}

		if (m_FieldOfDetection == null)
		{
			m_FieldOfDetection = GetComponentInChildren<DetectionField>();
		}

		if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null)
		{
			GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();
		}

		CurrentStep = -1;
		CleanDefaultPath();

		// Keeps the step timing no shorter than the movement animation.
		if (TimeBetweenPathSteps < MovementAnimationDuration)
		{
			TimeBetweenPathSteps = MovementAnimationDuration;
		}

		// Snaps the height to the ground of the current case, keeping x and z.
		transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);
		Bomb.OnDetonation += OnBombDetonation;

		TryFindPathToNextPatrolStep();

		UpdateFOV(true);

		if (m_SuspiciousGO != null) m_SuspiciousGO.transform.localScale = Vector3.zero;
		if (m_AlertedGO != null) m_AlertedGO.transform.localScale = Vector3.zero;
		StartIdle();
		EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
	}

	// Unsubscribe from all events.
	private void OnDestroy()
	{
		Bomb.OnDetonation -= OnBombDetonation;
		PlayerClone.OnCloneMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= MoveToNextPathStep;
		EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
	}
	
	public override void TryFindPathToNextPatrolStep()
	{
		if (!IsAlive)
		{
			return;
		}
		
		// With no patrol steps the existing path is left as it is.
		if (PatrolSteps.Count > 0)
		{
			m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);
			if (m_MainPath == null)
			{
				Debug.LogError(name + "No path found to path step index : " + currentPathStepIndex);
			}
		}
	}

	public override void MoveToNextPathStep()
	{
		// Converts world z to a case index and skips statues too far ahead of the player; e.g.
		// with the player on case 10 and a limit of 5, a statue on case 16 stays put.
		if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			return;
		}
		
		// If still moving from previous step, don't do anything.
		if (LeanTween.isTweening(m_SelfGameObject))
		{
			return;
		}

		// If there are steps available, take the first step.
		if (m_MainPath != null && m_MainPath.Count > 0)
		{
			if (UserConfig.SoundFX)
			{
				// Play the movement sound.
				m_AudioSource.Play();
			}

			PathNode firstNode = m_MainPath[0];
			// Offset from the current case to the node; node (3,0,5) from case (2,0,5) gives
			// (1,0,0).
			Vector3 moveTo = new Vector3(firstNode.X - CurrentGridCase.x, firstNode.Y - CurrentGridCase.y, firstNode.Z - CurrentGridCase.z);
			TryMoveToCaseRelative(moveTo);
			// The node is dropped after the move attempt so the next call takes the following one.
			m_MainPath.RemoveAt(0);
		}
		else
		{
			// All steps of the current path are done: go to the next patrol step and find a path to it.
			currentPathStepIndex++;
			// Wraps the index: with three steps, 2 becomes 3 and then 0. This call moves nothing;
			// the new path is walked from the next call.
			if (currentPathStepIndex > PatrolSteps.Count - 1)
			{
				currentPathStepIndex = 0;
			}
			TryFindPathToNextPatrolStep();
		}
	}
	
	public override void IdleAnim()
	{
	}

	public override void ApplyMovementRelative(int x, int y, int z, CaseType destinationCaseType)
	{
		Vector3 newCase = CurrentGridCase + new Vector3(x, y, z);
		m_NextMovement = Vector3.zero;

		float height = MapManager.Instance.GetCaseHeight(newCase);
		Vector3 newPosition = GridElement.GetRealWorldPositionFromGridCase(newCase);
		newPosition.y = height;

		// Add a factor to the duration to slow down the fall if it is far.
		float fallHeight = Mathf.Max(1, (transform.position.y - height) / GridElement.CaseScale.y);

		inMotion = true;

		LeanTween.move(m_SelfGameObject, newPosition, MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f).setOnComplete(part2 =>
		{
			// The second tween targets the position already reached, so it acts as a pause for the
			// remaining 20% before QueuedMovement runs.
			LeanTween
				.move(m_SelfGameObject, transform.position, MovementAnimationDuration * MovementMultiplier * fallHeight * 0.2f)
				.setOnComplete(QueuedMovement);
		});
	}

	public override int RotateTowards(bool slowly, int x, int y, int z)
	{
		return -1;
	}

	private void UNetVersion()
	{

	}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool dirty = false;

		dirty |= base.OnSerialize (writer, forceAll);

		return dirty;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
	}
}
