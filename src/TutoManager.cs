/*
 * Drives the tutorial hints: an animated finger that taps or slides, pictograms and a banner, and
 * a feedback text panel that slides in and out. Awake registers the instance and hides its object;
 * DisplayTuto reactivates it, clears running hints through HideTuto and starts one repeating
 * finger animation chosen by number. Each animation is a LeanTween chain rerun by InvokeRepeating,
 * and the two feedback methods share one tween id so a new panel slide cancels the running one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class TutoManager : MonoBehaviour {
	public static TutoManager Instance;

	//	PARTIE TUTO	//
	// Gestion de la main explicative du tuto //
	public float fingerMovementOffset;
	public GameObject fingerSprite; // sprite principal de la main
	public GameObject fingerSplash; // sprite additionnel qui fait une espece de flash miraculeux quand on clique
	public GameObject fingerTrail; // arrow

	public GameObject pictoRun;
	public GameObject pictoDash;
	public GameObject pictoBanner;
	public GameObject pictoBannerSmall;

	GameObject m_SelfGameObject;
	/// <summary>
	/// Local position of the finger captured in Awake; each animation restarts from it.
	/// </summary>
	Vector3 fingerDefaultPos;

	public bool InTutorial = false;

	public Text feedbackText;
	public GameObject feedbackTextPanel;

	void Awake () {
		Instance = this;
		m_SelfGameObject = gameObject;
		m_SelfGameObject.SetActive(false);
		fingerDefaultPos = fingerSprite.transform.localPosition;
	}

	void Start () {
	}
	
	
	/// <summary>
	/// Stops every repeating finger animation and its running tweens and hides the pictos and
	/// finger parts; pictoBannerSmall is left as it is.
	/// </summary>
	public void HideTuto()
	{
		CancelInvoke ("MakeFingerTap");
		CancelInvoke ("MakeFingerSlideUp");
		CancelInvoke ("MakeFingerSlideRight");
		CancelInvoke ("MakeFingerSlideLeft");
		pictoRun.SetActive (false);
		pictoDash.SetActive (false);
		pictoBanner.SetActive (false);
		fingerSprite.SetActive (false);
		fingerSplash.SetActive (false);
		fingerTrail.SetActive (false);
		CancelInvoke ("DashAnimation");
		LeanTween.cancel (fingerSprite.gameObject);
	}

	/// <summary>
	/// Numbers 1, 2, 3 and 5 select a hint; any other number, 4 included, leaves the overlay shown
	/// but empty after HideTuto.
	/// </summary>
	public void DisplayTuto(int n)
	{
        InTutorial = true;
		m_SelfGameObject.SetActive (true);
		HideTuto ();

		switch (n) {
		case 1:
			DisplayTuto1();
			break;
		case 2:
			DisplayTuto2();
			break;
		case 3:
			DisplayTuto3();
			break;
		case  5:
			DisplayTuto5();
			break;
		default:
			break;
		}
	}

	public void DisplayTuto1()
	{
		pictoBanner.SetActive (true);
		// Starts at once and reruns every 0.5 s; the tap chain lasts 0.2 + 0.1 + 0.2 = 0.5 s, so
		// each tap ends as the next begins.
		InvokeRepeating ("MakeFingerTap", 0, 0.5f);
	}
	
	public void DisplayTuto2()
	{
		pictoBanner.SetActive (true);
		// The slide chain takes 0.2 + 0.6 + 0.2 = 1.0 s, leaving a 0.4 s pause before the 1.4 s
		// repeat restarts it from the default position.
		InvokeRepeating ("MakeFingerSlideRight", 0, 1.4f);
	}
	
	public void DisplayTuto3()
	{
		StopSlide ();
	}

	public void DisplayTuto5()
	{
		pictoDash.SetActive (true);
		pictoBanner.SetActive (true);
		// The dash chain takes 0.2 + 1.0 + 0.6 + 0.2 = 2.0 s, so each 3 s cycle ends with a 1 s
		// rest.
		InvokeRepeating ("DashAnimation", 0, 3);
	}
	
	void DisplaySlide()
	{
	}
	
	void MakeFingerTap()
	{	
		fingerSprite.gameObject.SetActive (true);
		fingerSprite.transform.localPosition = fingerDefaultPos;
		LeanTween.scale (fingerSprite.gameObject, new Vector3 (0.75f, 0.75f, 0.75f), 0.2f).setOnComplete ((object w) => {
			fingerSplash.SetActive (true);
			// Scales to the scale it already has, so this 0.1 s tween acts only as a timed hold
			// while the splash shows.
			LeanTween.scale (fingerSprite.gameObject, new Vector3 (0.75f, 0.75f, 0.75f), 0.1f).setOnComplete ((object t) => {
				fingerSplash.SetActive (false);
				LeanTween.scale (fingerSprite.gameObject, Vector3.one, 0.2f);
			});
		});
	}
	
	void MakeFingerSlideUp()
	{
		fingerSprite.gameObject.SetActive (true);
		fingerSprite.transform.localPosition = fingerDefaultPos;
		LeanTween.scale (fingerSprite.gameObject, new Vector3 (0.75f, 0.75f, 0.75f), 0.2f).setOnComplete ((object w) => {
			fingerSplash.SetActive (true);
			LeanTween.moveLocalY (fingerSprite.gameObject, -200.0f, 0.6f).setOnComplete ((object t) => {
				fingerSplash.SetActive (false);
				LeanTween.scale (fingerSprite.gameObject, Vector3.one, 0.2f);
			});
		});
	}
	
	void MakeFingerSlideRight()
	{
		fingerSprite.gameObject.SetActive (true);
		fingerSprite.transform.localPosition = fingerDefaultPos;
		// Cancelling first stops a previous chain whose callbacks could otherwise toggle the
		// splash or rescale the finger mid-slide.
		LeanTween.cancel (fingerSprite.gameObject);
		LeanTween.scale (fingerSprite.gameObject, new Vector3 (0.75f, 0.75f, 0.75f), 0.2f).setOnComplete ((object w) => {
			fingerSplash.SetActive (true);
			LeanTween.moveLocalX (fingerSprite.gameObject, 100.0f, 0.6f).setOnComplete ((object t) => {
				fingerSplash.SetActive (false);
				LeanTween.scale (fingerSprite.gameObject, Vector3.one, 0.2f);
			});
		});
	}
	
	void MakeFingerSlideLeft()
	{
		fingerSprite.gameObject.SetActive (true);
		fingerSprite.transform.localPosition = fingerDefaultPos;
		LeanTween.cancel (fingerSprite.gameObject);
		LeanTween.scale (fingerSprite.gameObject, new Vector3 (0.75f, 0.75f, 0.75f), 0.2f).setOnComplete ((object w) => {
			fingerSplash.SetActive (true);
			LeanTween.moveLocalX (fingerSprite.gameObject, -100.0f, 0.6f).setOnComplete ((object t) => {
				fingerSplash.SetActive (false);
				LeanTween.scale (fingerSprite.gameObject, Vector3.one, 0.2f);
			});
		});
	}
	
	public void DashAnimation()
	{
		fingerSprite.gameObject.SetActive (true);
		fingerSprite.transform.localPosition = fingerDefaultPos;
		LeanTween.scale (fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setOnComplete ((object w) => {
			fingerSplash.SetActive (true);
			LeanTween.scale (fingerSprite.gameObject, new Vector3(0.75f, 0.75f, 0.75f), 1.0f).setOnComplete ((object w2) => {
				// The finger is still at its default y after the reset, so this is another 0.6 s
				// hold before the release.
				LeanTween.moveLocalY (fingerSprite.gameObject, fingerDefaultPos.y, 0.6f).setOnComplete ((object t) => {
					fingerSplash.SetActive (false);
					LeanTween.scale (fingerSprite.gameObject, Vector3.one, 0.2f);
				});

			});
		});
	}

	void StopSlide()
	{
		LeanTween.cancel (fingerSprite.gameObject);
		LeanTween.scale (fingerSprite.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 0.1f);
		fingerTrail.gameObject.SetActive (true);
		fingerSprite.transform.position = new Vector2 (2000, 0);
	}

	public void PlayFeedbackText (string textTodisplay, AudioClip soundOnArrive, float duration, bool smallBanner)
	{
        if (smallBanner)
        {
            pictoBannerSmall.SetActive(true);
            pictoBanner.SetActive(false);
        }
		else
        {
            pictoBannerSmall.SetActive(false);
            pictoBanner.SetActive(true);
        }
			
		feedbackText.text = textTodisplay;
		// Parks the panel one canvas width to the left so the tween below slides it in to x 0.
		feedbackTextPanel.transform.localPosition = new Vector2 (-UIGameplayController.UICanvasWidth, feedbackTextPanel.transform.localPosition.y);

		if (ltid != -1)
		{
			LeanTween.cancel(ltid);
		}
		SoundManager.Instance.Play (UIGameplayController.Instance.TransitionSoundFX[Random.Range(0,UIGameplayController.Instance.TransitionSoundFX.Count)]);
		ltid = LeanTween.moveLocalX (feedbackTextPanel, 0.0f, 0.2f).setEase(LeanTweenType.easeInOutCirc).setOnComplete (
			(object w) => {
			SoundManager.Instance.Play(soundOnArrive);
		}).id;
		// A duration of 0 or less leaves the text shown until HideFeedbackText is called; any
		// earlier timed hide is cancelled first.
		CancelInvoke ("HideFeedbackText");
		if (duration > 0)
		{
			Invoke ("HideFeedbackText", duration);
		}
    }

	int ltid = -1;
	public void HideFeedbackText ()
	{
		CancelInvoke ("HideFeedbackText");
		if (ltid != -1)
		{
			LeanTween.cancel(ltid);
		}
		SoundManager.Instance.Play (UIGameplayController.Instance.TransitionSoundFX[Random.Range(0,UIGameplayController.Instance.TransitionSoundFX.Count)]);
		// Slides the panel off to the right; PlayFeedbackText resets it to the left before the
		// next slide in.
		ltid = LeanTween.moveLocalX (feedbackTextPanel, UIGameplayController.UICanvasWidth, 0.2f).id;
	}
	
}
