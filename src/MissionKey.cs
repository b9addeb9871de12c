/*
 * Mission-ending pickup: touching the player reports mission success, then plays the same rise and
 * pulse as Pickable and shrinks to zero scale without being destroyed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MissionKey : Pickable {

    // Use this for initialization
	void Start ()
	{
        coll = GetComponent<BoxCollider>();
    }


    void OnTriggerEnter(Collider other)
    {
		if (other.CompareTag("Player"))
		{
            // Disabling the collider first keeps a second trigger from running the effect again.
            coll.enabled = false;
            this.ApplyPickableEffect();
		}
    }

    public override void ApplyPickableEffect()
    {
        // MissionSuccess and the MISSION_SUCESS event both run at once, before any tween finishes;
        // the score and money step waits for the pulse to end.
        GameManager.Instance.MissionSuccess();

        SoundManager.Instance.Play(PickUpSound);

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
                    GameManager.Instance.AddMoney(MoneyAddedOnPickup, true);
                }

                LeanTween.scale(gameObject, Vector3.zero, 0.5f).setOnComplete(
                    (w) =>
                    {
                    });
            }
        );
        EventManager.Instance.FireEvent(EventType.MISSION_SUCESS);
    }

    #region UNET

    void UNetVersion()
    {
    }

   
    #endregion
}
