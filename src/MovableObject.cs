/*
 * Drives a character that moves from case to case on a grid. Keyboard, touch or screen-press input
 * is read into a direction code in repeat, and TreatRepeatCommand turns that code each frame into
 * a step, a dash or a turn. TryMoveToCaseRelative and TryDashToCaseRelative check the target case
 * through MapManager, then hand off to an interaction, a LeanTween movement, or a bump that
 * cancels the step. While a movement tween runs, a fresh input is stored in m_NextMovement and
 * QueuedMovement replays it when the tween ends. A short window after each step turns the next
 * step into a run. Path following uses an A* search over the same passability rules, and water,
 * idle, field-of-detection and status effects are layered on each step's animation.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class MovableObject : Interactable 
{
	#region Animation and Motion Properties
	/// <summary>
	/// Grid case that MoveAlongPath searches a path to.
	/// </summary>
	public Vector3 DEBUG_DestinationCase;
	
	public bool RotateBeforeMoving = true;
	/// <summary>
	/// A target case is climbable when its logic height minus this object's current world y is
	/// below this value: from y 2, a height of 6 gives 4 and passes, a height of 7 gives 5 and is
	/// refused.
	/// </summary>
	public float MaxClimbHeight = 4.5f;
	/// <summary>
	/// Base time of one step in seconds. Every tween duration below is this times
	/// MovementMultiplier times a fraction, so 0.5 with multiplier 1 gives a 0.4 s move leg at the
	/// 0.8 fraction.
	/// </summary>
	public float MovementAnimationDuration = 0.5f;
	/// <summary>
	/// Local y the body hops to during a walking step. CancelMovement also uses it as the world y
	/// of the bump point.
	/// </summary>
	public float MovementJumpHeight = 0.25f;
	public float RestingAnimationDistance = 0.15f;
    public float WaterYOffset = 4.5f;
	/// <summary>
	/// Delay between path steps in MoveToNextPathStep, scaled by MovementMultiplier. Half of it is
	/// also the shrink and grow time of a teleport.
	/// </summary>
	public float TimeBetweenPathSteps = 1.0f;
	public float TimeBeforeFallingInWater = 0.25f;
	/// <summary>
	/// Delay from BecomeSubmerged to Dive, the second stage of going under water.
	/// </summary>
	public float TimeBeforeDiving = 0.5f;
    public float RunningJumpHeightMultiplier = 0.75f;
	
	/// <summary>
	/// Local body y while SUBMERGED. YOffsetWhenHidden below is the deeper y used once HIDDEN.
	/// </summary>
	public float YOffsetWhenSubmerged = -7;
	public float YOffsetWhenHidden = -10;

	/// <summary>
	/// WaterState goes NORMAL, then SUBMERGED through BecomeSubmerged, then HIDDEN through Dive. It
	/// returns to NORMAL when the object steps onto a free or breakable case.
	/// </summary>
	[Header("Stealth States")]
	public MovableState WaterState = MovableState.NORMAL;
	public MovableState BushState = MovableState.NORMAL;
	public MovableState CamouflageState = MovableState.NORMAL;

	/// <summary>
	/// inMotion is set when a move or dash tween starts and cleared by ResetMotionState. running is
	/// set only on a step taken inside the repeat window, and dashing is set by
	/// TryDashToCaseRelative.
	/// </summary>
	[Header("Motion States")]
	[SerializeField]
	protected bool inMotion = false;
	[SerializeField]
	protected bool running = false;
	[SerializeField]
    protected bool dashing = false;

	[SerializeField]
	[Header("Motion Permissions")]
	protected bool motionAllowed = true;
	/// <summary>
	/// When false, no step opens the repeat window, so every step is a walk, and QueuedMovement
	/// drops any queued step.
	/// </summary>
	[SerializeField]
	protected bool runningAllowed = true;
	/// <summary>
	/// Gates dash preparation on touch and whether a dash opens the repeat window.
	/// </summary>
	[SerializeField]
    protected bool dashingAllowed = true;

	[Space(10f)]
	public ParticleSystem GroundWalkingParticleSystem;
	public ParticleSystem WaterWalkingParticleSystem;

	public ParticleSystem DashPreapareParticleSystem;
    public ParticleSystem DashReadyParticleSystem;
	public GameObject DashReadyEffects;

	/// <summary>
	/// Queued relative step, replayed by QueuedMovement once the current tween ends. Vector3.zero
	/// means nothing is queued, and every Apply and Cancel method clears it.
	/// </summary>
	protected Vector3 m_NextMovement = new Vector3(0, 0, 0);

	protected GameObject m_SelfGameObject;
	public GameObject m_Body;

	/// <summary>
	/// Subscribers get the world destination of a step and its full duration, which is 0 for a
	/// teleport.
	/// </summary>
	public delegate void MovableInitiatedMovement(Vector3 destinationRealWorld, float duration);
	public event MovableInitiatedMovement OnMovableAboutToMove;

	public DetectionField m_FieldOfDetection;

	/// <summary>
	/// Set to 3 by StartSlowDown and back to 1 by StopSlowDown. Because it multiplies every
	/// duration, 3 makes each motion three times as slow.
	/// </summary>
	protected float m_MovementMultiplier = 1.0f;
	public float PowerUpMultiplier = 1.0f;

	/// <summary>
	/// Grid case the last attempted step or dash aimed at, computed before any checks, so it is set
	/// even when the attempt is cancelled.
	/// </summary>
	protected Vector3 ResultGridCase;

	// SFX
	public AudioClip m_StartMovementFromWater;
	public AudioClip m_EndMovementOnGround;
	public AudioClip m_EndMovementOnWater;
	public AudioClip m_CancelMovement;
	public AudioClip m_Swimming;
	public AudioClip m_Submerge;
	public AudioClip m_Diving;

	public AudioClip m_Dash;

	public AudioSource m_DashPrepareSource;

	public AudioClip m_MovementInBush;

	/// <summary>
	/// Factor applied to every animation and path-step time. With m_MovementMultiplier 3 and
	/// PowerUpMultiplier 0.5, times are 1.5 times the base.
	/// </summary>
	public virtual float MovementMultiplier
	{
		get 
		{ 
			return m_MovementMultiplier * PowerUpMultiplier;
		}
	}

	/// <summary>
	/// Picks a random clip from RunStepSounds on each read; the int overload of Random.Range
	/// excludes its upper bound, so every index can come up. It returns null when the list is
	/// empty. m_StartMovementFromGround does the same with BasicStepSounds.
	/// </summary>
	public AudioClip m_RunMovement
	{
		get
		{
			if (RunStepSounds.Count == 0)
			{
				return null;
			}
			else
			{
				return RunStepSounds[Random.Range(0, RunStepSounds.Count)];
			}
		}
	}

	public AudioClip m_StartMovementFromGround
	{
		get
		{
			if (BasicStepSounds.Count == 0)
			{
				return null;
			}
			else
			{
				return BasicStepSounds[Random.Range(0, BasicStepSounds.Count)];
			}
		}
	}

	#endregion

	public List<PathNode> m_MainPath = null;
	public List<PathNode> m_SecondaryPath = null;
	
    #region Input and swiping properties


    /// <summary>
    /// Direction code shared by every input method and TreatRepeatCommand: -1 for none, 1 for left,
    /// 2 for right, 3 for forward, 4 for backward.
    /// </summary>
    protected int repeat = -1;
    

    /// <summary>
    /// Screen axes that swipes are projected on. dY is the upward component; mapIncline2 points
    /// left, so dX is positive for a leftward swipe.
    /// </summary>
    protected Vector2 mapIncline = new Vector2(0, 1).normalized;
	protected Vector2 mapIncline2 = new Vector2(-1, 0).normalized;

	protected Vector2 touchBeginPosition;
    protected Vector2 touchEndPosition;
	protected Vector2 movement;
    protected float dX;
    protected float dY;
    protected float absdX;
    protected float absdY;

	/// <summary>
	/// Start time of the current hold, measured in unscaled real time. The dash timers in the touch
	/// and gamepad paths count from it.
	/// </summary>
	protected float touchBeginTime;
	public float timeForTap = 0.25f;

    /// <summary>
    /// Minimum total drag, in pixels, from touch start to release for a release to count as a swipe
    /// rather than a tap. AdjustDeadZones rescales it.
    /// </summary>
    public float MobileDeadZone = 50;
    /// <summary>
    /// Minimum movement within one frame while the finger is down for the touch to count as a swipe
    /// immediately. AdjustDeadZones rescales it.
    /// </summary>
    public float RunningDeadZone = 100;
    

	private bool useRunningDeadzone = false;

    public bool JOYSTICK_ANCHORED_TO_FIRST_TOUCH = false;
    public bool HOLD_TO_RUN = true;

    private bool hasMoved = false;

    /// <summary>
    /// Last direction code the ready dash was turned toward. It starts at -2, which no code uses,
    /// so the first command while a dash is ready always counts as a change.
    /// </summary>
    protected int lastRepeat = -2;

	private int LT_CrouchingId;

    #endregion

    #region Dash
	/// <summary>
	/// Extra seconds a touch must be held, after the 0.15 s needed to start preparing, before the
	/// dash is ready.
	/// </summary>
	public float m_HoldTimeForDash = 1f;
    /// <summary>
    /// A dash direction of 1 is multiplied by this before GetMaxDashMovement scans the cases ahead.
    /// </summary>
    public int DashDistance = 3;
    #endregion

	#region Misc

	private int LT_DashRotateId;

    /// <summary>
    /// Marks an input as new, such as a fresh touch or key release. Only a new input is queued into
    /// m_NextMovement while a tween runs, and each Try method clears the flag.
    /// </summary>
    protected bool differentTouch = false;

    /// <summary>
    /// Direction of the step last started by TryMoveToCaseRelative, compared with later input to
    /// detect a change of direction during a move. -1 until the first step.
    /// </summary>
    private int currentMoveX = -1;
    private int currentMoveZ = -1;

    protected float m_CrouchStartTime = 0f;

    /// <summary>
    /// m_DashPrepare is true while the hold is charging and m_DashReady once it is charged. A ready
    /// dash fires in TreatRepeatCommand when the touch ends.
    /// </summary>
    protected bool m_DashPrepare;
    protected bool m_DashReady;

    public CharacterCostume m_Costume;
    public CaseType currentCaseType;

    // Permanent FOV
    private bool FOVisOff = false;

	#endregion

	#region Movement SFX

	public List<AudioClip> BasicStepSounds = new List<AudioClip>();
	public List<AudioClip> RunStepSounds = new List<AudioClip>();

    #endregion

    #region Movement FX

    /// <summary>
    /// True for about one step duration after a step or dash starts. A step started inside this
    /// window takes the single-tween running path instead of the two-leg walk.
    /// </summary>
    private bool repeatingMovement = false;

    #endregion

    #region Idle Anim Commands

    /// <summary>
    /// LeanTween ids. A value of -1 means no tween is being tracked; the arm ids must be -1 before
    /// a running step starts a new arm swing.
    /// </summary>
    protected int ltIdleAnim = -1;
    protected int ltArmLid = -1;
    protected int ltArmRid = -1;
    protected int ltBodyid = -1;

    #endregion

    #region Effects Flags

    protected bool m_IsConfused = false;
    protected bool m_IsSlowedDown = false;
    protected bool m_IsBurning = false;

    #endregion

    /// <summary>
    /// Scales both dead zones from a 1080-pixel reference to the screen's shorter side. On a 720 by
    /// 1280 screen the factor is 720/1080 = 0.667, so 50 becomes about 33.3 and 100 becomes about
    /// 66.7. The values are multiplied in place, so each further call scales them again.
    /// </summary>
    protected void AdjustDeadZones()
    {
        // When either side is 50 pixels or less, both zones are left unchanged.
        if (Screen.width > 50 && Screen.height > 50)
        {
            int minScreenSize = Mathf.Min(Screen.width, Screen.height);
            MobileDeadZone = MobileDeadZone * (minScreenSize / 1080f);
            RunningDeadZone = RunningDeadZone * (minScreenSize / 1080f);
        }
    }

	/// <summary>
	/// Puts motion flags and permissions into a known state, and drops any handlers still attached
	/// to OnMovableAboutToMove.
	/// </summary>
	private void Awake()
	{
		OnMovableAboutToMove = null;
		m_SelfGameObject = gameObject;
		currentCaseType = CaseType.FREE;
        motionAllowed = true;
        runningAllowed = true;
        dashingAllowed = true;

        inMotion = false;
        running = false;
        dashing = false;

		if (TubaGO != null)
		{
			TubaGO.SetActive(true);
		}

        // Makes touches also report as mouse input, which the gamepad mode reads through
        // Input.GetMouseButton(0).
        Input.simulateMouseWithTouches = true;
	}

    #region PC Controls

    // Call from Player Only
    public void PCControls()
    {
        // With Shift held, each arrow press only turns the object, once per press. Without Shift,
        // a held arrow requests a step every frame, with up taking priority over left, then right,
        // then down.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                RotateTowards(0, 0, 1);
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                RotateTowards(-1, 0, 0);
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                RotateTowards(1, 0, 0);
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                RotateTowards(0, 0, -1);
            }
        }
        else
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                MoveForward();
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                MoveLeft();
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                MoveRight();
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                MoveBackward();
            }
			else
			{
				// With no arrow held, the next press counts as a new input, so it can be queued
				// during a running tween.
				differentTouch = true;
				repeat = -1;
			}
        }
    }

    #endregion

    #region Mobile Controls

    /// <summary>
    /// Touch mode reads only the first touch. A drag past RunningDeadZone in one frame steps at
    /// once, a slower drag or a tap is judged at release, and a stationary hold charges a dash. The
    /// direction code it produces goes to TreatRepeatCommand at the end of the frame.
    /// </summary>
    public void MobileControls()
    {
		// Input is ignored while a UI element holds focus, so taps on buttons do not move the
		// character.
		if (EventSystem.current.currentSelectedGameObject != null)
		{
			return;

		}

        if (UIGameplayController.Instance.BlockMobileControls)
        {
            return;
        }

		// In gamepad mode the screen acts as fixed direction buttons instead of swipes.
		if (UserConfig.GamepadButtons)
		{
			MobileControlsGamepad();
			return;
		}

		#region NON GAMEPAD MODE
		// Touch handling is skipped when no finger is down; the else branch then ends the input,
		// and a ready dash then fires.
		if (Input.touchCount > 0)
        {
            // swipedThisFrame is reset each frame and set only when a swipe passes a dead zone this frame.
            swipedThisFrame = false;
            //detection of touch phase
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                // The start point and start time anchor the release measurement and the dash
                // timers.
                touchBeginPosition = Input.touches[0].position;

                //Things to set at first touch
                repeat = -1;
                touchBeginTime = Time.realtimeSinceStartup;
				// Crouches the body to 0.8 height for the start of the touch. A swipe stands it
				// back up.
				LT_CrouchingId = LeanTween.scaleY(m_Body, 0.8f, 0.1f).id;
                differentTouch = true;
				m_DashPrepare = false;
				m_DashReady = false;

				hasMoved = false;
            }
            else if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary)
            {
                touchEndPosition = Input.touches[0].position;

                // deltaPosition is the movement since the last frame, so only a fast drag passes
                // RunningDeadZone here.
                movement = Input.touches[0].deltaPosition;

                // DASH PART
                // if player allowed to dash and is not confused and is not slowed down
				if (dashingAllowed && !IsConfused && !IsSlowedDown && IsDashCompatible(currentCaseType))
                {
                    // Preparation starts once the touch has lasted 0.15 s without a swipe. The
                    // object turns to face forward, and that turn's id is kept so a swipe can
                    // cancel it.
                    if (!m_DashPrepare /*Dash hasn't started*/ && !hasMoved /* Movement not initiated */ && Time.realtimeSinceStartup > touchBeginTime + 0.15f)
                    {
							m_DashPrepare = true;
                        	DashPreapareParticleSystem.Play();
							if (UserConfig.SoundFX)
							{
								m_DashPrepareSource.Play();
							}
							LT_DashRotateId = RotateTowards(0, 0, 1);
                    }

                    // Readiness comes once the touch has lasted 0.15 s plus m_HoldTimeForDash,
                    // 1.15 s with the defaults, still without a swipe.
                    if (!hasMoved && !m_DashReady && m_DashPrepare && Time.realtimeSinceStartup > touchBeginTime + 0.15f + m_HoldTimeForDash)
                    {
                        m_DashReady = true;

                        DashPreapareParticleSystem.Stop();
                        DashReadyParticleSystem.Play();
						DashReadyEffects.SetActive(true);
                    }
                }
				
				// PRIORITY IS GIVEN TO THE MOVEMENT OVER THE DASH
				if (Mathf.Abs(movement.x) > RunningDeadZone || Mathf.Abs(movement.y) > RunningDeadZone)
                {
					// A swipe beats the dash. Preparation and its turn stop, but a dash that is
					// already ready stays ready, and this swipe then only sets the direction it
					// will take.
					swipedThisFrame = true;
                    DashPreapareParticleSystem.Stop();
                    m_DashPrepare = false;
                    LeanTween.cancel(LT_DashRotateId);
					LT_CrouchingId = LeanTween.scaleY(m_Body, 1f, 0.1f).id;

					movement = movement.normalized;
					hasMoved = true;

					// Maps the swipe onto the codes. A drag to the right of (1, 0) gives dX = -1
					// and dY = 0, so code 2 (right). A drag up of (0, 1) gives dY = 1, so code 3
					// (forward).
					dX = Vector2.Dot(movement, mapIncline2);
					dY = Vector2.Dot(movement, mapIncline);

					absdX = Mathf.Abs(dX);
					absdY = Mathf.Abs(dY);

					// A drag exactly on a diagonal, where absdX equals absdY, is read as vertical.
					if (absdX > absdY)
					{
						if (dX > 0)
						{
							repeat = 1;
						}
						else
						{
							repeat = 2;
						}
					}
					else
					{
						if (dY > 0)
						{
							repeat = 3;
						}
						else
						{
							repeat = 4;
						}
					}
                }
            }
            else if (!m_DashReady && Input.touches[0].phase == TouchPhase.Ended)
            {
				// This branch runs only when no dash is ready. With a ready dash, the release
				// skips it, and the dash fires on the next frame, when no touch remains.
				DashReadyParticleSystem.Stop();
				DashPreapareParticleSystem.Stop();
				// The dash preparation's turn stops too: the step below would else wait behind it
				// and be lost.
				LeanTween.cancel(LT_DashRotateId);

                if (!hasMoved)
                {
                    // The whole touch is measured, from where it began, so a slow swipe is a swipe.
                    movement = Input.touches[0].position - touchBeginPosition;
                    // PRIORITY IS GIVEN TO THE MOVEMENT OVER THE DASH
                    if (Mathf.Abs(movement.x) > MobileDeadZone || Mathf.Abs(movement.y) > MobileDeadZone)
                    {
						swipedThisFrame = true;

                        DashPreapareParticleSystem.Stop();
                        m_DashPrepare = false;
                        LT_CrouchingId = LeanTween.scaleY(m_Body, 1f, 0.1f).id;

						movement = movement.normalized;
						hasMoved = true;

						dX = Vector2.Dot(movement, mapIncline2);
						dY = Vector2.Dot(movement, mapIncline);

						absdX = Mathf.Abs(dX);
						absdY = Mathf.Abs(dY);

						if (absdX > absdY)
						{
							if (dX > 0)
							{
								repeat = 1;
							}
							else
							{
								repeat = 2;
							}
						}
						else
						{
							if (dY > 0)
							{
								repeat = 3;
							}
							else
							{
								repeat = 4;
							}
						}
                    }
                    else
                    {
                        // A release below the dead zone is a tap, and a tap steps forward.
                        repeat = 3;
                    }

                }
                else
                {
                    // A touch that already swiped on the way is not acted on again at release.
                    repeat = -1;
                }

			}
        }
        else
        {
            // A ready dash keeps its direction code through the frame with no touch, so
            // TreatRepeatCommand can fire the dash in that direction.
            if (!m_DashReady)
            {
                repeat = -1;
            }
            DashReadyParticleSystem.Stop();
            DashPreapareParticleSystem.Stop();
			swipedThisFrame = false;
		}

		// Runs on every frame that gets past the early returns, even with no touch, so that a held
		// direction keeps stepping and a ready dash fires on release.
		TreatRepeatCommand();
		#endregion
	}

	/// <summary>
	/// Screen-press mode: while the mouse button, or a touch through simulated mouse input, is
	/// down, the press position chooses a direction every frame. Dash charging here starts from
	/// PrepareDashGamepad rather than from a hold.
	/// </summary>
	public void MobileControlsGamepad()
	{
		// Same readiness rule as touch mode, counting from the time PrepareDashGamepad or the last
		// press set.
		if (!m_DashReady && m_DashPrepare && Time.realtimeSinceStartup > touchBeginTime + 0.15f + m_HoldTimeForDash)
        {
            m_DashReady = true;

            DashPreapareParticleSystem.Stop();
            DashReadyParticleSystem.Play();
			DashReadyEffects.SetActive(true);
            Debug.LogError("Dash Ready");
        }

		// A press cancels dash preparation and restarts the hold clock.
		if (Input.GetMouseButton(0))
		{
			m_DashPrepare = false;
            DashPreapareParticleSystem.Stop();
			touchBeginTime = Time.realtimeSinceStartup;

			hasMoved = true;

			float x = (Input.mousePosition.x / Screen.width);
			float y = (Input.mousePosition.y / Screen.height);

			// The split point sits at 50% of the width and 25% of the height. A press at (0.9,
			// 0.3) of the screen gives 0.4 against 0.05, so it is horizontal and code 2, right. A
			// press at (0.5, 0.1) gives 0 against 0.15, so it is code 4, backward.
			if (Mathf.Abs(x - 0.5f) > Mathf.Abs(y - 0.25f))
			{
				if (x >= 0.5f)
				{
					repeat = 2;
				}
				else
				{
					repeat = 1;
				}
			}
			else
			{
				if (y >= 0.25f)
				{
					repeat = 3;
				}
				else
				{
					repeat = 4;
				}
			}
		}
		else
		{
			// On release the direction and any queued step are cleared, and the next press counts
			// as a new input.
			differentTouch = true;
			repeat = -1;
			hasMoved = false;
			m_NextMovement = Vector3.zero;
		}

		TreatRepeatCommand();
	}

	/// <summary>
	/// Starts charging a dash for the gamepad path; MobileControlsGamepad marks it ready after 0.15
	/// s plus m_HoldTimeForDash with no press.
	/// </summary>
	public void PrepareDashGamepad()
	{
		m_DashPrepare = true;
		DashPreapareParticleSystem.Play();
		if (UserConfig.SoundFX)
		{
			m_DashPrepareSource.Play();
		}
		touchBeginTime = Time.realtimeSinceStartup;
		hasMoved = false;
	}

    /// <summary>
    /// Acts on the direction code once per frame. With a dash ready it turns toward the code while
    /// a touch is down and fires the dash when none is. Otherwise it requests one step, and
    /// repeated requests during a step are sorted out by TryMoveToCaseRelative.
    /// </summary>
    public void TreatRepeatCommand()
    {
        // Confusion swaps left and right only. Forward and backward are unchanged. The swap is
        // made on a copy, so a direction held over several frames is not swapped back each frame.
        int command = repeat;
        if (IsConfused)
        {
            switch (command)
            {
                case 1: command = 2; break;
                case 2: command = 1; break;
                default: break;
            }
        }

        // A ready dash replaces normal stepping until it fires.
        if (m_DashReady)
        {
		    if (Input.touchCount > 0)
            {
                // The turn restarts only when the direction changes, not on every frame the finger
                // stays down.
                if (lastRepeat != command)
                {
	                lastRepeat = command;
                    switch (command)
                    {
                        case -1: break;
                        case 1:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(-1, 0, 0);
							break;
                        case 2:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(1, 0, 0);
							break;
                        case 3:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(0, 0, 1);
							break;
                        case 4:
							LeanTween.cancel(LT_DashRotateId);
							LT_DashRotateId = RotateTowards(0, 0, -1);
							break;
                        default: break;
                    }
                }
            }
            else
            {
                // No touch remains, so the charged dash is spent: effects stop, the readiness is
                // cleared, and the event is fired before the dash.
                DashReadyParticleSystem.Stop();
                DashPreapareParticleSystem.Stop();
                m_DashReady = false;

				LeanTween.cancel(LT_DashRotateId);

                EventManager.Instance.FireEvent(EventType.DASH);

                Debug.Log("DASHING WITH Repeat : " + command);

                switch (command)
                {
					// With no direction chosen, the dash goes forward, the way the preparation
					// turned the object.
					case -1: DashForward(); break;
                    case 1: DashLeft(); break;
                    case 2: DashRight(); break;
                    case 3: DashForward(); break;
                    case 4: DashBackward(); break;
                    default: break;
                }

                // Clearing the code keeps the next frame from taking a step as well.
                repeat = -1;
            }
        }
        else
        {
            // Each frame a direction is held, a step is requested. While a tween runs the request
            // only queues or redirects, and after the tween, the next request falls in the repeat
            // window and runs.
            switch (command)
            {
                case -1: break;
                case 1: MoveLeft(); break;
                case 2: MoveRight(); break;
                case 3: MoveForward(); break;
                case 4: MoveBackward(); break;
                default: break;
            }
        }
    }
    #endregion

    #region Direction Commands

    // Entry point + calls MoveToCaseRelative
    public void MoveForward()
    {
        Vector3 dir = new Vector3(0, 0, 1);
        TryMoveToCaseRelative(dir);
    }

    // Entry point + calls MoveToCaseRelative
    public void MoveBackward()
    {
        Vector3 dir = new Vector3(0, 0, -1);
        TryMoveToCaseRelative(dir);
    }

    // Entry point + calls MoveToCaseRelative
    public void MoveLeft()
    {
        Vector3 dir = new Vector3(-1, 0, 0);
        TryMoveToCaseRelative(dir);
    }

    // Entry point + calls MoveToCaseRelative
    public void MoveRight()
    {
        Vector3 dir = new Vector3(1, 0, 0);
        TryMoveToCaseRelative(dir);
    }

    #endregion

    #region Dash Commands

    /// <summary>
    /// Dash directions are unit vectors; TryDashToCaseRelative scales them by DashDistance.
    /// </summary>
    public void DashForward()
    {
        Vector3 dir = new Vector3(0, 0, 1);
        TryDashToCaseRelative(dir);
    }

    public void DashBackward()
    {
        Vector3 dir = new Vector3(0, 0, -1);
        TryDashToCaseRelative(dir);
    }

    public void DashLeft()
    {
        Vector3 dir = new Vector3(-1, 0, 0);
        TryDashToCaseRelative(dir);
    }

    public void DashRight()
    {
        Vector3 dir = new Vector3(1, 0, 0);
        TryDashToCaseRelative(dir);
    }

    #endregion

    #region Command Functions

	/// <summary>
	/// Components are truncated to int, so only whole-case directions are meaningful.
	/// </summary>
	public virtual int RotateTowards(Vector3 t)
	{
		return RotateTowards(false, (int)t.x, (int)t.y, (int)t.z);
	}

	public virtual int RotateTowards(int x, int y, int z)
    {
        return RotateTowards(false, x, y, z);
	}

    /// <summary>
    /// Turns the object to one of four headings and returns the LeanTween id, so callers can cancel
    /// the turn. The field of detection is hidden during the turn and refreshed when it completes.
    /// </summary>
    public virtual int RotateTowards(bool slowly, int x, int y, int z)
    {
        HideFOV();
        int r;
        // z takes priority over x. (0, 0, 1) gives 0 degrees, (0, 0, -1) 180, (1, 0, 0) 90, and
        // every other input, (0, 0, 0) included, gives 270.
        if (z > 0)
        {
            r = 0;
        }
        else if (z < 0)
        {
            r = 180;
        }
        else if (x > 0)
        {
            r = 90;
        }
        else
        {
            r = 270;
        }

		// With duration 0.5 and multiplier 1, a slow turn takes 0.75 s and a normal one 0.4 s.
		float t;
		if (slowly)
		{
			t = MovementAnimationDuration * MovementMultiplier * 1.5f;
		}
		else
		{
			t = MovementAnimationDuration * MovementMultiplier * 0.8f;
		}

		return LeanTween.rotateY(m_SelfGameObject, r, t).setOnComplete((object w) => { UpdateFOV(); }).id;
    }

    /// <summary>
    /// Replays a scripted direction. Moves go through the same checks as player input, and LOOK
    /// entries only turn, slowly.
    /// </summary>
    public virtual void ApplyMovementDirection(MovementDirection movement)
    {
        switch (movement)
        {
            case MovementDirection.WAIT: break;
            case MovementDirection.UP: MoveForward(); break;
            case MovementDirection.DOWN: MoveBackward(); break;
            case MovementDirection.LEFT: MoveLeft(); break;
            case MovementDirection.RIGHT: MoveRight(); break;
            case MovementDirection.LOOK_UP: RotateTowards(true, 0, 0, 1); break;
            case MovementDirection.LOOK_DOWN: RotateTowards(true, 0, 0, -1); break;
            case MovementDirection.LOOK_LEFT: RotateTowards(true, -1, 0, 0); break;
            case MovementDirection.LOOK_RIGHT: RotateTowards( true, 1, 0, 0); break;
            default: break;
        }
    }

    #endregion
    
    #region Logic functions

    /// <summary>
    /// Scans cases from the current one outward along the single non-zero axis, x before z, and
    /// returns the farthest offset reached before the first blocked case. y is ignored.
    /// </summary>
    public Vector3 GetMaxDashMovement(int x, int y, int z)
    {
        Vector3 max = Vector3.zero;

		if (x != 0)
		{
			Vector3 case2check;
			CaseType ct2check;
			Vector3 mcc = CurrentGridCase;

			// Offsets run from 0 up to, but not including, x. For x = 3 the cases at 0, 1 and 2
			// are checked, so a clear path gives (2, 0, 0). A blocked case at offset 1 returns (0,
			// 0, 0), and the caller then cancels the dash.
			for (int i = 0; i != x; i += x / Mathf.Abs(x))
			{
				case2check = mcc + new Vector3(i, 0f, 0f);
				ct2check = MapManager.Instance.GetCaseType(case2check);
			    if (IsCaseCompatible(ct2check))
			    {
				    float logicHeight = MapManager.Instance.GetCaseHeight(case2check);
			        // Same climb rule as a normal step, measured from this object's current world
			        // y.
			        if (logicHeight - transform.position.y < MaxClimbHeight)
			        {
			            max = new Vector3(i, 0f, 0f);
			        }
					else if (logicHeight > 990f && i != x - x / Mathf.Abs(x))
					{
						max = new Vector3(i, 0f, 0f);
					}
			        else
			        {
			            // A case too high to climb ends the scan, and the offset reached so far is
			            // returned.
			            return max;
			        }
			    }
			    else
			    {
			        return max;
			    }
			}
		}
		else if (z != 0)
		{
			Vector3 case2check;
			CaseType ct2check;
			Vector3 mcc = CurrentGridCase;

			for (int i = 0; i != z; i += z / Mathf.Abs(z))
			{
				case2check = mcc + new Vector3(0f, 0f, i);
				ct2check = MapManager.Instance.GetCaseType(case2check);
			    if (IsCaseCompatible(ct2check))
			    {
				    float logicHeight = MapManager.Instance.GetCaseHeight(case2check);
			        if (logicHeight - transform.position.y < MaxClimbHeight)
			        {
			            max = new Vector3(0f, 0f, i);
			        }
					else if (logicHeight > 990f && i != z - z / Mathf.Abs(z))
					{
						max = new Vector3(0f, 0f, i);
					}
			        else
			        {
			            return max;
			        }
			    }
			    else
			    {
			        return max;
			    }
			}
		}

        return max;
    }

	public void TryDashToCaseRelative(Vector3 t)
	{
		TryDashToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

    // exit point ( physical interaction or logic movement )
    public void TryDashToCaseRelative(int x, int y, int z)
    {
        // The direction is scaled by DashDistance on x and z before the scan. With DashDistance 3
        // a forward dash scans z offsets 0 to 2.
        Vector3 dashMAxRelativeMovement = GetMaxDashMovement(x * DashDistance, y, z * DashDistance);

		// No free case ahead: the dash becomes the same bump as a blocked step.
		if (dashMAxRelativeMovement == Vector3.zero)
        {
            CancelMovement(x, y, z);
        }
        else
        {
            // Set before the busy check, so it is also set when the dash is only queued.
            dashing = true;
            if (!LeanTween.isTweening(m_SelfGameObject))
            {

                // Runs only when no tween plays on the object. The landing case is the farthest
                // clear case.
                ResultGridCase = CurrentGridCase + dashMAxRelativeMovement;
				// Passes the forward distance covered, which is negative for a backward dash.
				PlayerControl.Instance.CheckAddScore((int)dashMAxRelativeMovement.z);

                // Each movable between start and landing gets an interaction with zero offset,
                // except armored enemies, which are skipped. This code assumes any ENEMY actor
                // carries an Enemy component.
                List<Interactable> movablesInDashTrajectory = MapManager.Instance.GetMovablesOnTrajectory(CurrentGridCase, ResultGridCase);

                foreach (Interactable i in movablesInDashTrajectory)
                {
					if (i.ActorType == ActorType.ENEMY)
					{
						if (i.GetComponent<Enemy>().m_EnemyType == EnemyType.ARMORED)
						{
							continue;
						}
					}

                    ApplyInteractionRelative(i, 0, 0, 0, CaseType.FREE);
                }

                // The landing case is checked again in the same way as a single step before the
                // dash tween starts.
                CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);

                if (IsCaseCompatible(destinationCaseType))
                {
                    float logicHeight = MapManager.Instance.GetCaseHeight(ResultGridCase);
                    if (logicHeight - transform.position.y < MaxClimbHeight)
                    {
                        Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);
                        if (interactWith != null)
                        {
							ApplyInteractionRelative(interactWith, (int)dashMAxRelativeMovement.x, y, (int)dashMAxRelativeMovement.z, destinationCaseType);
                        }
                        else
                        {
							ApplyDashMovementRelative((int)dashMAxRelativeMovement.x, y, (int)dashMAxRelativeMovement.z, destinationCaseType);
                        }
                    }
                    else
                    {
                        CancelMovement(x, y, z);
                    }
                }
                else
                {
                    CancelMovement(x, y, z);
                }
            }
            else
            {
                if (differentTouch)
                {
                    // The queued value is the unscaled direction, and QueuedMovement replays it
                    // through TryMoveToCaseRelative, so the queued action is a single step, not a
                    // dash.
                    m_NextMovement = new Vector3(x, y, z);
                }
            }
            differentTouch = false;
        }
    }

    // exit point ( physical interaction or logic movement )
	public virtual void TryMoveToCaseRelative(Vector3 t)
	{
		TryMoveToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

    // exit point ( physical interaction or logic movement )
    public virtual void TryMoveToCaseRelative(int x, int y, int z)
    {
        // Ignored once the game is over.
        if (GameManager.Instance.GameIsOver)
        {
            return;
        }

        // Any tween on the object counts as busy, rotations from RotateTowards included.
        if (!LeanTween.isTweening(m_SelfGameObject))
        {
            // Remembered so that later input during this step can be compared with it.
            currentMoveX = x;
            currentMoveZ = z;

            ResultGridCase = CurrentGridCase + new Vector3(x, y, z);

            CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);

            if (IsCaseCompatible(destinationCaseType))
            {
                float logicHeight = MapManager.Instance.GetCaseHeight(ResultGridCase);

                // Example: standing at y 1 with a target height of 5 gives 4, below the default
                // 4.5, so the step is allowed.
                if (logicHeight - transform.position.y < MaxClimbHeight)
                {
                    Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);
                    if (interactWith != null)
                    {
                        ApplyInteractionRelative(interactWith, x, y, z, destinationCaseType);
                    }
                    else
                    {
                        ApplyMovementRelative(x, y, z, destinationCaseType);
                    }
                }
                else
                {
                    CancelMovement(x, y, z);
                }
            }
            else
            {
                CancelMovement(x, y, z);
            }
        }
        else
        {
            // New input to treat
            if (currentMoveX != x || (currentMoveZ != z && !differentTouch))
            {
                // A change of x during a step, or a change of z from held input that is not new,
                // cancels every tween on the object and retries at once from where it now is. The
                // retry finds nothing tweening.
                LeanTween.cancel(m_SelfGameObject);
                TryMoveToCaseRelative(x, y, z);
            }
            // Up to date input
            else
            {
                // The same direction given again as a new input is queued for the end of this
                // step. Held input that keeps repeating the same direction is dropped.
                if (differentTouch)
                {
                    m_NextMovement = new Vector3(x, y, z);
                }
            }

            // Later calls for this input are treated as held input.
            differentTouch = false;
        }
    }

    public void ForceFOVOff(bool state)
    {
        FOVisOff = state;

		// Forcing the field off hides it, as UpdateFOV then leaves it alone. Turned back on, it
		// reappears on the next UpdateFOV.
		if (state)
		{
			HideFOV();
		}
    }

    // exit point ( physical interaction or logic movement )
    public void TryTeleportToCaseRelative(Vector3 t)
	{
		TryTeleportToCaseRelative((int)t.x, (int)t.y, (int)t.z);
	}

    // exit point ( physical interaction or logic movement )
    public virtual void TryTeleportToCaseRelative(int x, int y, int z)
    {
        // The destination is checked only for case type, not height. The body shrinks to nothing
        // over half of TimeBetweenPathSteps, and the jump itself happens in the completion
        // callback.
        Vector3 relativeMovement = new Vector3(x, y, z);
        ResultGridCase = CurrentGridCase + relativeMovement;

        CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);

        if (IsCaseCompatible(destinationCaseType))
        {
            HideFOV();
            FXManager.Instance.PlayTeleportStartParticles(transform.position);
            CancelIdle();
            Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase);
            // The tween id is kept so ApplyTeleportRelative can cancel this shrink before growing
            // the body back.
            ltBodyid = LeanTween.scale(m_Body, Vector3.zero, TimeBetweenPathSteps / 2.0f).setOnComplete
            (
                (object w) =>
                {
                    // The occupant was looked up before the shrink, so an object that arrives
                    // during it is not seen.
                    if (interactWith != null)
                    {
                        ApplyInteractionTeleportRelative(interactWith, (int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);
                    }
                    else
                    {
                        ApplyTeleportRelative((int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);
                    }
                }
            ).id;
        }
        else
        {
            Debug.Log("CANCELING INCOMPATIBLE CASE : " + destinationCaseType.ToString());
            CancelMovement(x, y, z);
        }
        differentTouch = false;
    }

    /// <summary>
    /// Same climb rule as the inline checks, relative to this object's current world y, and this
    /// one is used by the pathfinder.
    /// </summary>
    public virtual bool IsHeightCompatible(float height)
    {
        if (height - transform.position.y < MaxClimbHeight)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Called after a step lands, after a bump and after a teleport. It is empty here.
    /// </summary>
    public virtual void SendMovementEvent()
    {
    }

    #endregion

    #region Move and Attack Functions

    /// <summary>
    /// Starts the dash tween toward the case at the given offset, with its sound, animation and
    /// event. Apart from that sound and the dash animation, it mirrors ApplyMovementRelative, and
    /// dashingAllowed decides whether the repeat window opens.
    /// </summary>
    public void ApplyDashMovementRelative(int x, int y, int z, CaseType destinationCaseType)
    {
		// A step inside the window stops the window from closing. The window reopens at the end of
		// this method.
		CancelInvoke("CancelRepeating");
        RotateTowards(x, y, z);

        Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
        m_NextMovement = Vector3.zero;

        float destinationCaseHeight = MapManager.Instance.GetCaseHeight(destinationGridCase);
        Vector3 realWorldDestination = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
        realWorldDestination.y = destinationCaseHeight;

        // Downward drops stretch the tween by whole case heights: going from y 10 to 0 with
        // CaseScale.y 5 gives 2, so 0.4 s becomes 0.8 s. Level or upward moves give 1.
        float fallHeight = Mathf.Max(1, (transform.position.y - destinationCaseHeight) / GridElement.CaseScale.y);

        SoundManager.Instance.Play(m_Dash);

        inMotion = true;


		// Outside the repeat window the move has two legs: travel for 80% of the time, then a hold
		// in place for 20%. Inside the window only the travel leg plays.
		if (!repeatingMovement)
        {
            LeanTween.move
            (
                m_SelfGameObject,
                realWorldDestination,
                MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f
            ).setOnComplete
            (
                (object part2) =>
                {
                    LeanTween.move
                    (
                        m_SelfGameObject,
                        transform.position,
                        MovementAnimationDuration * MovementMultiplier * fallHeight * 0.2f
                    ).setOnComplete(QueuedMovement);
                }
            );

            PlayMovementAnimation(x, y, z, destinationCaseType, false, true);
        }
        else
        {
            LeanTween.move
            (
                    m_SelfGameObject,
                    realWorldDestination,
                MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f
            ).setOnComplete(QueuedMovement);

            PlayMovementAnimation(x, y, z, destinationCaseType, true, true);
        }

        if (OnMovableAboutToMove != null)
        {
            OnMovableAboutToMove(realWorldDestination, MovementAnimationDuration * MovementMultiplier * fallHeight);
        }

        if (dashingAllowed)
        {
            repeatingMovement = true;
        }

        // The window closes 0.1 s after one base step duration unless another step starts first.
        Invoke("CancelRepeating", MovementAnimationDuration * MovementMultiplier + 0.1f);
    }
    
    /// <summary>
    /// Starts one step: the object turns, travels to the target case's world position at that
    /// case's height, then QueuedMovement runs. A step begun within about one step duration of the
    /// last one is treated as running.
    /// </summary>
    public virtual void ApplyMovementRelative(int x, int y, int z, CaseType destinationCaseType)
    {
        CancelInvoke("CancelRepeating");
        RotateTowards(x, y, z);

        Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
        m_NextMovement = Vector3.zero;

        float destinationCaseHeight = MapManager.Instance.GetCaseHeight(destinationGridCase);
        Vector3 realWorldDestination = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
        realWorldDestination.y = destinationCaseHeight;

        // With duration 0.5, multiplier 1 and a drop of two case heights, the travel leg takes 0.5
        // × 2 × 0.8 = 0.8 s.
        float fallHeight = Mathf.Max(1, (transform.position.y - destinationCaseHeight) / GridElement.CaseScale.y);

        inMotion = true;
        if (!repeatingMovement)
        {
            LeanTween.move
            (
                m_SelfGameObject,
                realWorldDestination,
                MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f
            ).setOnComplete
            (
                (object part2) =>
                {
                    // transform.position is read when the first leg completes, so this leg holds
                    // the object at its destination as a pause before the queued step.
                    LeanTween.move
                    (
                        m_SelfGameObject,
                        transform.position,
                        MovementAnimationDuration * MovementMultiplier * fallHeight * 0.2f
                    ).setOnComplete(QueuedMovement);
                }
            );

            PlayMovementAnimation(x, y, z, destinationCaseType, false);
        }
        else
        {
            // A step inside the window runs: no pause leg, and the running animation plays.
            running = true;
            LeanTween.move
            (
                m_SelfGameObject,
                realWorldDestination,
                MovementAnimationDuration * MovementMultiplier * fallHeight * 0.8f
            ).setOnComplete(QueuedMovement);

            PlayMovementAnimation(x, y, z, destinationCaseType, true);
        }

        if (OnMovableAboutToMove != null)
        {
            // The reported duration is the full step time, not the 80% travel leg.
            OnMovableAboutToMove(realWorldDestination, MovementAnimationDuration * MovementMultiplier * fallHeight);
        }

        // The window opens only when running is allowed, so with runningAllowed false every step
        // is a walk.
        if (runningAllowed)
        {
            repeatingMovement = true;
        }

        Invoke("CancelRepeating", MovementAnimationDuration * MovementMultiplier + 0.1f);
    }

    /// <summary>
    /// Moves the object instantly to the case at the given offset. It cancels any shrink still
    /// running, grows the body back over half of TimeBetweenPathSteps, and starts idling when that
    /// ends.
    /// </summary>
    public void ApplyTeleportRelative(int x, int y, int z, CaseType destinationCaseType)
    {
        Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
        m_NextMovement = Vector3.zero;

        float destinationCaseHeight = MapManager.Instance.GetCaseHeight(destinationGridCase);
        Vector3 realWorldDestination = GridElement.GetRealWorldPositionFromGridCase(destinationGridCase);
        realWorldDestination.y = destinationCaseHeight;

        transform.position = realWorldDestination;

        // SET BODY SCALE TO ONE
        if (ltBodyid != -1)
        {
            LeanTween.cancel(ltBodyid);
        }

        FXManager.Instance.PlayTeleportEndParticles(transform.position);
        ltBodyid = LeanTween.scale(m_Body, Vector3.one, TimeBetweenPathSteps / 2.0f).setOnComplete((object w) => { StartIdle(); }).id;

        SendMovementEvent();

        if (OnMovableAboutToMove != null)
        {
            // A duration of 0 tells subscribers the move happened instantly.
            OnMovableAboutToMove(realWorldDestination, 0f);
        }
    }

    /// <summary>
    /// Invoked by name after each step or dash to close the repeat window.
    /// </summary>
    public void CancelRepeating()
    {
        repeatingMovement = false;
    }

    public void CancelMovement(int x, int y, int z)
    {
        CancelMovement(x, y, z, false);
    }

    /// <summary>
    /// Turns toward the refused case and bounces halfway toward it and back, leaving the grid
    /// position unchanged. The queue is cleared so nothing follows the bounce.
    /// </summary>
    public void CancelMovement(int x, int y, int z, bool silence)
    {
        LeanTween.scaleY(m_Body, 1f, 0.2f);
		RotateTowards(x, y, z);

		Vector3 destinationGridCase = CurrentGridCase + new Vector3(x, y, z);
        m_NextMovement = Vector3.zero;

        float bumpHeight = MovementJumpHeight;
        // Midpoint between the world positions of the current case and the refused one.
        Vector3 realWorldDestination = (GridElement.GetRealWorldPositionFromGridCase(CurrentGridCase) + GridElement.GetRealWorldPositionFromGridCase(destinationGridCase))/ 2;
        // The y is set to MovementJumpHeight as a world height, not added to the current height.
        realWorldDestination.y = bumpHeight;

        // Each leg of the ping-pong takes half a step duration, 0.25 s with the defaults.
        // SendMovementEvent runs when the tween completes.
        LeanTween.move(m_SelfGameObject, realWorldDestination, MovementAnimationDuration * MovementMultiplier / 2).setLoopPingPong(1).setOnComplete(SendMovementEvent);

        if (!silence)
        {
            SoundManager.Instance.Play(m_CancelMovement);
        }
    }

    /// <summary>
    /// Runs when a step or dash tween completes. It reports the move, refreshes the field of
    /// detection, and either starts the queued step or marks the object at rest.
    /// </summary>
    public void QueuedMovement()
    {
        SendMovementEvent();
        UpdateFOV();
        // With running forbidden, any step queued during the tween is thrown away.
        if (!runningAllowed)
        {
            m_NextMovement = Vector3.zero;
        }

        // The queued step goes back through TryMoveToCaseRelative, so it is checked against the
        // map like any new step.
        if (m_NextMovement != Vector3.zero)
        {
            TryMoveToCaseRelative(m_NextMovement);
        }
        else
        {
            ResetMotionState();
        }
    }

    public void ResetMotionState()
    {
        inMotion = false;
        running = false;
        dashing = false;
    }

    #endregion

    #region Abstract Functions

    /// <summary>
    /// Hooks for subclasses. The base versions do nothing, so a step onto an occupied case has no
    /// effect unless a subclass overrides them.
    /// </summary>
    public virtual void ApplyInteractionRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
    {

    }

    public virtual void ApplyInteractionTeleportRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
    {

    }

    /// <summary>
    /// The base version refuses every case type, so a subclass that does not override it can
    /// neither move, dash nor find a path.
    /// </summary>
    public virtual bool IsCaseCompatible(CaseType caseType)
    {
        Debug.LogError("THIS FUNCTION MUST BE OVERRIDEN");

        return false;
    }

    /// <summary>
    /// Touch dash preparation starts only while the object stands on a FREE or HIDING_SPOT case.
    /// </summary>
    public virtual bool IsDashCompatible( CaseType t)
    {
        if (t == CaseType.FREE || t == CaseType.HIDING_SPOT)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region Getters and setters

    public virtual bool IsMoving()
    {
        return inMotion;
    }

    public virtual bool IsRunning()
    {
        return running;
    }

    public virtual bool IsDashing()
    {
        return dashing;
    }
    
    /// <summary>
    /// These setters flip the permission flags. runningAllowed and dashingAllowed decide whether
    /// steps open the repeat window; dashingAllowed also gates touch dash charging.
    /// </summary>
    public void AllowMovements()
    {
        motionAllowed = true;
    }

    public void PreventMovements()
    {
        motionAllowed = false;
    }

    public void AllowRunning()
    {
        runningAllowed = true;
    }

    public void PreventRunning()
    {
        runningAllowed = false;
    }

    public void AllowDashing()
    {
        dashingAllowed = true;
    }

    public void PreventDashing()
    {
        dashingAllowed = false;
    }

    public void HideFOV()
    {
        if (m_FieldOfDetection != null)
        {
            m_FieldOfDetection.HideSelfAndChildren();
        }
    }

    public void UpdateFOV()
    {
        UpdateFOV(false);
    }

	Vector3 fovGridCase;

    /// <summary>
    /// Shows the field of detection at the current case. Unless forced, it is shown only when the
    /// object is less than MAXIMUM_DEPTH_OF_FIELD_CASES ahead of the player's cached case on z.
    /// </summary>
    public void UpdateFOV(bool forceUpdate)
    {
        // Forced off by ForceFOVOff: nothing here runs, the far-behind check below included.
        if(FOVisOff)
        {
            return;
        }

        if (m_FieldOfDetection != null && m_FieldOfDetection.enabled)
        {
			fovGridCase = CurrentGridCase;

            if (forceUpdate)
            {
                m_FieldOfDetection.TryShowSelfAndChildren(transform.position.y, (int)fovGridCase.x, (int)fovGridCase.y, (int)fovGridCase.z);
            }
            else
            {
                if (fovGridCase.z < PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
                {
                    m_FieldOfDetection.TryShowSelfAndChildren(transform.position.y, (int)fovGridCase.x, (int)fovGridCase.y, (int)fovGridCase.z);
                }
            }

			// Once the player's cached z is more than 50 cases past this object, the object stops
			// all its tweens, idling, timed calls and FOV subscriptions. Removing a handler that
			// was never added is harmless for C# events.
			if (PlayerControl.CachedGridCase.z > fovGridCase.z + 50f)
			{
                LeanTween.cancel(m_SelfGameObject);
				LeanTween.cancel(m_Body);

                CancelIdle();
                PlayerClone.OnCloneMovement -= UpdateFOV;
                PlayerControl.OnPlayerMovement -= UpdateFOV;
                CancelInvoke("MoveToNextPathStep");
                CancelInvoke("UpdateFOV");
                CancelInvoke("ArrivedAtCurrentDestination");
			}
        }
    }

    #endregion

    #region Animations and sounds

    /// <summary>
    /// Runs after a running step to bring body, head and arms back to neutral in 40% of a step
    /// duration. The arm ids are reset to -1 so the next run can swing the arms again. Idle
    /// restarts only when a costume is set.
    /// </summary>
    public void SettleAnimation()
    {
        LeanTween.rotateLocal(m_Body, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

        if (m_Costume != null)
        {
            if (m_Costume.m_Head != null)
            {
                LeanTween.rotateLocal(m_Costume.m_Head, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);
            }

            if (ltArmLid != -1)
            {
                LeanTween.cancel(ltArmLid);
            }
            if (ltArmRid != -1)
            {
                LeanTween.cancel(ltArmRid);
            }

            ltArmLid = -1;
            LeanTween.rotateLocal(m_Costume.m_Arm_L, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

            ltArmRid = -1;
            LeanTween.rotateLocal(m_Costume.m_Arm_R, new Vector3(0, 0, 0), MovementAnimationDuration * MovementMultiplier * 0.4f);

            StartIdle();
        }
    }

    /// <summary>
    /// The random first delay of 0.1 to 2 s and repeat of 2 to 3 s keep many objects from bobbing
    /// in step. Both idle kinds are cancelled first so only one ever repeats.
    /// </summary>
    public void StartIdle()
    {
        CancelInvoke("IdleAnim");
        CancelInvoke("IdleDeath");
        InvokeRepeating("IdleAnim", UnityEngine.Random.Range(0.1f, 2f), UnityEngine.Random.Range(2f, 3f));
    }
    
    public void StartIdleDeath()
    {
        CancelInvoke("IdleAnim");
        CancelInvoke("IdleDeath");
        InvokeRepeating("IdleDeath", UnityEngine.Random.Range(0.1f, 2f), UnityEngine.Random.Range(2f, 3f));
    }

    /// <summary>
    /// One breath: the body squashes to 0.9 height over 1 s and back over 1 s. The 2 s total fits
    /// within the shortest repeat interval.
    /// </summary>
    public virtual void IdleAnim()
    {
        if (ltIdleAnim != -1)
        {
            LeanTween.cancel(ltIdleAnim);
        }

        ltIdleAnim = LeanTween.scaleY(m_Body, 0.9f, 1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
        (object w) =>
        {
            ltIdleAnim = LeanTween.scaleY(m_Body, 1f, 1f).setEase(LeanTweenType.easeInOutCubic).id;
        }).id;

    }

    /// <summary>
    /// Same breath as IdleAnim, on the body's z scale.
    /// </summary>
    public void IdleDeath()
    {
        if (ltIdleAnim != -1)
        {
            LeanTween.cancel(ltIdleAnim);
        }

        ltIdleAnim = LeanTween.scaleZ(m_Body, 0.9f, 1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
        (object w) =>
        {
            ltIdleAnim = LeanTween.scaleZ(m_Body, 1f, 1f).setEase(LeanTweenType.easeInOutCubic).id;
        }).id;
        
    }

    /// <summary>
    /// Leaves the body at unit scale, so a movement animation starts from a known shape. Only
    /// IdleAnim repeats are stopped here.
    /// </summary>
    public void CancelIdle()
    {
        if (ltIdleAnim != -1)
        {
            LeanTween.cancel(ltIdleAnim);
        }
        CancelInvoke("IdleAnim");
        m_Body.transform.localScale = Vector3.one;
    }

    public virtual void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running)
    {
        PlayMovementAnimation(x, y, z, destinationCaseType, running, false);
    }

    /// <summary>
    /// Plays the body animation, sound and water-state change for a step onto destinationCaseType.
    /// It then records that type as currentCaseType, so while the switch runs, currentCaseType
    /// still holds the case being left.
    /// </summary>
    public virtual void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing)
    {
        CancelIdle();

        // A running step leans the body 25 degrees forward, tilts the head back and swings the
        // arms forward. The arm swing starts only if none is being tracked.
        if (running)
        {
            if (ltBodyid != -1)
            {
                LeanTween.cancel(ltBodyid);
            }
            ltBodyid = LeanTween.rotateLocal(m_Body, new Vector3(25f, 0f, 0f), MovementAnimationDuration * MovementMultiplier * 0.4f).id;

            if (m_Costume != null)
            {
                if (m_Costume.m_Head != null)
                {
                    LeanTween.rotateLocal(m_Costume.m_Head, new Vector3(-25f, 0f, 0f), MovementAnimationDuration * MovementMultiplier * 0.4f);
                }

                if (ltArmLid == -1 && m_Costume.m_Arm_L != null)
                {
                    ltArmLid = LeanTween.rotateLocal(m_Costume.m_Arm_L, new Vector3(75f, 0f, 0f), MovementAnimationDuration * MovementMultiplier * 0.4f).id;
                }

                if (ltArmRid == -1 && m_Costume.m_Arm_R != null)
                {
                    ltArmRid = LeanTween.rotateLocal(m_Costume.m_Arm_R, new Vector3(75f, 0f, 0f), MovementAnimationDuration * MovementMultiplier * 0.4f).id;
                }
            }

            // Each running step pushes SettleAnimation back, so the pose settles only about 1.1
            // step durations after the last running step.
            CancelInvoke("SettleAnimation");

            if (running)
            {
                Invoke("SettleAnimation", MovementAnimationDuration * MovementMultiplier * 1.1f);
            }
            else
            {
                Invoke("SettleAnimation", MovementAnimationDuration * MovementMultiplier * 1.0f);
            }
        }
        
        // Stepping again cancels any pending submerge or dive from the previous water step, so
        // leaving water does not pull the body under later.
        CancelInvoke("Dive");
        CancelInvoke("BecomeSubmerged");

        switch (destinationCaseType)
        {
            case CaseType.OBSTACLE:
                /* Do nothing animation handled by invokes in update */
                break;

            case CaseType.LOW_OBSTACLE:
                /* Do nothing animation handled by invokes in update */
                break;

            case CaseType.BREAKABLE:
            case CaseType.FREE:
		
				if (TubaGO != null)
				{
					TubaGO.SetActive(false);
				}

                // Leaving water: a full hop, then ground particles, idle, and a return to NORMAL
                // water state on landing.
                if (currentCaseType == CaseType.WATER || currentCaseType == CaseType.WATER_HIDING_SPOT)
                {
                    if (running)
                    {
						SoundManager.Instance.Play(m_RunMovement);
                    }
                    else
                    {
						SoundManager.Instance.Play(m_StartMovementFromGround);
                    }
                    LeanTween.scaleY(m_Body, 1.05f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
                    LeanTween.moveLocalY(m_Body,  MovementJumpHeight , MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic)
                        .setOnComplete((object part2) =>
                    {
                        LeanTween.scaleY(m_Body, 1f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
                        LeanTween.moveLocalY(m_Body, 0 , MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part3) =>
                        {
                            if(GroundWalkingParticleSystem != null)
                            {
                                GroundWalkingParticleSystem.Play();
                            }

                            StartIdle();
							WaterState = MovableState.NORMAL;
                            SoundManager.Instance.Play(m_EndMovementOnGround);
                        });
                    });
                }
                else
                {
					// From dry ground the water state resets at once.
					WaterState = MovableState.NORMAL;

					//PLAY DASH
                    if (dashing)
                    {
						// Dash look: the body flattens to zero height over 20% of a step, stays
						// flat for 60% and returns over 20%. With a 0.5 s step that is 0.1, 0.3
						// and 0.1 s.
						SoundManager.Instance.Play(m_Dash);
                        LeanTween.scaleY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.2f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(
                            (object part2) =>
                            {
                                LeanTween.scaleY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.6f).setOnComplete(
                                    (object part3) =>
                                    {
                                        LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.2f);
                                        StartIdle();
                                    });
                            }
                            );
                    }
                    else
                    {
                        if (running)
                        {
							SoundManager.Instance.Play(m_RunMovement);
                        }
                        else
                        {
							SoundManager.Instance.Play(m_StartMovementFromGround);
                        }

                        if (running)
                        {
                            // A running step has a low hop, a third of MovementJumpHeight, and no
                            // landing squash.
                            LeanTween.scaleY(m_Body, 1.05f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
                            LeanTween.moveLocalY(m_Body, MovementJumpHeight / 3, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object part1) =>
                            {
                                LeanTween.scaleY(m_Body, 1f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
                                LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part2) =>
                                {
                                    if (GroundWalkingParticleSystem != null)
                                    {
                                        GroundWalkingParticleSystem.Play();
                                    }
                                    StartIdle();
                                    SoundManager.Instance.Play(m_EndMovementOnGround);

                                });
                            });
                        }
                        else
                        {
							if (m_Body != null)
							{
								// A walking step stretches to 1.25 height on a full hop, then
								// squashes to 0.9 on landing and recovers, each in 10% of a step
								// duration.
								LeanTween.scaleY(m_Body, 1.25f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
							}
                            LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object part1) =>
                            {
                                
								LeanTween.scaleY(m_Body, 1f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);

                                SoundManager.Instance.Play(m_EndMovementOnGround);
                                
                                LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part2) =>
                                {
                                    if (GroundWalkingParticleSystem != null)
                                    {
                                        GroundWalkingParticleSystem.Play();
                                    }
                                    StartIdle();
                                    
                                    LeanTween.scaleY(m_Body, 0.9f, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic).setOnComplete((object part3) =>
                                    {
                                        LeanTween.scaleY(m_Body, 1f, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic);
                                    });
                                });
                            });
                        }
                    }
                }
                break;

            case CaseType.HIDING_SPOT:
				// Bushes get only a sound and particles, and the water state is left as it is.
				SoundManager.Instance.Play(m_MovementInBush);
                FXManager.Instance.PlayBushParticles(transform.position);
                break;

            case CaseType.WATER:
            case CaseType.WATER_HIDING_SPOT:
                // Water steps move the object through its water states. NORMAL hops in and
                // submerges 0.1 s after the step, SUBMERGED dives after TimeBeforeDiving, and
                // HIDDEN goes back to SUBMERGED at once and then dives again.
                switch (WaterState)
                {
                    case MovableState.NORMAL:
                        if (m_Body != null)
                        {
                            SoundManager.Instance.Play(m_StartMovementFromWater);
                            if (running)
                            {
                                LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object part2) =>
                                {
                                    LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part3) =>
                                    {
                                        if (WaterWalkingParticleSystem != null)
                                        {
                                            WaterWalkingParticleSystem.Play();
                                        }
                                        SoundManager.Instance.Play(m_EndMovementOnWater);
                                    });
                                });
                            }
                            else
                            {
                                LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeOutCubic).setOnComplete((object part2) =>
                                {
                                    LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete((object part3) =>
                                    {
                                        if (WaterWalkingParticleSystem != null)
                                        {
                                            WaterWalkingParticleSystem.Play();

                                        }
                                        SoundManager.Instance.Play(m_EndMovementOnWater);
                                    });
                                });
                            }
                        }

                        // Submerging waits until the hop has finished.
                        Invoke("BecomeSubmerged", MovementAnimationDuration * MovementMultiplier + 0.1f);
                        break;

                    case MovableState.SUBMERGED:
                        Invoke("Dive", TimeBeforeDiving);

						SoundManager.Instance.Play(m_Swimming);
                        break;

                    case MovableState.HIDDEN:
                        // BecomeSubmerged schedules the next Dive itself, so a hidden swimmer
                        // rises briefly on each step and goes back under.
                        BecomeSubmerged();
						SoundManager.Instance.Play(m_Swimming);
                        break;

                    default: break;
                }
                break;

            default: break;
        }

        // Recorded last, so the next step's animation can tell which case type it leaves.
        currentCaseType = destinationCaseType;
        UpdateFOV();
    }

	/// <summary>
	/// First stage under water. The body drops to YOffsetWhenSubmerged, idle stops, and Dive
	/// follows after TimeBeforeDiving.
	/// </summary>
	public void BecomeSubmerged()
	{
		// The submerge sound plays only when coming from the surface, not when rising from HIDDEN.
		if (WaterState != MovableState.HIDDEN)
		{
			SoundManager.Instance.Play(m_Submerge);
		}

		WaterState = MovableState.SUBMERGED;
		if (m_Body != null)
		{
			LeanTween.moveLocalY(m_Body, YOffsetWhenSubmerged, 0.1f).setEase(LeanTweenType.easeOutBounce);
		}
		Invoke("Dive", TimeBeforeDiving);

		if (TubaGO != null)
		{
			TubaGO.SetActive(false);
		}
		CancelIdle();
	}

    /// <summary>
    /// Second stage under water: the body drops to YOffsetWhenHidden and the state becomes HIDDEN.
    /// The UNDERWATER event is fired only when this object is a PlayerControl.
    /// </summary>
    public void Dive()
    {
		if (TubaGO != null)
		{
			TubaGO.SetActive(true);
		}

        WaterState = MovableState.HIDDEN;
        if (m_Body != null)
        {
            LeanTween.moveLocalY(m_Body, YOffsetWhenHidden, 0.1f).setEase(LeanTweenType.easeInOutCubic);
        }
		SoundManager.Instance.Play(m_Diving);
        if (this is PlayerControl)
            EventManager.Instance.FireEvent(EventType.UNDERWATER);

        StartIdle();
    }

    #endregion

    /// <summary>
    /// Components are truncated to int before the search.
    /// </summary>
    public List<PathNode> FindPathTo(Vector3 t)
	{
		return FindPathTo((int)t.x, (int)t.y, (int)t.z);
	}

    /// <summary>
    /// Searches a path from the current grid case to (x, y, z) and returns the node list built by
    /// GetFullPathFromNode, or null when no path is found.
    /// </summary>
    public virtual List<PathNode> FindPathTo(int x, int y, int z)
    {
        List<PathNode> open = new List<PathNode>();
        List<PathNode> closed = new List<PathNode>();

        // Only the start node is given the destination. Neighbours copy it from their parent,
        // which is how every node reaches the heuristic.
        PathNode destination = new PathNode(null, x, y, z, null);
        PathNode start = new PathNode(null, (int)CurrentGridCase.x, (int)CurrentGridCase.y, (int)CurrentGridCase.z, destination);

        if (destination == start)
            return null;

        open.Add(start);
        return _findPathTo(open, closed, destination);
    }
	//------------------------------------------------------------------------------
	
	//------------------------------------------------------------------------------
    protected List<PathNode> _findPathTo(List<PathNode> open, List<PathNode> closed, PathNode destination)
    {
        // A* search with one recursive call per expanded node. Each call takes the open node with
        // the lowest CostToReach, taking the first one on ties, moves it to closed, and expands
        // it. An empty open list means the destination cannot be reached.
        if (open.Count == 0)
        {
            Debug.LogError(name + " NO PATH FOUND " );
            return null;
        }

        PathNode currentNode = open[0];
        for (int i = 0; i < open.Count; i++)
        {
            if (open[i].CostToReach < currentNode.CostToReach)
            {
                currentNode = open[i];
            }
        }
        closed.Add(currentNode);
        open.Remove(currentNode);

        // the path is found return it
        if (currentNode.Equals(destination))
        {
            // The destination is matched with Equals, which is also how the open and closed lists
            // are searched.
            return currentNode.GetFullPathFromNode();
        }

        else
        {
            // check all reachable nodes from this position
            // if already in closed list -> continue
            // if cost superior to 300 -> continue ( this is not the best path )
            // if not in open list -> add it to the list
            // if already in open list -> check if the current cost is less than the previous one -> if so change the parent and the cost

            List<PathNode> reachables = GetReachableNodes(currentNode);
            foreach (PathNode n in reachables)
            {
                if (closed.Contains(n))
                {
                    continue;
                }

                if (n.CostToReach > 300)
                {
                    continue;
                }

                if (!open.Contains(n))
                {
                    open.Add(n);
                }
                else
                {
                    PathNode openNode = null;
                    for (int i = 0; i < open.Count; i++)
                    {
                        if (open[i].Equals(n))
                        {
                            openNode = open[i];
                        }
                    }

                    if (openNode == null)
                    {
                        Debug.LogError("Error : couldn't find PathNode in open list");
                    }

                    // When the new route to a node in the open list is cheaper, the node is moved
                    // under the current node, with each step costing 10.
                    if (openNode.G_MovementCost > n.G_MovementCost)
                    {
                        openNode.Parent = currentNode;
                        openNode.G_MovementCost = currentNode.G_MovementCost + 10;
                        openNode.CostToReach = openNode.G_MovementCost + openNode.H_HeuristicCost;
                    }
                }
            }
            // Continues with the updated lists. A search that expands many nodes makes a deep call
            // chain.
            return _findPathTo(open, closed, destination);
        }
    }
    
    /// <summary>
    /// Returns the four neighbours on x and z at the same y that pass IsCaseCompatible and
    /// IsHeightCompatible. Heights are compared with this object's current world y, not the height
    /// of the node being expanded.
    /// </summary>
    protected List<PathNode> GetReachableNodes(PathNode fromThisNode)
    {
        List<PathNode> reachables = new List<PathNode>();

        CaseType destinationCase = MapManager.Instance.GetCaseType(fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z);
        float height = MapManager.Instance.GetCaseHeight(fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z);

        if (IsCaseCompatible(destinationCase) && IsHeightCompatible(height))
        {
            reachables.Add(new PathNode(fromThisNode, fromThisNode.X + 1, fromThisNode.Y, fromThisNode.Z, fromThisNode.Destination));
        }

        destinationCase = MapManager.Instance.GetCaseType(fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z);
        height = MapManager.Instance.GetCaseHeight(fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z);

        if(IsCaseCompatible(destinationCase) && IsHeightCompatible(height))
        {
            reachables.Add(new PathNode(fromThisNode, fromThisNode.X - 1, fromThisNode.Y, fromThisNode.Z, fromThisNode.Destination));
        }

        destinationCase = MapManager.Instance.GetCaseType(fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1);
        height = MapManager.Instance.GetCaseHeight(fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1);

        if (IsCaseCompatible(destinationCase) && IsHeightCompatible(height))
        {
            reachables.Add(new PathNode(fromThisNode, fromThisNode.X, fromThisNode.Y, fromThisNode.Z + 1, fromThisNode.Destination));
        }

        destinationCase = MapManager.Instance.GetCaseType(fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1);
        height = MapManager.Instance.GetCaseHeight(fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1);

        if (IsCaseCompatible(destinationCase) && IsHeightCompatible(height))
        {
            reachables.Add(new PathNode(fromThisNode, fromThisNode.X, fromThisNode.Y, fromThisNode.Z - 1, fromThisNode.Destination));
        }

        return reachables;
    }
       
    //------------------------------------------------------------------------------
    public void MoveAlongPath()
    {
        // Returns at once, through ArrivedAtCurrentDestination, when no path is found, because
        // MoveToNextPathStep treats a null path as finished.
        m_MainPath = FindPathTo(DEBUG_DestinationCase);
        MoveToNextPathStep();
    }

    //------------------------------------------------------------------------------
    public virtual void MoveToNextPathStep()
    {
		// Converts world z to a grid z. An object farther ahead of the player than the
		// depth-of-field window waits a full interval and tries again without using up a node.
		if (transform.position.z * GridElement.CaseScaleInv.z > PlayerControl.CachedGridCase.z + MapManager.MAXIMUM_DEPTH_OF_FIELD_CASES)
		{
			Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
            return;
		}
		
        if (m_MainPath != null && m_MainPath.Count > 0)
        {
            // Each node is turned into a relative step from the current case and consumed, whether
            // or not the step succeeds, and the next call is scheduled one path-step interval
            // later.
            PathNode n = m_MainPath[0];
            Vector3 dir = new Vector3(n.X - CurrentGridCase.x, n.Y - CurrentGridCase.y, n.Z - CurrentGridCase.z);
			
			// If the enemy is on the same case as the path node	
            if ((int)dir.x == 0 && (int)dir.z == 0)
            {	
				// And if the path is longer than 1 node
                if (m_MainPath.Count > 1)
                {
						// Rotate the enemy towards the node after
                    n = m_MainPath[1];
                    dir = new Vector3(n.X - CurrentGridCase.x, n.Y - CurrentGridCase.y, n.Z - CurrentGridCase.z);
                    // A node equal to the current case is only used to face the next node.
                    RotateTowards(dir);
                }
            }
            else
            {
                TryMoveToCaseRelative(dir);
            }

            m_MainPath.RemoveAt(0);
            Invoke("MoveToNextPathStep", TimeBetweenPathSteps * MovementMultiplier);
        }
        else
        {
            // A null or empty path ends the walk.
            ArrivedAtCurrentDestination();
        }
    }

    /// <summary>
    /// Called when the path runs out; the base version only logs.
    /// </summary>
    public virtual void ArrivedAtCurrentDestination()
    {
        Debug.LogWarning("You should override this function.");
    }
    //------------------------------------------------------------------------------

	#region Effects

    public bool IsConfused
    {
        get
        {
            return m_IsConfused;
        }
    }

    /// <summary>
    /// Confusion makes TreatRepeatCommand swap left and right. The effect object is shown and grows
    /// from zero to full size over 0.5 s.
    /// </summary>
    public void StartConfusion()
    {
        m_IsConfused = true;

        // add fx to enemy
        m_ConfusedEffectGO.SetActive(true);
        m_ConfusedEffectGO.transform.localScale = Vector3.zero;
        LeanTween.scale(m_ConfusedEffectGO, Vector3.one, 0.5f);
    }

    /// <summary>
    /// The effect object shrinks to zero over 0.5 s and is deactivated when the shrink ends.
    /// </summary>
    public void StopConfusion()
    {
        m_IsConfused = false;

        // remove fx from enemy
        LeanTween.scale(m_ConfusedEffectGO, Vector3.zero, 0.5f).setOnComplete( (object w) => { m_ConfusedEffectGO.SetActive(false); } );
	}

    public bool IsSlowedDown
    {
        get
        {
            return m_IsSlowedDown;
        }
    }

    public void StartSlowDown()
    {
        m_IsSlowedDown = true;

        // Triples every step, turn and path-step time through MovementMultiplier. Touch dash
        // charging is also blocked while slowed.
        m_MovementMultiplier = 3f;
        // add fx to enemy
        m_SlowedDownEffectGO.SetActive(true);
        m_SlowedDownEffectGO.transform.localScale = Vector3.zero;
        LeanTween.scale(m_SlowedDownEffectGO, Vector3.one, 0.5f);
    }

    public void StopSlowDown()
    {
        m_IsSlowedDown = false;

        // Resets to 1, whatever value was there before the slowdown.
        m_MovementMultiplier = 1f;

        // remove fx from enemy
        LeanTween.scale(m_SlowedDownEffectGO, Vector3.zero, 0.5f).setOnComplete((object w) => { m_SlowedDownEffectGO.SetActive(false); });
    }

    public bool IsBurning
    {
        get
        {
            return m_IsBurning;
        }
    }

    /// <summary>
    /// Only sets the flag and shows the effect object; nothing in this class reads IsBurning.
    /// </summary>
    public void StartBurning()
    {
        m_IsBurning = true;

        // add fx to enemy
        m_BurningEffectGO.SetActive(true);
        m_BurningEffectGO.transform.localScale = Vector3.zero;
        LeanTween.scale(m_BurningEffectGO, Vector3.one, 0.5f);
    }

    public void StopBurning()
    {
        m_IsBurning = false;

        // remove fx from enemy
        LeanTween.scale(m_BurningEffectGO, Vector3.zero, 0.5f).setOnComplete((object w) => { m_BurningEffectGO.SetActive(false); });
    }

	#endregion

    #region Private and Misc attributes

    private bool swipedThisFrame = false;
    #endregion

    #region Legacy or unused things ( FOR NOW )

    /// <summary>
    /// Shown at Awake and on Dive, hidden on BecomeSubmerged and on steps onto free or breakable
    /// cases.
    /// </summary>
    public GameObject TubaGO;

	// Confusion effects
	public GameObject m_ConfusedEffectGO;
    public GameObject m_SlowedDownEffectGO;
    public GameObject m_BurningEffectGO;

    private Vector2 secondTouchBegin;
    private Vector2 secondMovement;
    
    private float CurrentDeadZone;
    #endregion


    private void UNetVersion()
    {
    }

    /// <summary>
    /// No synchronized fields are written here, so the result is whatever the base class reports.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool wroteSyncVar = false;
        bool result = base.OnSerialize(writer, forceAll);
        return wroteSyncVar || result;
    }

    /// <summary>
    /// Reading is left entirely to the base class, matching OnSerialize, which writes nothing of
    /// its own.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
