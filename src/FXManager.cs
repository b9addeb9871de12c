/*
 * Plays gameplay visual and sound effects for other scripts through a static Instance. The effects
 * are particle bursts moved to a world position, a cage that drops onto and lifts off the player,
 * camera shake, an alarm overlay, vignette fades, a sliding feedback banner and a counting orb
 * bonus widget. Timed motion uses LeanTween. Effects that can be retriggered keep their tween id,
 * so a new call cancels the old tween before it starts. Delayed hides use Invoke by method name,
 * so those methods must keep their names.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// FXManager: Holds infos about fx tthat you can play from other scripts, like UIGameplay etc. Also has usefull tweens... 
/// </summary>
public class FXManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake to whichever instance wakes last.
	/// </summary>
	public static FXManager Instance;

	public GameObject cage;
	public GameObject cageParticles;
	/// <summary>
	/// MakeCageFall plays indices 0 to 3, so this array needs at least four entries.
	/// </summary>
	public ParticleSystem[] cageSmokeParticles;

	#region Shake
	public Animation heavyScreenshake;
	/// <summary>
	/// Id of the running camera shake tween, or -1 before the first shake.
	/// </summary>
	private int ltshake = -1;
	#endregion

	#region Enemy Death
	public ParticleSystem enemyKillExplosion;
	#endregion

	#region Camo
	public ParticleSystem CamoParticles;
	#endregion

	#region Alarm
	public GameObject alarmPanel;
	public ParticleSystem fallParticle1;
	public ParticleSystem fallParticle2;
	#endregion

	#region Mage
	public ParticleSystem mageImplosionParticles;
	public ParticleSystem mageExplosionParticles;
	public ParticleSystem gasReleaseParticles;
	#endregion

	#region Mage gas
	public GameObject fallParticles;
	#endregion 

	#region White Flash
	public GameObject WhiteFlashGO;
	#endregion

	#region Bush
	public ParticleSystem bushParticles;
	public AudioClip bushMovementSound;
	#endregion


	public ParticleSystem foinParticles;

	/// <summary>
	/// Id of the latest feedback panel slide, or -1 before the first one. Show and hide share it,
	/// so a new slide cancels one that is still moving.
	/// </summary>
	private int ltid = -1;

	#region Information Feedback System
	public Text feedbackText; 
	public GameObject feedbackTextPanel;
	#endregion

	#region Smoke Bombs
	public AudioClip SmokeBombSound;
	#endregion

	#region Alarm Loop
	public AudioSource AlarmLoop;
	#endregion

	#region Orbs
	public GameObject OrbBonusWidget;
	public Text OrbBonusText;
	public ParticleSystem orbBonusParticles;
	/// <summary>
	/// Whole number last shown by UpdateOrbText. It starts at -1 so the first tick always plays a
	/// sound, and it is not reset between bonuses.
	/// </summary>
	private int prevVal = -1;
	int LTorbBonusid;
	#endregion

	#region Vignette
	public Camera 	GameCamera;
	public Image 	VignetteImage;
	/// <summary>
	/// Show and Hide cancel the same id, so whichever of them is called last decides the result.
	/// </summary>
	int LTvignetteid;
	public Image 	VignetteKillImage;
	int LTvignetteKillid;
	#endregion

	#region Singleton
	void Awake()
	{
		Instance = this;

		// Hidden at start; ShowOrbBonus turns it on.
		OrbBonusWidget.SetActive (false);
	}
	#endregion

	#region Vignette
	public void ShowVignette() {
		VignetteImage.gameObject.SetActive (true);
		// Cancelling a running HideVignette also drops its completion callback, which would
		// otherwise turn the image off after it has been shown again.
		LeanTween.cancel (LTvignetteid);
		// Fades from the current colour rather than from clear, so a Show during a Hide reverses
		// from wherever the fade is, up to 75% alpha over 0.5 s.
		LTvignetteid = LeanTween.value (this.gameObject, updateVignetteColor, VignetteImage.color, new Color (1f, 1f, 1f, .75f), 0.5f).id;
	}

	public void updateVignetteColor(Color c) {
		VignetteImage.color = c;
	}

	public void HideVignette() {
		LeanTween.cancel (LTvignetteid);
		LTvignetteid = LeanTween.value (this.gameObject, updateVignetteColor, VignetteImage.color, new Color (1f, 1f, 1f, 0f), 0.5f).setOnComplete (
			(w) => {
				// The image is disabled only once it is fully transparent.
				VignetteImage.gameObject.SetActive(false);
				} ).id;
	}

	public void ShowVignetteKill() {
		VignetteKillImage.gameObject.SetActive (true);
		LeanTween.cancel (LTvignetteKillid);
		// Same pattern as the plain vignette, at half the duration (0.25 s).
		LTvignetteKillid = LeanTween.value (this.gameObject, updateVignetteKillColor, VignetteKillImage.color, new Color (1f, 1f, 1f, .75f), 0.25f).id;
	}

	public void updateVignetteKillColor(Color c) {
		VignetteKillImage.color = c;
	}

	public void HideVignetteKill() {
		LeanTween.cancel (LTvignetteKillid);
		LTvignetteKillid = LeanTween.value (this.gameObject, updateVignetteKillColor, VignetteKillImage.color, new Color (1f, 1f, 1f, 0f), 0.25f).setOnComplete (
			(w) => {
				VignetteKillImage.gameObject.SetActive(false);
			} ).id;
	}
	#endregion

	#region Cage
	public void MakeCageFall() {
		// Does nothing once the game is over.
		if( GameManager.Instance.GameIsOver)
			return;

		cage.SetActive (true);
		// Starts 75 units up, above the player's x and z. The tween then drops its local y to 0 in
		// 0.3 s.
		cage.transform.position = new Vector3 (PlayerControl.Instance.transform.position.x, 75f, PlayerControl.Instance.gameObject.transform.position.z);
		cageParticles.transform.position = PlayerControl.Instance.transform.position;
		LeanTween.moveLocalY (cage, 0f, 0.3f).setOnComplete (
			(part1) => {
				// On landing it plays a squash (y to 0.9, x to 1.1) that goes out and back, starts
				// four smoke bursts and shakes the screen.
				LeanTween.scaleY (cage, 0.9f, 0.2f).setLoopPingPong (1);
				LeanTween.scaleX (cage, 1.1f, 0.2f).setLoopPingPong (1);
				cageSmokeParticles [0].Play ();
				cageSmokeParticles [1].Play ();
				cageSmokeParticles [2].Play ();
				cageSmokeParticles [3].Play ();
				HeavyScreenShake ();
			} );
	}

	public void RemoveCage() {
		if( GameManager.Instance.GameIsOver)
			return;

		cageParticles.transform.position = PlayerControl.Instance.transform.position;

		LeanTween.scaleY (cage, 0.9f, 0.2f).setLoopPingPong (1);
		// The lift to local y 150 waits for the x squash to finish, and the cage is disabled and
		// the screen shaken only after the lift ends.
		LeanTween.scaleX (cage, 1.1f, 0.2f).setLoopPingPong (1).setOnComplete (
			(x) => {
				LeanTween.moveLocalY (cage, 150f, 0.5f).setOnComplete (
					(part1) => {
						cage.SetActive (false);
						HeavyScreenShake ();
					} );
			} );
	}
	#endregion

	#region Screenshake
	/// <summary>
	/// Jolt the screen left and right 
	/// </summary>
	public void HeavyScreenShake() {
		// While a shake is running, further calls are ignored rather than stacked.
		if (!LeanTween.isTweening (ltshake)) {
			// Moves the camera to this object's local x plus 5 in 0.05 s and back, ping-ponging
			// with a count of 2.
			ltshake = LeanTween.moveLocalX (GameCamera.gameObject, transform.localPosition.x + 5f, 0.05f).setLoopPingPong (2).id;
		}
	}
	#endregion



	public void DisplayAlarm() {
		alarmPanel.SetActive (true);
		// Pulses the panel alpha toward 0.45 in 0.5 s steps. StopDisplayAlarm stops it by
		// cancelling every tween on the panel.
		LeanTween.alpha(alarmPanel.GetComponent<RectTransform>(), 0.45f, 0.5f).setLoopPingPong(0);
		// The alarm sound follows the sound effects setting, but the music fades out either way.
		if (UserConfig.SoundFX) {
			AlarmLoop.Play ();
		}
		BackgroundMusicManager.Instance.FadeOutVolume (0.5f);
	}

	public void StopDisplayAlarm() {
		alarmPanel.SetActive (false);
		LeanTween.cancel (alarmPanel);
		LeanTween.alpha (alarmPanel.GetComponent<RectTransform> (), 0.0f, 0.5f);
		if (UserConfig.SoundFX) {
			AlarmLoop.Stop ();
		}
		BackgroundMusicManager.Instance.FadeInVolume (0.5f);
	}


	public void PlayEnemyKillParticles(Vector3 realWorldPosition) {
		enemyKillExplosion.transform.position = realWorldPosition;
		enemyKillExplosion.Play ();
	}

	public void PlayFalParticlesAt(Vector3 realWorldPosition) {
		// Moves the fall particles only when their object is active, and plays each of the two
		// systems only if its own object is active.
		if( fallParticles.activeSelf)
			fallParticles.transform.position = realWorldPosition;

		if (fallParticle1.gameObject.activeSelf)
			fallParticle1.Play ();
		if (fallParticle2.gameObject.activeSelf)
			fallParticle2.Play ();
	}

	public void PlayCamoParticles(Vector3 realWorldPosition) {
		CamoParticles.transform.position = realWorldPosition;
		CamoParticles.Play ();
	}

	public void PlayWhiteFlash() {
		WhiteFlashGO.SetActive (true);
		// Hidden 0.05 s later by name, so the string must match HideWhiteFlash.
		Invoke ("HideWhiteFlash", 0.05f);
	}

	public void HideWhiteFlash() {
		WhiteFlashGO.SetActive (false);
	}

	public void PlayBushParticles(Vector3 realWorldPosition) {
		// With no bush particles assigned, neither the effect nor the sound plays.
		if (bushParticles != null) {
			bushParticles.transform.position = realWorldPosition;
			bushParticles.Play ();
			SoundManager.Instance.Play (bushMovementSound);
		}
	}

	public void PlaySmoleParticles(Vector3 realWorldPosition) {
		// A smoke bomb moves and replays the same emitter that enemy kills use, and adds the smoke
		// bomb sound.
		enemyKillExplosion.transform.position = realWorldPosition;
		enemyKillExplosion.Play ();
		SoundManager.Instance.Play (SmokeBombSound);
	}

	public void PlayTeleportStartParticles(Vector3 realWorldPosition) {
		mageImplosionParticles.transform.position = realWorldPosition;
		mageImplosionParticles.Play ();
	}

	public void PlayTeleportEndParticles(Vector3 realWorldPosition) {
		mageExplosionParticles.transform.position = realWorldPosition;
		mageExplosionParticles.Play ();
	}

	#region Gameplay UI
	public void PlayFeedbackText (string textTodisplay) {
		// The shorter overloads default to no arrival sound and a 2 s stay.
		PlayFeedbackText (textTodisplay, null, 2f);
	}
	public void PlayFeedbackText (string textTodisplay, AudioClip sound) {
		PlayFeedbackText (textTodisplay, sound, 2f);
	}
	public void PlayFeedbackText (string textTodisplay, AudioClip soundOnArrive, float duration) {
		feedbackText.text = textTodisplay;
		// The panel jumps one canvas width left of centre, then slides to 0 in 0.2 s. A random
		// transition sound plays at the start and soundOnArrive plays when it lands.
		feedbackTextPanel.transform.localPosition = new Vector2 (-UIGameplayController.UICanvasWidth, 0f);
		if (ltid != -1)
			LeanTween.cancel (ltid);
		// Random.Range with int bounds excludes Count, so any index it returns is valid when the
		// list is non-empty.
		SoundManager.Instance.Play (UIGameplayController.Instance.TransitionSoundFX [Random.Range (0, UIGameplayController.Instance.TransitionSoundFX.Count)]);
		ltid = LeanTween.moveLocalX (feedbackTextPanel, 0f, 0.2f).setEase (LeanTweenType.easeInOutCirc).setOnComplete (
			(w) => {
				SoundManager.Instance.Play(soundOnArrive);
		}
		).id;
		// Clears a hide scheduled by an earlier call so it cannot cut this text short. A duration
		// of 0 or less keeps the banner up until HideFeedbackText is called.
		CancelInvoke ("HideFeedbackText");
		if( duration > 0f )
			Invoke ("HideFeedbackText", duration);
	}

	public void HideFeedbackText () {
		if (ltid != -1)
			LeanTween.cancel (ltid);
		SoundManager.Instance.Play (UIGameplayController.Instance.TransitionSoundFX [Random.Range (0, UIGameplayController.Instance.TransitionSoundFX.Count)]);
		// Slides out one canvas width to the right and stays there until the next show resets it
		// to the left.
		ltid = LeanTween.moveLocalX (feedbackTextPanel, UIGameplayController.UICanvasWidth, 0.2f).id;
	}
	#endregion


	#region Orb Bonus update
	float orbBonusAmount;
	float lastSoundPlay;
	/// <summary>
	/// LeanTween calls this each frame with the falling value. The sound and text update only when
	/// the whole part changes, so counting 5 down to 0 over 2 s changes it about every 0.4 s.
	/// </summary>
	void UpdateOrbText (float val, float ratio) {
		if (prevVal != (int)val ) {
			prevVal = (int)val;
			SoundManager.Instance.Play (SoundManager.Instance.AddMoneySound);
			lastSoundPlay = Time.realtimeSinceStartup;

			OrbBonusText.text = "+ "+((int)val).ToString();
		}
	}

	public void ShowOrbBonus (int n) {
		ShowOrbBonus (n, 2f);
	}
	/// <summary>
	/// Count duration handed from ShowOrbBonus to StartDecrementOrbBonus, which runs later through
	/// Invoke.
	/// </summary>
	float dur;
	public void ShowOrbBonus (int n, float duration) {
		// Cancels an earlier bonus's pending start, count and hide, and resets the scale that
		// HideOrbBonus shrank to zero.
		CancelInvoke ("HideOrbBonus");
		CancelInvoke ("StartDecrementOrbBonus");
		LeanTween.cancel (LTorbBonusid);
		LeanTween.cancel (OrbBonusWidget);
		OrbBonusWidget.transform.localScale = Vector3.one;
		OrbBonusWidget.SetActive (true);
		orbBonusAmount = (float)n;
		OrbBonusText.text = "+ "+(orbBonusAmount).ToString();
		dur = duration;
		// The amount stays shown, unchanged, for 1 s before the count starts.
		Invoke ("StartDecrementOrbBonus", 1.0f);
	}
	void StartDecrementOrbBonus() {
		// A new bonus cancels this count, so overlapping bonuses never run at the same time.
		LTorbBonusid = LeanTween.value (this.gameObject, UpdateOrbText, orbBonusAmount, 0f, dur)
			.setOnComplete (HideOrbBonus).id;
		orbBonusParticles.Play ();
	}

	public void HideOrbBonus () {
		// Shrinks the widget to zero scale, then disables it and stops its particles; ShowOrbBonus
		// restores the scale.
		LeanTween.scale (OrbBonusWidget, Vector3.zero, 0.25f).setOnComplete (
			(w) => {
				OrbBonusWidget.SetActive(false);
				orbBonusParticles.Stop ();
			}
		);
	}
	#endregion
}
