/*
 * Player controller built on MovableObject. Awake publishes the static Instance, clears the static
 * movement event and caches the grid case. Start snaps the player's height to the map, applies the
 * last costume and sets the move duration from the speed bonus. Update reads swipe input unless an
 * ability is targeting. ApplyInteractionRelative chooses, by the bumped actor's type, whether to
 * move, kill, break or cancel. ApplyMovementRelative fires a TE_PlayerMovesEvent and updates the
 * score before moving. Detected either grants one chance-based smoke-bomb escape or ends the game.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class PlayerControl : MovableObject 
{
	public AudioClip m_KillingEnemySound;

	public delegate void PlayerMovedEvent();
	public static event PlayerControl.PlayerMovedEvent OnPlayerMovement;

	public TE_PlayerMovesEvent playerMovesEvent;

	/// <summary>
	/// Static copy of the grid case, refreshed in Awake and in every SendMovementEvent.
	/// CheckAddScore reads it.
	/// </summary>
	public static Vector3 CachedGridCase;

	public static PlayerControl Instance;

	public SpecialAbility m_SpecialAbility;
	public GameObject m_Detected;
	public GameObject m_EnemyCostumeGO;

	public float switchCameraRotation = 50f;

	// Use this for initialization
	private void Awake () 
	{
		AdjustDeadZones ();
		//Clear events handlers
		PlayerControl.OnPlayerMovement = null;

		CacheCurrentGridCase ();

		// Instance is static and overwritten by the most recent Awake.
		Instance = this;

		m_SelfGameObject = gameObject;

		//SETUP current costume

		m_Body.SetActive(true);

		if (TubaGO != null)
			TubaGO.SetActive(false);
	}

	// Use this for initialization
	private void Start () 
	{
		//Make sure the player starts at the right position
		transform.position = new Vector3(
			transform.position.x,
			MapManager.Instance.GetCaseHeight(CurrentGridCase),
			transform.position.z
		);

		// Must run before any move, because ApplyMovementRelative reuses the event object created
		// here.
		SetupAdvancedEvents();

		//Apply the previous costume
		if(!GameConstants.MULTIPLAYER_DEBUG)
			PanelCharacterSelect.Instance.UseLastCostume ();


		StartIdle ();

		UpdateMovementSpeedFromLongRunBonus();
	}

	public override void OnStartLocalPlayer ()
	{
	}

	public void UpdateMovementSpeedFromLongRunBonus()
	{
		// The bonus is read as a percentage off the duration. A bonus of 0 gives 100 × 0.002 =
		// 0.2; a bonus of 25 gives 75 × 0.002 = 0.15.
		float longRunBonus = LongRunManager.Instance.GetCurrentRewardFromType (LongRunBonusType.SPEED_BOOST);
		float bonusMultiplier = 100 - longRunBonus;
		MovementAnimationDuration = 0.002f * bonusMultiplier;
		Debug.Log("UPDATING MOVEMENT DURATION to :" + MovementAnimationDuration.ToString());
	}

	public void CacheCurrentGridCase()
	{
		//Store the current grid position as a static var
		CachedGridCase = CurrentGridCase;
	}

	protected void SetupAdvancedEvents()
	{
		playerMovesEvent = new TE_PlayerMovesEvent ();
	}

	void Update()
	{
		// In multiplayer debug mode, only the local player reads input.
		if (GameConstants.MULTIPLAYER_DEBUG == true &&
			!isLocalPlayer)
			return;

		// While a target ability aims, taps pick the target instead of moving the player.
		if (m_SpecialAbility != null && m_SpecialAbility.Targeting)
			return;

		//MOBILE CONTROLS : SWIPE
		MobileControls ();
	}

	public override void SendMovementEvent()
	{

		//Update cached grid position
		CacheCurrentGridCase ();

		if (PlayerControl.OnPlayerMovement != null)
		{
			PlayerControl.OnPlayerMovement();
		}
	}

	public void SpoofMovementEvent(Vector3 spoofGridCase)
	{
		// Unlike SendMovementEvent, this leaves CachedGridCase unchanged.
		if (PlayerControl.OnPlayerMovement != null)
		{
			PlayerControl.OnPlayerMovement();
		}
	}

	/// <summary>
	/// Highest z reached so far, starting at 3. Score is added only when a move passes it. From z
	/// 3, a step of +1 gives 4 &gt; 3, so 1 point is added and maxZ becomes 4. Stepping back and
	/// forward to 4 again adds nothing.
	/// </summary>
	int maxZ = 3;
	public void CheckAddScore(int z)
	{
		if((int)CachedGridCase.z + z > maxZ)
		{
			GameManager.Instance.AddScore(z);
			maxZ = (int)CachedGridCase.z + z;
		}
	}

	public override void ApplyMovementRelative (int x, int y, int z, CaseType destinationCaseType)
	{

		// The same event object is re-initialized and fired for each move.
		playerMovesEvent.Init (new Vector3( x, y, z ), destinationCaseType );
		EventManager.Instance.FireEvent (playerMovesEvent);

		// Scoring runs before the base move, so CachedGridCase still holds the case from the last
		// SendMovementEvent.
		CheckAddScore(z);
		base.ApplyMovementRelative(x,y,z, destinationCaseType);
	}

	public override void ApplyInteractionRelative(Interactable interactWith, int x, int y, int z, CaseType destinationCaseType)
	{
		if(interactWith == null)
		{
			// With no interactable, this is a plain move.
			ApplyMovementRelative(x,y,z, destinationCaseType);
			return;
		}

		switch(interactWith.ActorType)
		{
		
		case ActorType.PLAYER:
			Debug.LogError("BUMPING ANOTHER PLAYER TODO");
			break;

		case ActorType.ENEMY:
			Enemy enemy = interactWith.GetComponent<Enemy>();
			bool playerIsBackstabberToEnemy = enemy.TryKill();
			// TryKill decides the outcome: if it succeeds the player moves into the case,
			// otherwise the movement is cancelled.
			if(playerIsBackstabberToEnemy)
			{
				// Captured before moving, so the kill event reports the case type the attack
				// started from.
				CaseType previousCaseType = currentCaseType;

				// Attack
				ApplyMovementRelative(x,y,z, destinationCaseType);

				EventManager.Instance.FireEvent(new TE_EnemyKilledEvent(enemy.m_EnemyType, enemy.currentCaseType, previousCaseType, IsHidden(), dashing));
			}
			else
				CancelMovement(x,y,z);
			break;

		case ActorType.BREAKABLE:
			interactWith.GetComponent<Breakable>().Break();
			ApplyMovementRelative(x,y,z, destinationCaseType);
			FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);

			TimeManager.Instance.StartSlowMoEffect(0.25f,1f);
			break;

		default:
			ApplyMovementRelative(x,y,z, destinationCaseType);
			break;
		}
	}

	/// <summary>
	/// Teleport variant of the interaction handler. An enemy kill here adds screen shake, sound and
	/// particles but fires no TE_EnemyKilledEvent, and unknown actor types do not teleport.
	/// </summary>
	public override void ApplyInteractionTeleportRelative(Interactable interactWith, int x, int y, int z, CaseType destinationCaseType)
	{
		if(interactWith == null)
		{
			ApplyTeleportRelative(x,y,z, destinationCaseType);
			return;
		}

		switch(interactWith.ActorType)
		{
		
		case ActorType.PLAYER:
			Debug.LogError("BUMPING ANOTHER PLAYER TODO");
			break;

		case ActorType.ENEMY:

			bool playerIsBackstabberToEnemy = interactWith.GetComponent<Enemy>().TryKill();
			if(playerIsBackstabberToEnemy)
			{
				ApplyTeleportRelative(x,y,z, destinationCaseType);

				FXManager.Instance.HeavyScreenShake();
                SoundManager.Instance.Play(m_KillingEnemySound);
				FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);

				FXManager.Instance.PlayFalParticlesAt(interactWith.transform.position);

				TimeManager.Instance.StartSlowMoEffect(0.25f,1f);
			}
			else
				CancelMovement(x,y,z);

			break;

		case ActorType.BREAKABLE:
			interactWith.GetComponent<Breakable>().Break();
			ApplyTeleportRelative(x,y,z, destinationCaseType);
			FXManager.Instance.PlayEnemyKillParticles(interactWith.transform.position);

			TimeManager.Instance.StartSlowMoEffect(0.25f,1f);
			break;

		default:
			break;
		}
	}

	#region STEALTH STATE

	public void SetHidingState(bool hidden)
	{
		if(hidden)
		{
			Debug.Log("PLAYER IS HIDDEN");
		}
		else
		{
			Debug.Log("Player is now visible");
		}
	}

	public bool IsHidden()
	{
		// The player counts as hidden if any one of bush, water or camouflage is HIDDEN.
		return (BushState == MovableState.HIDDEN || WaterState == MovableState.HIDDEN || CamouflageState == MovableState.HIDDEN);
	}

    private bool alreadyAvoided = false;
	public virtual void Detected()
	{
		// Detections after game over are ignored.
		if (GameManager.Instance.GameIsOver)
			return; //do nothing

		// Random.Range with int bounds excludes the max, so values run from 1 to 99. A
		// SECOND_CHANCE reward of 20 saves on 1–20, i.e. 20 of 99 values. alreadyAvoided is set in
		// both branches, so only the first detection can ever be escaped.
		int randomValue = UnityEngine.Random.Range(1, 100);
		int treshold =  (int)LongRunManager.Instance.GetCurrentRewardFromType (LongRunBonusType.SECOND_CHANCE);

		Debug.Log ("Smoke screen : " + randomValue + " with treshold " + treshold);
		if (!alreadyAvoided && randomValue <= treshold)
		{
			//SPAWN SMOKE SCREEN

			//Visual effect
			TimeManager.Instance.StartSlowMoEffect(0.25f,1f);

			//Sound
			SoundManager.Instance.Play(SoundManager.Instance.SecondChanceSound);

			//Hide
			GameObject PU_Camo_Go = new GameObject();
			// The escape hides the player through a PU_Camo power-up on a new GameObject, which
			// lasts 5.
			var pu_camo = PU_Camo_Go.AddComponent<PU_Camo>();
			pu_camo.Duration = 5;
			pu_camo.TriggerPowerUp();

			FXManager.Instance.PlayFeedbackText("SMOKE BOMB!");
			FXManager.Instance.PlaySmoleParticles(transform.position);

			//make sure this occur only once
			alreadyAvoided = true;
		}
		else
		{
			// Player is caped!
			m_NextMovement = Vector3.zero;

			// Capture order: the queued move is cleared, the cage falls, the game ends, the move
			// is cancelled and DETECTED is fired.
			FXManager.Instance.MakeCageFall();
			GameManager.Instance.GameOver();
			CancelMovement(0,0,0, true);
			EventManager.Instance.FireEvent(EventType.DETECTED);

			//make sure this occur only once
			alreadyAvoided = true;
		}
	}
	#endregion

	/// <summary>
	/// Obstacles block the player, and any case type not listed logs an error and is treated as
	/// blocked.
	/// </summary>
	public override bool IsCaseCompatible(CaseType _caseType)
	{
		switch(_caseType)
		{
		case CaseType.OBSTACLE: 				return false;
		case CaseType.LOW_OBSTACLE: 			return false;
		case CaseType.FREE: 					return true;
		case CaseType.HIDING_SPOT: 				return true;
		case CaseType.WATER:					return true;
		case CaseType.BREAKABLE:				return true;
		case CaseType.WATER_HIDING_SPOT:		return true;
		}

		Debug.LogError("No casetype recognized");
		return false;

	}

	public void TriggerSpecialAbility()
	{
		m_SpecialAbility.TriggerAbility();
	}

	public void CancelSpecialAbility()
	{
		m_SpecialAbility.CancelAbility();
	}

	public void ShowBody()
	{
		m_Body.SetActive(true);
	}

	public void HideBody()
	{
		m_Body.SetActive(false);
	}

	public void StartEnemyCostume()
	{
		// Setting camouflage to HIDDEN makes IsHidden true. Running and dashing stay blocked until
		// StopEnemyCostume restores them.
		Instance.CamouflageState = MovableState.HIDDEN;
		FXManager.Instance.PlayCamoParticles(transform.position);

		Instance.PreventRunning();
		Instance.PreventDashing();

		m_Costume.gameObject.SetActive(false);
		m_EnemyCostumeGO.SetActive(true);
	}

	public void StopEnemyCostume()
	{
		Instance.CamouflageState = MovableState.NORMAL;
		Instance.AllowRunning();
		Instance.AllowDashing();

		m_Costume.gameObject.SetActive(true);
		m_EnemyCostumeGO.SetActive(false);
	}

	public void SetupAlternativeBody(GameObject altBodyGO)
	{
		//Move this alt body to the normal body GO
		altBodyGO.transform.parent = m_Body.transform;
	}

	public void RemoveAlternativeBody(GameObject altBodyGO, Transform abilityRoot)
	{
		//Move this alt body back to the ability GO
		altBodyGO.transform.parent = abilityRoot;
	}

	public void SetMovementMultiplier(float value)
	{
		m_MovementMultiplier = value;
	}

	private void UNetVersion ()
	{}

	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		// Serialization is left entirely to the base class.
		bool wroteSyncVar = base.OnSerialize (writer, forceAll);

		return wroteSyncVar;
	}

	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{ 
		base.OnDeserialize(reader, initialState);
	}
}
