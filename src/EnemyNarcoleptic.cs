/*
 * Drives a rolling patroller that also falls asleep on a timer. The patrol loop mirrors the
 * armadillo's: MoveToNextPathStep reschedules itself per move, and ArrivedAtCurrentDestination
 * plays the step's actions and requests the next path. The delay per move here is
 * TimeBetweenPathSteps * MovementMultiplier. Separately, InvokeRepeating calls GoToSleep, which
 * schedules WakeUp. Both share ltid for the looping head tween, and both toggle vision through
 * ForceFOVOff.
 */
using UnityEngine;

public class EnemyNarcoleptic : Enemy
{
	public GameObject	bodyRolled;
	public GameObject	bodyStanding;
	public GameObject m_Head;
	public ParticleSystem m_SleepingParticles;
	public float TimeBetweenNaps = 5f;
	public float NapDuration = 5f;

	/// <summary>
	/// Id of the current looping head tween; -1 until the first nap.
	/// </summary>
	private int ltid = -1;
	public bool Sleeping = false;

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

		// Actions run one per call, re-invoking this method after ActionDuration *
		// MovementMultiplier until all are used.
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

			// Wraps to step 0 after the last one, reversing the list when ReversePathOnEnd is set.
			if (currentPathStepIndex >= PatrolSteps.Count)
			{
				currentPathStepIndex = 0;
				if (ReversePathOnEnd)
					ReversePath();
			}

			TryFindPathToNextPatrolStep();
		}
	}

	public override void MoveToNextPathStep ()
	{
		if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			// Waits and retries while more than MAXIMUM_DEPTH_OF_FIELD_CASES grid cases beyond the
			// player; no animation time is added to this delay.
			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
			return;
		}

		// Values 0 to 99 below 20 give a 20% chance per tick to stand and watch instead of moving.
		if (Random.Range(0, 100) < 20)
		{
			EnableDetectionField();

			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
		}
		else
		{
			DisableDetectionField();

			if (m_MainPath != null && m_MainPath.Count > 0)
			{
				PathNode nextNodeToMoveTo = m_MainPath[0];

				// Offset to the next path node; e.g. node (2,0,3) from case (1,0,3) gives (1,0,0).
				Vector3 movementDirection = new Vector3(nextNodeToMoveTo.X - CurrentGridCase.x,
					nextNodeToMoveTo.Y - CurrentGridCase.y,
					nextNodeToMoveTo.Z - CurrentGridCase.z);

				TryMoveToCaseRelative(movementDirection);

				m_MainPath.RemoveAt(0);

				Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier); // So it's not instantly Invoked on next frame..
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

			// The new step becomes the next destination; the step that was current now follows it.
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

	void Start ()
	{
		PlayerClone.OnCloneMovement += UpdateFOV;
		PlayerControl.OnPlayerMovement += UpdateFOV;

		m_AudioSource = gameObject.AddComponent<AudioSource>();
		m_AudioSource.playOnAwake = false;
		m_AudioSource.clip = SoundManager.Instance.Basic_Move;
		m_AudioSource.spatialBlend = 1.0f;

		if (m_Body == null)
			m_Body = transform.Find("BODY").gameObject;

		if (m_FieldOfDetection == null)
			m_FieldOfDetection = GetComponentInChildren<DetectionField>();

		if (GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null)
			GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();

		CurrentStep = -1;
		CleanDefaultPath();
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

		// First nap after TimeBetweenNaps, then one every TimeBetweenNaps + NapDuration. With 5
		// and 5, naps start at 5 s, 15 s and 25 s, and each WakeUp comes 5 s later, leaving 5 s
		// awake between naps.
		InvokeRepeating("GoToSleep", TimeBetweenNaps, TimeBetweenNaps + NapDuration);

	}


	public void GoToSleep ()
	{
		CancelIdle();

		m_SleepingParticles.Play();

		// The head drops to 35 degrees over 0.5 s; only then is vision turned off and Sleeping
		// set.
		LeanTween.rotateLocal(m_Head, new Vector3(35f, 0, 0), 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete((object w) =>
			{
				ForceFOVOff(true);
				HideFOV();
				Sleeping = true;

				// Slow nod between 35 and 30 degrees, looping until WakeUp cancels it by ltid.
				ltid = LeanTween.rotateLocal(m_Head, new Vector3(30f, 0, 0), 2.0f).setEase(LeanTweenType.easeOutCubic).setLoopPingPong(-1).id;
			});

		Invoke("WakeUp", NapDuration);
	}

	public void WakeUp ()
	{
		if (ltid != -1)
			LeanTween.cancel(ltid);

		m_SleepingParticles.Clear();
		m_SleepingParticles.Stop();

		LeanTween.rotateLocal(m_Head, new Vector3(0f, 0, 0), 0.3f).setEase(LeanTweenType.linear).setOnComplete((object w) =>
			{
				// The head shakes to 10 degrees and back twice; idle, Sleeping = false and vision
				// return only when that finishes.
				ltid = LeanTween.rotateLocal(m_Head, new Vector3(0, 10f, 0), 0.1f).setLoopPingPong(2).setOnComplete((object t) =>
					{
						StartIdle();
						Sleeping = false;
						ForceFOVOff(false);
						UpdateFOV();
					}).id;
			});
	}

	public override bool TryKill (bool forceKill)
	{
		bool dying = base.TryKill(forceKill);

		if (dying)
		{
			// Stops the nap cycle so a dead enemy is not put to sleep or woken.
			CancelInvoke("WakeUp");
			CancelInvoke("GoToSleep");
		}

		return dying;
	}
}
