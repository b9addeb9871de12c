/*
 * Drives a chest enemy whose lid and vision react to how close the player is. Player movement
 * calls UpdateLidAndFOV, which opens the lid within 6 cases and closes it beyond. Opening and
 * closing are chains of LeanTween callbacks that swap the heads and switch vision on or off.
 * headLT tracks the single running head tween, which is either the idle blink or the open-head
 * sway.
 */
using UnityEngine;

public class EnemyChest : Enemy
{
	public GameObject			m_Open_Head;
	public GameObject			m_Ajar_Head;
	public GameObject			m_AjarEyesGO;
	public GameObject			m_ChestLidGO;
	public GameObject			m_DeadBodyGO;

	bool LidOpen = false;

	private int headLT = -1;
	private Vector3 defaultEulerAngles;

	void Start ()
	{
		PlayerClone.OnCloneMovement += UpdateFOV;
		// Player movement drives the lid as well as vision; clone movement only updates vision.
		PlayerControl.OnPlayerMovement += UpdateLidAndFOV;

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

		CloseLid();

		EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);

		// Rest rotation of the open head, restored before every sway so it starts from the same
		// pose.
		defaultEulerAngles = m_Open_Head.transform.localEulerAngles;
	}

	void OnDestroy()
	{
		// Detaching from the static events stops them from calling into this object after it is
		// destroyed.
		PlayerClone.OnCloneMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= UpdateLidAndFOV;

		Bomb.OnDetonation -= OnBombDetonation;

		CancelInvoke("MoveToNextPathStep");
		CancelInvoke("UpdateFOV");
		CancelInvoke("ArrivedAtCurrentDestination");

		EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
		EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
	}

	public void UpdateLidAndFOV ()
	{		
		// The lid is open while the player is fewer than 6 cases away: at 5 it opens or stays
		// open, and at 6 or more an open lid closes.
		if (GridElement.DistanceFromGridCase(PlayerControl.CachedGridCase, CurrentGridCase) < 6)
		{
			if (!LidOpen)
				OpenLid();

			UpdateFOV();
		}
		else if (LidOpen)
		{
			CloseLid();
		}
	}

	public override void IdleAnim ()
	{
		// headLT holds whichever head tween is running, blink or sway, so each new one cancels the
		// last.
		if (headLT != -1)
			LeanTween.cancel(headLT);

		m_AjarEyesGO.transform.localScale = new Vector3(m_AjarEyesGO.transform.localScale.x, 1.0f, m_AjarEyesGO.transform.localScale.z);

		headLT = LeanTween.scaleY(m_AjarEyesGO, 0f, 0.1f).setLoopPingPong(1).id;
	}

	void Update ()
	{
		if (IsAlive && Input.GetKeyDown(KeyCode.O))
		{
			OpenLid();
		}

		if (IsAlive && Input.GetKeyDown(KeyCode.C))
		{
			CloseLid();
		}
	}

	public void OpenLid ()
	{
		// LidOpen is set before the tween finishes, so UpdateLidAndFOV does not restart the
		// opening on every player move.
		LidOpen = true;
		LeanTween.cancel(m_ChestLidGO);

		// Opening runs in stages: the lid goes flat in 0.1 s, the heads swap and the open head
		// grows, then the lid swings to -60 and vision comes back on.
		LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0, 0, 0), 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object w) =>
		{
			m_Ajar_Head.SetActive(false);
			m_Open_Head.SetActive(true);

			m_Open_Head.transform.localScale = new Vector3(1, 0, 1);
			LeanTween.scaleY(m_Open_Head, 1.0f, 0.5f);
			

			LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-60, 0, 0), 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object t) =>
			{
				ForceFOVOff(false);
				UpdateFOV();
			});


			if (headLT != -1)
				LeanTween.cancel(headLT);

			CancelIdle();

			m_Open_Head.transform.localEulerAngles = defaultEulerAngles;
			// Endless side-to-side look between the rest pose and -10 degrees around y, replacing
			// the idle blink.
			headLT = LeanTween.rotateLocal(m_Open_Head, new Vector3(0, -10, 0), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutCubic).id;
		});
	}

	public void CloseLid ()
	{
		LidOpen = false;
		LeanTween.cancel(m_ChestLidGO);

		LeanTween.scaleY(m_Open_Head, 0, 0.2f);

		// Closing mirrors opening: the lid shuts, the heads swap, vision is forced off and hidden,
		// and the lid settles ajar at -20 before idling resumes.
		LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0, 0, 0), 0.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object w) =>
		{
			m_Ajar_Head.SetActive(true);
			m_Open_Head.SetActive(false);
			
			if (headLT != -1)
				LeanTween.cancel(headLT);

			ForceFOVOff(true);
			HideFOV();

			LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-20, 0, 0), 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object e) =>
			{
				StartIdle();
			});
		});
	}

	protected override void DeathAnimation ()
	{
		LeanTween.cancel(m_Open_Head);
		LeanTween.cancel(m_ChestLidGO);
		ForceFOVOff(true);

		// A closed chest is flipped open before the dead body appears; an open one switches to the
		// dead body at once.
		if (!LidOpen)
		{
			LeanTween.rotateLocal(m_ChestLidGO, new Vector3(0, 0, 0), 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object w) =>
				{
					m_Ajar_Head.SetActive(false);
					m_Open_Head.SetActive(false);
					
					m_DeadBodyGO.SetActive(true);
					m_DeadBodyGO.transform.localScale = Vector3.zero;
					LeanTween.scale(m_DeadBodyGO, Vector3.one, 0.5f);

					m_Open_Head.transform.localScale = new Vector3(1, 0, 1);
					LeanTween.scaleY(m_Open_Head, 1.0f, 0.5f);
					
					LeanTween.rotateLocal(m_ChestLidGO, new Vector3(-60, 0, 0), 0.3f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object t) =>
						{
							UpdateFOV();
						});

					if (headLT != -1)
						LeanTween.cancel(headLT);

					CancelIdle();

					m_Open_Head.transform.localEulerAngles = defaultEulerAngles;
					headLT = LeanTween.rotateLocal(m_Open_Head, new Vector3(0, -10, 0), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutCubic).id;
				});
		}
		else
		{
			m_Ajar_Head.SetActive(false);
			m_Open_Head.SetActive(false);
			m_DeadBodyGO.SetActive(true);
			
			m_DeadBodyGO.transform.localScale = Vector3.zero;
			LeanTween.scale(m_DeadBodyGO, Vector3.one, 0.5f);
		}

		// Same detaching and cancelling as OnDestroy, so the dead chest stops reacting to
		// movement, bombs and pending invokes.
		PlayerClone.OnCloneMovement -= UpdateFOV;
		PlayerControl.OnPlayerMovement -= UpdateLidAndFOV;

		Bomb.OnDetonation -= OnBombDetonation;

		CancelInvoke("MoveToNextPathStep");
		CancelInvoke("UpdateFOV");
		CancelInvoke("ArrivedAtCurrentDestination");

		// Reparenting to this enemy's parent keeps the dead body in the scene if this object is
		// later destroyed.
		m_DeadBodyGO.transform.parent = transform.parent;

		FXManager.Instance.PlayEnemyKillParticles(transform.position);
		FXManager.Instance.HeavyScreenShake();
		SoundManager.Instance.Play(PlayerControl.Instance.m_KillingEnemySound);
	}
}
