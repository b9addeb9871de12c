/*
 * Drives a patrolling enemy that rolls from grid case to grid case towards its patrol steps,
 * sometimes pausing to stand and watch. Start sets up the body parts and requests the first path.
 * MoveToNextPathStep then reschedules itself with Invoke after each move until the path is empty.
 * ArrivedAtCurrentDestination plays the step's actions, advances or removes the step and asks for
 * the next path. Enable/DisableDetectionField swap between the watching, standing body and the
 * blind, rolled one.
 */
using UnityEngine;

public class EnemyArmadillo : Enemy
{
	public GameObject	bodyRolled;
	public GameObject	bodyStanding;
	public float 		minStopTime = 1f;
	public float 		maxStopTime = 10f;

	void Start ()
	{
		PlayerClone.OnCloneMovement += UpdateFOV;
		PlayerControl.OnPlayerMovement += UpdateFOV;

		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;
		m_AudioSource.clip = SoundManager.Instance.Basic_Move;
		m_AudioSource.spatialBlend = 1.0f;

		// Body parts are resolved before the first path is requested, because
		// DisableDetectionField toggles bodyRolled, bodyStanding and the field of detection.
		if (m_Body == null)
			m_Body = transform.Find("BODY").gameObject;

		if (bodyRolled == null)
			bodyRolled = m_Body.transform.Find("BODY Rolled").gameObject;

		if (bodyStanding == null)
			bodyStanding = m_Body.transform.Find("BODY Standing").gameObject;

		if (m_FieldOfDetection == null)
			m_FieldOfDetection = GetComponentInChildren<DetectionField>();

		if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null)
			GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();

		CurrentStep = -1;
		CleanDefaultPath();
		// Clamps the pause to at least the animation length; e.g. 0.1 with a 0.3 animation becomes
		// 0.3, so moves are 0.3 + 0.3 * MovementMultiplier apart.
		if (TimeBetweenPathSteps < MovementAnimationDuration)
			TimeBetweenPathSteps = MovementAnimationDuration;

		// Relocate to be on solid ground
		transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

		Bomb.OnDetonation += OnBombDetonation;

		TryFindPathToNextPatrolStep();
		UpdateFOV(true);

		if (m_SuspiciousGO != null)
			m_SuspiciousGO.transform.localScale = Vector3.zero;

		if (m_AlertedGO != null)
			m_AlertedGO.transform.localScale = Vector3.zero;

		StartIdle();

		EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
	}

	public override void IdleAnim ()
	{
	}

	public override void TryFindPathToNextPatrolStep ()
	{
		if (PatrolSteps.Count == 0)
			return;

		DisableDetectionField();

		m_MainPath = this.FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);

		if (m_MainPath != null)
		{
			MoveToNextPathStep();
			DisableDetectionField();
		}
		else
		{
			Debug.LogError(this.name + "No path found to path step index : " + currentPathStepIndex);
		}
	}

	public override void ArrivedAtCurrentDestination ()
	{
		EnableDetectionField();

		// Actions of the reached step run one per call: apply a direction, bump
		// currentPathStepActionIndex, re-invoke after ActionDuration * MovementMultiplier; with 2
		// actions this method runs three times, the third moving on.
		if (PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null &&
			currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
		{
			ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
			currentPathStepActionIndex++;
			Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration * MovementMultiplier);
		}
		else
		{
			MovablePathStep previousPathStep = PatrolSteps[currentPathStepIndex];

			// A removed step is taken out of the list and its object destroyed; the index stays
			// put because the following step has slid into this slot.
			if (PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel)
			{
				PatrolSteps.RemoveAt(currentPathStepIndex);

				Destroy(previousPathStep.gameObject);

				EnableDetectionField();
			}
			else
			{
				BecomeNormal();
				currentPathStepIndex++;
			}

			currentPathStepActionIndex = 0;

			// Wraps after the last step; e.g. with 3 steps, leaving index 2 gives 3, which resets
			// to 0, and the list is reversed when ReversePathOnEnd is set.
			if (currentPathStepIndex >= PatrolSteps.Count)
			{
				currentPathStepIndex = 0;
				if (ReversePathOnEnd)
					ReversePath();
			}

			TryFindPathToNextPatrolStep();
		}
	}

	void Update ()
	{
		if (IsAlive && Input.GetKeyDown(KeyCode.Space))
		{
			MoveToNextPathStep();
		}
	}

	public override void MoveToNextPathStep ()
	{
		CancelInvoke("MoveToNextPathStep");

		// Converts world z into grid z; while more than MAXIMUM_DEPTH_OF_FIELD_CASES cases beyond
		// the player, the enemy only waits and retries.
		if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
			return;
		}

		// Integer Random.Range excludes 100, so this gives a 20% chance per tick to stand and
		// watch instead of moving.
		if (Random.Range(0, 100) < 20)
		{
			EnableDetectionField();

			Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
		}
		else
		{
			DisableDetectionField();

			if (m_MainPath != null && m_MainPath.Count > 0)
			{
				PathNode nextNodeToMoveTo = m_MainPath[0];

				// Offset to the next node; e.g. node (4,0,7) from case (4,0,6) gives (0,0,1).
				Vector3 movementDirection = new Vector3(nextNodeToMoveTo.X - CurrentGridCase.x,
					nextNodeToMoveTo.Y - CurrentGridCase.y,
					nextNodeToMoveTo.Z - CurrentGridCase.z);

				LeanTween.cancel(m_SelfGameObject);
				TryMoveToCaseRelative(movementDirection);

				m_MainPath.RemoveAt(0);

				Invoke("MoveToNextPathStep", MovementAnimationDuration + TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
			}
			else
			{
				ArrivedAtCurrentDestination();
			}
		}
	}

	public override void InsertTemporaryPatrolStep (int x, int y, int z)
	{
		GameObject insertedStep = (GameObject)Instantiate(Resources.Load("Armadillo Step"),
			GridElement.GetRealWorldPositionFromGridCase(x, y, z), Quaternion.identity);

		MovablePathStep newStep = insertedStep.GetComponent<MovablePathStep>();

		if (newStep != null)
		{
			CancelInvoke("MoveToNextPathStep");
			CancelInvoke("ArrivedAtCurrentDestination");

			// Inserting at the current index makes the new step the next destination; the step
			// that was current moves one slot later and is visited afterwards.
			PatrolSteps.Insert(currentPathStepIndex, newStep);

			TryFindPathToNextPatrolStep();

			EnableDetectionField();
		}
	}

	void EnableDetectionField ()
	{
		m_FieldOfDetection.enabled = true;
		m_FieldOfDetection.gameObject.SetActive(true);

		UpdateFOV();

		bodyStanding.SetActive(true);
		bodyRolled.SetActive(false);
	}

	void DisableDetectionField ()
	{
		m_FieldOfDetection.gameObject.SetActive(false);

		m_FieldOfDetection.enabled = false;
		m_FieldOfDetection.Disable();

		bodyStanding.SetActive(false);
		bodyRolled.SetActive(true);
	}

	public override bool TryKill (bool forceKill)
	{
		bool dying = base.TryKill(forceKill);

		if (dying)
		{
			ForceFOVOff(true);

			CancelInvoke("MoveToNextPathStep");
		}

		return dying;
	}

	public override void PlayMovementAnimation (int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing)
	{
		// Ignores the destination arguments and rolls the body one full turn around local x in 80%
		// of the move time.
		LeanTween.rotateAroundLocal(m_Body, new Vector3(1, 0, 0), 360, MovementAnimationDuration * 0.8f);
	}

	protected override void DeathAnimation ()
	{
		LeanTween.cancel(m_Body);
		LeanTween.rotateAroundLocal(m_Body, new Vector3(0, 0, 1), -90, 0.25f);
		LeanTween.moveLocalY(m_Body, 0, 0.25f).setEase(LeanTweenType.easeOutBounce);

		FXManager.Instance.PlayEnemyKillParticles(transform.position);

		FXManager.Instance.HeavyScreenShake();

		SoundManager.Instance.Play(PlayerControl.Instance.m_KillingEnemySound);
	}
}
