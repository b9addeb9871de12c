/*
 * Drives the parchment reward animation as a scene singleton set in Awake. ShowNewParchment scales
 * it in with a hit count; each TryBreak spends a hit, shaking while hits remain and opening at
 * zero, and the reward goes through PanelLottery when the top roll finishes moving. HideParchment
 * and CloseParchmentInstantly reset every piece to its closed pose without tweens.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParchmentAnimation : MonoBehaviour {
	public static ParchmentAnimation Instance;

	public GameObject TopParchment;
	public GameObject Sheet;
	public GameObject BottomParchment;
	public AudioClip OpenSound;
	public AudioClip RewardSound;
	public AudioClip ShowParchmentSound;

	public ParticleSystem SealExplosion;
	public GameObject SealGO;

	public ParticleSystem PreciousParticles;

	public GameObject TapTuto;

	public GameObject FXGO;

	public List<AudioClip> ShakeSounds = new List<AudioClip>();

	public float AnimationDuration = 1f;
	public int HitsToBreak = 10;
	public float ShakeDuration = 0.05f;
	public float intensity = 10f;
	private Vector3 defaultPos;
	private float defaultIntensity;

	private GameObject m_SelfGameObject;

	void Awake()
	{
		m_SelfGameObject = this.gameObject;
		Instance = this;
		// The Inspector value of intensity is kept so ShowNewParchment can undo the growth from
		// shakes.
		defaultIntensity = intensity;
	}

	void Start()
	{
		defaultPos = gameObject.transform.localPosition;
		CloseParchmentInstantly();
	}

    public void TryBreak()
    {
        HitsToBreak--;

        // Only the exact transition to zero opens; further taps take the count below zero and do
        // nothing, so it opens once per ShowNewParchment. With 10 hits, nine taps shake and the
        // tenth opens.
        if (HitsToBreak == 0)
        {
            OpenParchment();
        }
        else if (HitsToBreak > 0)
        {
            Shake();
        }
    }

    private int tweenshake;
    public void Shake()
    {
		// ShakeSounds must hold at least one clip, since the index is drawn from 0 up to its
		// count.
		SoundManager.Instance.Play(ShakeSounds[Random.Range(0, ShakeSounds.Count)]);
		// X and Y offsets are drawn from -intensity to intensity around defaultPos; after three
		// ping-pong loops a last tween returns it to defaultPos.
		Vector3 randomPos = new Vector3(Random.Range(-intensity, intensity), Random.Range(-intensity, intensity), transform.localPosition.z);
        tweenshake = LeanTween.moveLocal(gameObject, defaultPos + randomPos, ShakeDuration).setLoopPingPong(3).setOnComplete(
            (x) =>
            {
                LeanTween.moveLocal(gameObject, defaultPos, ShakeDuration);
            }).id;
        // Each shake of a parchment grows stronger, so offsets increase by 0.5 per hit.
        intensity += 0.5f;

    }

    public void OpenParchment()
    {
		FXManager.Instance.HeavyScreenShake();

		// The reward is given in this tween's completion, AnimationDuration seconds later, after
		// the open sound and seal burst have already played.
		LeanTween.moveLocalY(TopParchment, 400f, AnimationDuration).setOnComplete((w) =>
                                                                           {
																			   SoundManager.Instance.Play(RewardSound);

																			   PanelLottery.Instance.GetReward();
																			   PanelLottery.Instance.RewardHasBeenGiven();
																		   });
		LeanTween.moveLocalY(BottomParchment, -50f, AnimationDuration);
		LeanTween.moveLocalY(Sheet, 0f, AnimationDuration);
		LeanTween.scaleY(Sheet, 145f, AnimationDuration);

		FXGO.SetActive(true);
		LeanTween.scale(FXGO, Vector3.one, AnimationDuration);

		LeanTween.scale(SealGO, Vector3.zero, 0.1f);
		SealExplosion.Play();

		SoundManager.Instance.Play(OpenSound);

		PreciousParticles.Stop();
		TapTuto.SetActive(false);
    }

    public void CloseParchmentInstantly()
    {
        Vector3 localPosition = TopParchment.transform.localPosition;
        // Closed pose values; OpenParchment moves these same pieces to 400, -50 and 0 and
        // stretches the sheet's Y scale to 145.
        TopParchment.transform.localPosition = new Vector3(localPosition.x, 204f, localPosition.z);

        localPosition = Sheet.transform.localPosition;
        Sheet.transform.localPosition = new Vector3(localPosition.x, 202f, localPosition.z);
        Sheet.transform.localScale = new Vector3(45f, 25f, 2.2f);

        localPosition = BottomParchment.transform.localPosition;
        BottomParchment.transform.localPosition = new Vector3(localPosition.x, 170f, localPosition.z);

		FXGO.transform.localScale = Vector3.zero;
		FXGO.SetActive(false);

		SealGO.transform.localScale = new Vector3(15f, 15f, 15f);

		PreciousParticles.Stop();

		TapTuto.SetActive(false);
	}


    public void HideParchment()
    {
		CloseParchmentInstantly();
		// Zero scale hides the parchment while it stays active; ShowNewParchment scales it back to
		// one.
		m_SelfGameObject.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The hits count given here replaces any count left from an earlier parchment, and the
    /// shakes start again from the first intensity.
    /// </summary>
    public void ShowNewParchment(int hits)
    {
		HitsToBreak = hits;
		intensity = defaultIntensity;
        SoundManager.Instance.Play(ShowParchmentSound);

		LeanTween.scale(m_SelfGameObject, Vector3.one, 0.5f).setOnComplete((w)=>
		{
			LeanTween.scale(m_SelfGameObject, new Vector3(1.2f,1.2f,1.2f), 0.1f).setLoopOnce();
		});

		PreciousParticles.Play();
		TapTuto.SetActive(true);

	}
}
