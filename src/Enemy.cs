/*
 * Runs a grid-based guard that walks a list of patrol steps, grows suspicious or alerted when it
 * hears grid sounds, and dies from direct hits or bomb blasts. Start subscribes to player and
 * clone movement, bombs, sounds and pause/resume, then requests a path to the current patrol step.
 * On arrival, ArrivedAtCurrentDestination plays that step's queued facing actions one Invoke at a
 * time, then advances: it drops temporary steps, or wraps to the start and optionally reverses the
 * list. A static alert flag, shared by every enemy, speeds them all up through MovementMultiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;


	public delegate void EnemyKilled(Enemy enemy);

	public class Enemy : MovableObject {
		
		/// <summary>
		/// Static, so it is shared by all enemies. ClearEventListeners drops every subscriber at
		/// once.
		/// </summary>
		public static event EnemyKilled			OnEnemyKilled;	

		public static void ClearEventListeners()
		{	
			OnEnemyKilled = null;
		}
		


		#region Enemy Attributes

		public EnemyType m_EnemyType;

		public AudioClip 		 m_BecomeSuspicious;
		public AudioClip 		 m_BecomeAlerted;
		public GameObject        m_SuspiciousGO;
		public GameObject        m_AlertedGO;

		#endregion

		protected AudioSource    m_AudioSource;

		#region Patrol

		public bool ReversePathOnEnd=true;
		public List<MovablePathStep> PatrolSteps = new List<MovablePathStep>();

		#endregion
		
		#region State machine
		
		public EnemyState CurrentState = EnemyState.NORMAL;
		
		#endregion
		
		protected int CurrentStep = -1;
		protected int nextPathIndex = 1;
		
		/// <summary>
		/// currentPathStepIndex picks the PatrolSteps entry being walked to.
		/// currentPathStepActionIndex counts how many of that step's m_ActionsOnStepReached have
		/// been applied so far.
		/// </summary>
		protected int currentPathStepIndex = 0;
		protected int currentPathStepActionIndex = 0;	
		
		#region On Alert attributes

		/// <summary>
		/// Static and shared: one TriggerAlert call changes the timing of every enemy at once.
		/// </summary>
		public static bool OnAlert = false;
		public static float OnAlertSpeedMultiplier = 0.7f;
		
		#endregion
			
		/// <summary>
		/// Under alert the multiplier is scaled by 0.7; for example, an alerted enemy's 0.5 becomes
		/// 0.35. It multiplies animation and action durations, so a lower value means shorter,
		/// faster moves.
		/// </summary>
		public override float MovementMultiplier 
		{
			get
			{
				if (OnAlert)
				{
					return m_MovementMultiplier * OnAlertSpeedMultiplier;
				}
				return m_MovementMultiplier;
			}
		}

		/// <summary>
		/// Every state except DEAD counts as alive. The guards at the top of the movement and
		/// interaction overrides rely on this.
		/// </summary>
		protected bool IsAlive { get { return CurrentState != EnemyState.DEAD; } }
		/// <summary>
		/// Time of the last critical-hit bomb, shared by all enemies, so at most one fires per
		/// three seconds across them.
		/// </summary>
		private static float lastCritical = -1;

		#region Unity and other Methods

		void Start()
		{

			PlayerClone.OnCloneMovement += UpdateFOV;
			PlayerControl.OnPlayerMovement += UpdateFOV;
			
			// Movement sound plays from an AudioSource added at runtime; spatialBlend 1 makes it
			// fully 3D.
			m_AudioSource = gameObject.AddComponent<AudioSource>();
			m_AudioSource.playOnAwake = false;
			m_AudioSource.clip = SoundManager.Instance.Basic_Move;
			m_AudioSource.spatialBlend = 1;

			if(m_Body == null)
			{
				m_Body = transform.Find("BODY").gameObject;
			}
			
			if(m_FieldOfDetection == null)
			{
				m_FieldOfDetection = GetComponentInChildren<DetectionField>();
			}
			
			if(GroundWalkingParticleSystem == null && transform.Find("BODY/walking ground particles") != null)
			{
				GroundWalkingParticleSystem = transform.Find("BODY/walking ground particles").GetComponent<ParticleSystem>();

			}

			CurrentStep = -1;
			
			// Null patrol entries are removed before any index into PatrolSteps is used.
			CleanDefaultPath();
			
			// Keeps the interval between path steps at least as long as the hop animation.
			if(TimeBetweenPathSteps < MovementAnimationDuration)
			{
				TimeBetweenPathSteps = MovementAnimationDuration;
			}
			
			//on start put it on floor
			transform.position = new Vector3(transform.position.x, MapManager.Instance.GetCaseHeight(CurrentGridCase), transform.position.z);

			Bomb.OnDetonation += OnBombDetonation;
			GridSound.OnSoundPlay += OnSoundPlayed;

			// Starts patrolling at once; does nothing when PatrolSteps is empty.
			TryFindPathToNextPatrolStep();
			UpdateFOV(true);

			// The state icons start at zero scale and are popped to full size by the tweens in
			// BecomeSuspicious and BecomeAlarmed.
			if (m_SuspiciousGO != null)
				m_SuspiciousGO.transform.localScale = Vector3.zero;
			if (m_AlertedGO != null)
				m_AlertedGO.transform.localScale = Vector3.zero;

			StartIdle();

			EventManager.Instance.Listen(EventType.PAUSE_GAME, onPauseGame);
			EventManager.Instance.Listen(EventType.RESUME_GAME, onResumeGame);
		}

		public void onPauseGame (TrackingEvent t)
		{
			PausePath ();
		}

		public void onResumeGame (TrackingEvent t)
		{
			ResumePath ();
		}

		#endregion

		#region State Methods

		/// <summary>
		/// Becomes normal, no longer on alert.
		/// </summary>
		public void BecomeNormal()
		{
			// Only a suspicious enemy calms down; an alerted one stays alerted. Calming restores
			// the normal multiplier of 1.
			if (CurrentState != EnemyState.SUSPICIOUS)
				return;

			CurrentState = EnemyState.NORMAL;
			m_MovementMultiplier = 1;
		}

		public void BecomeSuspicious()
		{
			// A second trigger while already suspicious raises the global alert instead of
			// changing this enemy's state.
			if (CurrentState == EnemyState.SUSPICIOUS)
			{	
				Debug.LogWarning(name + " already Suspicious, Alert everyone!");
				TriggerAlert();
				return;
			}
			if (CurrentState == EnemyState.ALERTED)
			{
				Debug.LogWarning(name + " already Alerted.");
				return;
			}
			Debug.LogError(name + "BECOMING SUSPICIOUS");
			CurrentState = EnemyState.SUSPICIOUS;
			// Suspicious enemies use 0.75 and alerted ones 0.5, giving shorter movement
			// animations.
			m_MovementMultiplier = 0.75f;
			SoundManager.Instance.Play(m_BecomeSuspicious);
			if (m_SuspiciousGO != null)
			{
				LeanTween.scale(m_SuspiciousGO, Vector3.one, 0.5f).setEase (LeanTweenType.easeOutBounce);
			}
		}
		
		public void BecomeAlarmed()
		{
			if (CurrentState == EnemyState.ALERTED)
			{	
				Debug.LogWarning(name + " already Alerted.");
				return;
			}
			// Can be entered straight from NORMAL, skipping SUSPICIOUS.
			CurrentState = EnemyState.ALERTED;
			m_MovementMultiplier = 0.5f;
			SoundManager.Instance.Play(m_BecomeAlerted);

			if (m_AlertedGO != null)
			{
				LeanTween.scale(m_AlertedGO, Vector3.one, 0.5f);
			}
		}

		/// <summary>
		/// Tries to kill the enemy. May not succeed due to some status (i.e Armored Enemy).
		/// </summary>
		public virtual bool TryKill()
		{
			return TryKill(false);
		}

		/// <summary>
		/// Tries to kill the enemy. May not succeed due to some status (i.e Armored Enemy).
		/// forceKill allows bomb to skip enemy armor
		/// </summary>
		public virtual bool TryKill(bool forceKill)
		{
			// A dead enemy returns false, so repeated hits or blasts do not run the death sequence
			// twice.
			if (!IsAlive) 
				return false;
			
			// Armoured enemies and watchtowers yield only to forced kills such as bomb blasts.
			// Crows refuse every kill.
			if (m_EnemyType == EnemyType.ARMORED && !forceKill)
			{	
				SoundManager.Instance.Play(SoundManager.Instance.ArmoredHit);
				return false;
			}

			if (m_EnemyType == EnemyType.CROW)
			{
				Debug.LogError("Crows can't be killed");
				return false;
			}

			if (m_EnemyType == EnemyType.WATCHTOWER && !forceKill)
			{
				Debug.LogError("Watchtower can be killed by bombs only.");
				return false;
			}
			
			// Cancels running tweens on the root and body so pending movement tweens and their
			// completion callbacks stop before the death animation.
			if(m_SelfGameObject != null)
			{
				LeanTween.cancel(m_SelfGameObject);
			}
					
			if(m_Body != null)
			{
				LeanTween.cancel(m_Body);
			}
				
			// Drops every subscription made in Start except the EventManager pause/resume
			// listeners, which only OnDestroy removes. ResumePath therefore checks IsAlive itself.
			GridSound.OnSoundPlay -= OnSoundPlayed;
			Bomb.OnDetonation -= OnBombDetonation;

			PlayerClone.OnCloneMovement -= UpdateFOV;
			PlayerControl.OnPlayerMovement -= UpdateFOV;

			// Stops any movement, field-of-view or arrival callbacks already scheduled with
			// Invoke.
			CancelInvoke("MoveToNextPathStep");
			CancelInvoke("UpdateFOV");
			CancelInvoke("ArrivedAtCurrentDestination");

			m_FieldOfDetection.Disable();

			if (m_SuspiciousGO != null)
				m_SuspiciousGO.SetActive(false);
			if (m_AlertedGO != null)
				m_AlertedGO.SetActive(false);

			// Set before OnEnemyKilled is raised, so listeners already see the enemy as dead.
			CurrentState = EnemyState.DEAD;
			
			if(OnEnemyKilled != null)
			{
				OnEnemyKilled(this);
			}
			
			MapManager.Instance.CurrentActiveMovingObjects.Remove(this);
			
			// Integer Range(0, 100) yields 0–99, so a percentage of 30 passes on 30 of 100 values.
			if (UnityEngine.Random.Range(0, 100) < GameConstants.OrbOnKillPercentage)
			{
				Instantiate(Resources.Load("PICKABLES/Orb Score"), transform.position, Quaternion.identity);
			}
			DeathAnimation();

			//start sequence
			TimeManager.Instance.StartSlowMoEffect(0.25f, 1);

			// kills progress
			int totalKills = PlayerPrefs.GetInt ("TotalGuardKiled", 0);
			// Progress uses the count before this kill is added. For example, 10 stored kills
			// reports 10 / 25 * 100 = 40, and 25 or more clamps to 100.
			float progress = Mathf.Clamp (totalKills / 25f * 100, 0, 100);
			Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER", progress, null);
			PlayerPrefs.SetInt ("TotalGuardKiled", totalKills + 1);

			//critical hit
			var percentCritical = (int)LongRunManager.Instance.GetCurrentRewardFromType(LongRunBonusType.CRITICAL_HIT);
			// Integer Range(1, 100) yields 1–99, so a 50 percent reward passes on 50 of 99 values.
			// The three-second gap applies across all enemies.
			if (UnityEngine.Random.Range (1, 100) <= percentCritical && Time.time > lastCritical + 3){
				lastCritical = Time.time;
				FXManager.Instance.PlayFeedbackText("CRITICAL!");
				var bombGO = (GameObject)Instantiate (Resources.Load ("Bomb"), PlayerControl.Instance.transform.position, Quaternion.identity);
				// The bomb is spawned at the player, grows to 1.25 over 0.25 s, then detonates
				// with a blast radius of 20.
				LeanTween.scale (bombGO, new Vector3 (1.25f, 1.25f, 1.25f), 0.25f).setLoopOnce ().setOnComplete (_ => {
					bombGO.GetComponent<Bomb> ().BlastRadius = 20;
					bombGO.GetComponent<Bomb> ().Detonate ();
				});
			}
			return true;
		}
		
		protected virtual void DeathAnimation()
		{
			// Tips the body 90 degrees about local X while dropping it to local Z 0 with a bounce.
			// StartIdleDeath runs when the drop ends.
			LeanTween.cancel(m_Body);
			LeanTween.rotateAroundLocal(m_Body, new Vector3(1, 0, 0), -90, 0.25f);
			LeanTween.moveLocalZ(m_Body, 0, 0.25f).setEase(LeanTweenType.easeOutBounce)
				.setOnComplete((w) => 
				{	
					StartIdleDeath();
				});
			
			FXManager.Instance.PlayEnemyKillParticles(transform.position);
			FXManager.Instance.HeavyScreenShake();
			SoundManager.Instance.Play(PlayerControl.Instance.m_KillingEnemySound);
			FXManager.Instance.PlayEnemyKillParticles(transform.position);
		}

		#endregion

		#region Events Subscribes

		private void OnSoundPlayed(SoundLoudness loudness, int x, int y, int z)
		{
			// A sound is heard when the grid distance is at most the loudness read as an integer;
			// for example, loudness 3 reaches enemies up to 3 cases away.
			int distance = DistanceFromGridCase(x, y, z);
			
			if (distance <= (int)loudness)
			{
				BecomeSuspicious();
				// The sound's case becomes a temporary patrol step, so the enemy walks there next.
				InsertTemporaryPatrolStep(x, y, z);
			}
		}

		/// <summary>
		/// Removes the same handlers as TryKill plus the EventManager listeners. Removing an
		/// already removed handler from a C# event has no effect.
		/// </summary>
		private void OnDestroy()
		{
			GridSound.OnSoundPlay -= OnSoundPlayed;
			Bomb.OnDetonation -= OnBombDetonation;
			
			PlayerClone.OnCloneMovement -= UpdateFOV;
			PlayerControl.OnPlayerMovement -= UpdateFOV;
			
			CancelInvoke("MoveToNextPathStep");
			CancelInvoke("UpdateFOV");
			CancelInvoke("ArrivedAtCurrentDestination");

			EventManager.Instance.Forget(EventType.PAUSE_GAME, onPauseGame);
			EventManager.Instance.Forget(EventType.RESUME_GAME, onResumeGame);
		}
		

		protected void OnBombDetonation(int x, int y, int z , int blastRadius)
		{
			
			int distance = DistanceFromGridCase(x, y, z);
			// Blasts pass forceKill, so armoured enemies and watchtowers inside the radius die
			// too.
			if (distance <= blastRadius)
			{
				TryKill(true);
			}
		}

		#endregion
		
		#region On Alert Events Methods

		/// <summary>
		/// Affects every enemy through the static flag, which stays set until StopAlert.
		/// </summary>
		public static void TriggerAlert()
		{
			OnAlert = true;
		}

		public static void StopAlert()
		{
			OnAlert = false;
		}
		#endregion
			
		#region Movable object overrride methods

		/// <summary>
		/// Only FREE cases are walkable. Any value not listed logs an error and is treated as
		/// blocked.
		/// </summary>
		public override bool IsCaseCompatible(CaseType _caseType)
		{	
			switch(_caseType)
			{
			case CaseType.OBSTACLE:				return false;
			case CaseType.LOW_OBSTACLE: 		return false;
			case CaseType.FREE: 				return true;
			case CaseType.HIDING_SPOT: 			return false;
			case CaseType.WATER: 				return false;
			case CaseType.BREAKABLE:			return false;
			case CaseType.WATER_HIDING_SPOT: 	return false;
			default: 
				Debug.LogError("No casetype recognized");
				return false;
			}
		}
		
		public override void ApplyInteractionTeleportRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
		{
			if(!IsAlive)
			{	
				return;
			}			
			// Landing on a player-controlled actor counts as detecting the player; other actors
			// are ignored.
			if(interaction.ActorType == ActorType.PLAYER_CONTROL)
			{
				interaction.GetComponent<PlayerControl>().Detected();
			}
		}
		
		public override void ApplyInteractionRelative(Interactable interaction, int x, int y, int z, CaseType _destinationCaseType)
		{		
			if(!IsAlive)
			{	
				return;
			}
			if(interaction.ActorType == ActorType.PLAYER_CONTROL)
			{
				interaction.GetComponent<PlayerControl>().Detected();
			}
		}
		
		public override void TryMoveToCaseRelative(int x, int y, int z)
		{
			if(!IsAlive)
			{
				return;
			}

			// A step is accepted only when the root has no running tween. Otherwise, when
			// differentTouch is set, the step is stored in m_NextMovement.
			if(!LeanTween.isTweening(m_SelfGameObject))
			{
				ResultGridCase = CurrentGridCase + new Vector3(x, y, z);
				CaseType resultCaseType = MapManager.Instance.GetCaseType(ResultGridCase);
				
				if(IsCaseCompatible(resultCaseType))
				{
					float caseHeight = MapManager.Instance.GetCaseHeight(ResultGridCase);
					
					// The destination floor must be less than MaxClimbHeight above the current
					// world Y.
					if(caseHeight - transform.position.y < MaxClimbHeight)
					{

						Interactable interaction = MapManager.Instance.GetMovableOnCase(ResultGridCase, true);
						
						if(interaction != null)
						{
							// The interaction runs first and the move still happens, so entering
							// the player's case both detects them and moves there.
							ApplyInteractionRelative(interaction, x, y, z, resultCaseType);
							ApplyMovementRelative(x, y , z, resultCaseType);
						}
						else
						{
							ApplyMovementRelative(x, y , z, resultCaseType);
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
			else if(differentTouch)
			{
				m_NextMovement = new Vector3( x, y, z); 
			}
			// Cleared on every call, whether or not the move went ahead.
			differentTouch = false;
		}
		
		/// <summary>
		/// Tries to move to case rerelative to the current position by x, y, z cases
		/// </summary>
		public override void TryTeleportToCaseRelative(int x, int y, int z)
		{		
			if(!IsAlive)
			{
				return;
			}

			Vector3 relativeMovement = new Vector3(x, y, z);
			ResultGridCase = CurrentGridCase + relativeMovement;
	
			CaseType destinationCaseType = MapManager.Instance.GetCaseType(ResultGridCase);		
			if(IsCaseCompatible(destinationCaseType))
			{
				// The field of view is hidden and idle cancelled while the body shrinks to zero
				// over half a step interval. The teleport or interaction runs only once that
				// shrink completes.
				HideFOV();

				FXManager.Instance.PlayTeleportStartParticles(transform.position);

				CancelIdle();

				Interactable interactWith = MapManager.Instance.GetMovableOnCase(ResultGridCase, true);
				ltBodyid = LeanTween.scale(m_Body, Vector3.zero, TimeBetweenPathSteps/2).setOnComplete((w) => 
				{
					if(interactWith != null)
					{								
						ApplyInteractionTeleportRelative(interactWith, (int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);					
					}
					else
					{		
						ApplyTeleportRelative((int)relativeMovement.x, (int)relativeMovement.y, (int)relativeMovement.z, destinationCaseType);
					}
				}).id;
			}
			else
			{
				CancelMovement(x, y, z);
			}
			differentTouch = false;
		}
		
		public virtual void TryFindPathToNextPatrolStep()
		{		
			if (!IsAlive)
			{
				return;
			}

			if (PatrolSteps.Count != 0)
			{
				// Paths to the step at currentPathStepIndex. A null or empty path only logs an
				// error and leaves the enemy standing.
				m_MainPath = FindPathTo(PatrolSteps[currentPathStepIndex].CurrentGridCase);
				
				if (m_MainPath != null && m_MainPath.Count > 0)
				{
					MoveToNextPathStep();
				}
				else
				{
					//no path found
					Debug.LogError (name + "No path found to path step index : " + currentPathStepIndex);
				}
			}
		}

		#region Movement Animation


		public override void PlayMovementAnimation(int x, int y, int z, CaseType destinationCaseType, bool running, bool dashing)
		{		

			if(!IsAlive)
			{
				return;
			}
			CancelIdle();

			switch(destinationCaseType)
			{
			case CaseType.FREE:

				if(TubaGO != null)
				{
					TubaGO.SetActive(false);
				}
				
				WaterState = MovableState.NORMAL;
				SoundManager.Instance.Play(m_StartMovementFromGround);

				if(m_Body != null)
				{
					// A ground hop stretches and rises over 40% of the scaled duration, then
					// settles and lands over another 40%, then squashes to 0.9 and back over 10%
					// each. For example, duration 1 with multiplier 0.5 gives 0.2 s per 40% phase
					// and 0.05 s per 10% phase.
					LeanTween.scaleY(m_Body, 1.25f, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);
					
				}	
				else
				{
					Debug.LogError(name + "No Body attached");
				}
				
				LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic)
					.setOnComplete((part1) =>
				{
					LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInOutCubic);

					SoundManager.Instance.Play(m_EndMovementOnGround);
					
					LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic)
						.setOnComplete((part2) => 
					{
						if(GroundWalkingParticleSystem != null)
						{
							GroundWalkingParticleSystem.Play();
						}		
						
						if (UserConfig.SoundFX)
							m_AudioSource.Play ();
						
						// Idle restarts on landing, before the final squash.
						StartIdle();
						
						LeanTween.scaleY(m_Body, 0.9f, MovementAnimationDuration * MovementMultiplier * 0.1f)
							.setEase(LeanTweenType.easeInOutCubic).setOnComplete((part3) =>
						       {
							
							LeanTween.scaleY(m_Body, 1, MovementAnimationDuration * MovementMultiplier * 0.1f).setEase(LeanTweenType.easeInOutCubic);
							
							
						});
					});
				});
				break;
			case CaseType.HIDING_SPOT:
				
				SoundManager.Instance.Play(m_MovementInBush);
				FXManager.Instance.PlayBushParticles(transform.position);
				
				break;
				
			case CaseType.WATER:
			case CaseType.WATER_HIDING_SPOT:
				switch(WaterState)
				{
				case MovableState.NORMAL: 
					
					if(m_Body != null)
					{
						SoundManager.Instance.Play(m_StartMovementFromWater);
						

						// Running hops use 40% phases and walking ones 50%, so a walking hop into
						// water lasts the full scaled duration.
						if(running)
						{
							LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete((part2) =>
								{ 
								LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.4f).setEase(LeanTweenType.easeInCubic).setOnComplete((part3) =>
								{ 
									if(WaterWalkingParticleSystem != null)
									{
										WaterWalkingParticleSystem.Play();
									}
									SoundManager.Instance.Play(m_EndMovementOnWater);
								});
							});
						}
						else
						{
							LeanTween.moveLocalY(m_Body, MovementJumpHeight, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeOutCubic)
								.setOnComplete((part2) => 
							{	
								LeanTween.moveLocalY(m_Body, 0, MovementAnimationDuration * MovementMultiplier * 0.5f).setEase(LeanTweenType.easeInCubic).setOnComplete((part3) =>
								{ 
									if(WaterWalkingParticleSystem != null)
									{
										WaterWalkingParticleSystem.Play();
									}
									SoundManager.Instance.Play(m_EndMovementOnWater);
								});
							});
						}

					}
					
					// Wading in from NORMAL becomes submerged 0.1 s after the scaled hop duration.
					Invoke("BecomeSubmerged", MovementAnimationDuration * MovementMultiplier + 0.1f);
					
					break;
				case MovableState.SUBMERGED:
					
					Invoke("Dive", TimeBeforeDiving);
					SoundManager.Instance.Play(m_Swimming);
					break;
				case MovableState.HIDDEN:
					
					BecomeSubmerged();
					SoundManager.Instance.Play(m_Swimming);
					break;
				}
				break;
			}
			currentCaseType = destinationCaseType;

			UpdateFOV();
		}

		#endregion
		public override void ArrivedAtCurrentDestination()
		{			
			if(!IsAlive)
			{
				return;
			}

			// Each queued direction of the reached step is applied one per call, followed by an
			// Invoke of this method after ActionDuration times the multiplier. When none remain,
			// the enemy moves on.
			if(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached != null && currentPathStepActionIndex < PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached.Count)
			{
				ApplyMovementDirection(PatrolSteps[currentPathStepIndex].m_ActionsOnStepReached[currentPathStepActionIndex]);
				currentPathStepActionIndex ++;
				Invoke("ArrivedAtCurrentDestination", PatrolSteps[currentPathStepIndex].ActionDuration*MovementMultiplier);
			}
			else
			{
				// Removing a temporary step in place leaves the index already pointing at the next
				// step. Permanent steps instead calm the enemy and advance the index.
				if(PatrolSteps[currentPathStepIndex].RemoveStepOnArrivel)
				{
					PatrolSteps.RemoveAt(currentPathStepIndex);
				}
				else
				{
					BecomeNormal();
					currentPathStepIndex++;
				}
				currentPathStepActionIndex = 0;
				
				// Past the end, the index wraps to 0 and, with ReversePathOnEnd, the list is
				// flipped. For example, after A, B, C the list becomes C, B, A and index 0 targets
				// C again.
				if(currentPathStepIndex >= PatrolSteps.Count)
				{
					currentPathStepIndex = 0;
					if(ReversePathOnEnd)
					{
						ReversePath();
					}
				}
				
				TryFindPathToNextPatrolStep();	
			}
		}

		public void PausePath ()
		{
			// Only stops pending MoveToNextPathStep calls; tweens already in progress are not
			// cancelled.
			CancelInvoke ("MoveToNextPathStep");
		}

		public void ResumePath ()
		{
			// Builds a fresh path to the current step rather than resuming the old one.
			if (IsAlive)
				TryFindPathToNextPatrolStep ();
		}


		public void ReversePath()
		{
			// Builds a new list instead of reversing in place, so PatrolSteps refers to a
			// different list afterwards.
			List<MovablePathStep> reversedPath = new List<MovablePathStep>();
			
			for(int i = PatrolSteps.Count - 1 ; i >= 0 ; -- i)
			{
				reversedPath.Add(PatrolSteps[i]);
			}
			
			PatrolSteps = reversedPath;
		}

		public void InsertTemporaryPatrolStep(Vector3 pos)
		{		
			InsertTemporaryPatrolStep((int)pos.x, (int)pos.y, (int)pos.z);
		}

		public virtual void InsertTemporaryPatrolStep(int x, int y, int z)
		{
			//insert the current orientation Path step
			if (PatrolSteps.Count == 0)
			{
				var go = (GameObject)Instantiate(Resources.Load("Patrol Step"), transform.position, Quaternion.identity);
				var ps = go.GetComponent<MovablePathStep>();
				if (ps != null)
				{
					ps.m_ActionsOnStepReached[0] = GetCurrentOrientation();
					CancelInvoke("MoveToNextPathStep");
					PatrolSteps.Insert(currentPathStepIndex, ps);
				}
			}

			var _go = (GameObject)Instantiate(Resources.Load("Temporary Patrol Step"), 
			                                  GridElement.GetRealWorldPositionFromGridCase(x, y, z), Quaternion.identity);
			var _ps = _go.GetComponent<MovablePathStep>();
			if (_ps != null)
			{
				CancelInvoke("MoveToNextPathStep");
				CancelInvoke("ArrivedAtCurrentDestination");
				// Inserted at the current index, so it becomes the immediate target and the
				// previous target moves one place later.
				PatrolSteps.Insert(currentPathStepIndex, _ps);
				TryFindPathToNextPatrolStep();
			}
		}


		/// <summary>
		/// Removing an entry shifts later ones down, so after each removal the method calls itself
		/// to scan the shortened list again.
		/// </summary>
		protected void CleanDefaultPath()
		{
			if (PatrolSteps == null || PatrolSteps.Count == 0)
				return;
			
			for(int i = 0 ; i < PatrolSteps.Count ; ++ i)
			{	
				if(PatrolSteps[i] == null)
				{	
					PatrolSteps.RemoveAt(i);
					Debug.LogError(name + " : Found null path step on this enemy.");
					CleanDefaultPath();
				}
			}
		}
		#endregion

		#region UNet Content
		
		void UNetVersion ()
		{

		}
		
		public override bool OnSerialize(NetworkWriter writer, bool forceAll)
		{
			bool wrote = false;
			
			// Writes nothing of its own and reports whatever the base class wrote.
			wrote = base.OnSerialize(writer, forceAll) || wrote;
		
			
			return wrote;
		}
		
		public override void OnDeserialize(NetworkReader reader, bool initialState)
		{
			base.OnDeserialize(reader, initialState);
			
			
			
		}
		#endregion
	}
