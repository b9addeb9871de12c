using UnityEngine;

/// <summary>
/// This class is the UI displayer for challenge on mobile device.
/// It slides the challenge displayer in and out.
/// It used LeanTween for this purpose.
/// 
/// Challenge Displayer is shared for Desktop and Mobile (multi-target Unity), but
/// MobileChallengeDisplayer has additional features (sound, chest management).
/// </summary>
public class MobileChallengeDisplayer : MonoBehaviour {

	public ChallengeDisplayer m_ChallengeDisplayer;

	public AudioClip WidgetSlideInSound;
	public AudioClip WidgetSlideOutSound;

	/// <summary>
	/// LeanTween id handle.
	/// </summary>
	int ltid = -1;

	/// <summary>
	/// Hides the widget instantly (used at init).
	/// </summary>
	public void HideWidgetInstantly() {
		m_ChallengeDisplayer.ChestGO.SetActive(false);
		// The widget is parked one canvas width to the left, off screen, ready to slide in.
		m_ChallengeDisplayer.transform.localPosition = new Vector3(-UIGameplayController.UICanvasWidth, m_ChallengeDisplayer.transform.localPosition.y, m_ChallengeDisplayer.transform.localPosition.z);
	}

	/// <summary>
	/// Displaies the widget.
	/// </summary>
	public void DisplayWidget() {
		m_ChallengeDisplayer.ChestGO.SetActive(true);
		SoundManager.Instance.Play(WidgetSlideInSound);
		m_ChallengeDisplayer.DisplayInformations();
		// Any pending slide is cancelled first so two tweens do not move the widget at the same
		// time. A value of -1 means none has started.
		if (ltid != -1) {
			LeanTween.cancel(ltid);
		}
		// Progression is only shown once the slide-in has finished.
		ltid = LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, 0.0f, 0.5f).setEase(LeanTweenType.easeInOutCirc).setOnComplete((w) => { m_ChallengeDisplayer.DisplayProgression(); }).id;
	}
	
	/// <summary>
	/// Hides the widget.
	/// </summary>
	public void HideWidget() {
		SoundManager.Instance.Play(WidgetSlideOutSound);
		if (ltid != -1) {
			LeanTween.cancel(ltid);
		}
		// The widget slides out to the right, the opposite side from where it was parked.
		ltid = LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, UIGameplayController.UICanvasWidth, 0.25f).id;
	}

	/// <summary>
	/// Tries the open reward.
	/// </summary>
	public void TryOpenReward() {
		PanelGameOver.Instance.AddTimeBeforeNextWidget();
		// This tween is not stored in ltid, so DisplayWidget and HideWidget cannot cancel it.
		LeanTween.moveLocalX(m_ChallengeDisplayer.gameObject, 0.0f, 0.15f).setOnComplete((w) => {
			m_ChallengeDisplayer.TryObtainReward();
			// Invoke looks the method up by name, so renaming HideWidget would break this call.
			Invoke("HideWidget", 2.0f);
		});
	}
}
