/*
 * Base for items collected by touching the player: the pickup plays a sound, rises and pulses,
 * then may add score and money, flies toward the money widget while shrinking, and destroys
 * itself. Subclasses override ApplyPickableEffect.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Pickable : Snappable {

	public int ScoreAddedOnPickup = 100;
	public int MoneyAddedOnPickup = 0;
    public ParticleSystem explosionScore;
    public AudioClip PickUpSound;
    public AudioClip ScoringSound;

	protected BoxCollider coll;

    // Use this for initialization
    void Start ()
	{
        coll = GetComponent<BoxCollider>();
    }


    void OnTriggerEnter(Collider other)
    {
		if (other.CompareTag("Player"))
		{
            // Disabling the collider first keeps a second overlap from running the effect twice.
            coll.enabled = false;
            this.ApplyPickableEffect();
		}
    }

    public virtual void ApplyPickableEffect()
    {
        SoundManager.Instance.Play(PickUpSound);

        // Cancelling first stops any tween already running on this object so the new ones do not
        // fight it.
        LeanTween.cancel(gameObject);
        LeanTween.moveLocalY(gameObject, 15f, 0.2f).setOnComplete(
            (ce) =>
            {
            }
        );
        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.1f).setLoopPingPong(2).setOnComplete(
            (x) =>
            {
                if (MoneyAddedOnPickup > 0)
                {
                    GameManager.Instance.AddScore(ScoreAddedOnPickup);
                    explosionScore.Play();
                    SoundManager.Instance.Play(ScoringSound);
                    FXManager.Instance.HeavyScreenShake();
                }

                if (MoneyAddedOnPickup > 0)
                {
                    GameManager.Instance.AddMoney(MoneyAddedOnPickup,true);
                }

                LeanTween.move(gameObject, MoneyWidget.Instance.WorldPosition, 0.5f);

                LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete(
                    (w) =>
                    {
                        Destroy(this.gameObject);
                    });
            }
        );
        // The PICKUP_ITEM event fires at once, before the tweens and the score and money step
        // finish.
        EventManager.Instance.FireEvent(EventType.PICKUP_ITEM);
    }

    #region UNET

    void UNetVersion()
	{
	}

   
	#endregion
}
