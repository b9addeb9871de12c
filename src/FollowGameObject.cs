/*
 * Moves this object after a followed MovableObject, keeping the gap measured when following began.
 * SetTarget runs on each OnMovableAboutToMove event and tweens with LeanTween on the enabled axes
 * only, with x clamped to FollowXBoundaries; PlayerControl.Instance is followed from Start.
 */
using UnityEngine;

public class FollowGameObject : MonoBehaviour {

	public static FollowGameObject Instance;
	
	public float CameraFollowDuration = 0.25f;
	public float CameraFollowFrequency = 0.25f;

	public float FollowDurationMultiplier = 2.0f;
	public float FollowRunningCatchupMultiplier = 1.5f;

	public bool FollowX;
	public bool FollowY;
	public bool FollowZ;

	public Vector2 FollowXBoundaries = Vector2.one;
	public LeanTweenType FollowEase;

	private Vector3 Offset;

	private Transform m_SelfTransform;
	private int selfTweenId = -1;

	private Vector3 newPos;

	public MovableObject CurrentlyFollowedMovable;

	void Awake()
	{
		Instance = this;
		m_SelfTransform = this.transform;
	}

	// Use this for initialization
	void Start () 
	{
		StartFollowingMovable (PlayerControl.Instance);
	}

	public void SetTarget(Vector3 realWorldDestination, float duration)
	{
		newPos = m_SelfTransform.position;

		if (FollowX) {
			// With bounds (0, 90) and Offset.x 30, a destination x of 49 gives 19, and one of 120
			// clamps to 90 and gives 60.
			newPos.x = Mathf.Clamp(realWorldDestination.x, FollowXBoundaries.x, FollowXBoundaries.y)  - Offset.x;
		}
		if (FollowY) {
			newPos.y = realWorldDestination.y - Offset.y;
		}
		if (FollowZ) {
			newPos.z = realWorldDestination.z - Offset.z;
		}

		// Interrupting a running tween restarts from the current position with a longer time: for
		// duration 0.2, 0.4 normally and 0.6 when catching up.
		if (LeanTween.isTweening(selfTweenId))
		{
			LeanTween.cancel(selfTweenId);
			selfTweenId = LeanTween.move(gameObject, newPos, duration * FollowDurationMultiplier * FollowRunningCatchupMultiplier).setEase(FollowEase).id;
		}
		else
		{
			selfTweenId = LeanTween.move(gameObject, newPos, duration * FollowDurationMultiplier).setEase(FollowEase).id;
		}
	}

	public void SetTargetInstantly(Vector3 realWorldDestination)
	{
		newPos = m_SelfTransform.position;

		if (FollowX) {
			newPos.x = Mathf.Clamp(realWorldDestination.x, FollowXBoundaries.x, FollowXBoundaries.y)  - Offset.x;
		}
		if (FollowY) {
			newPos.y = realWorldDestination.y - Offset.y;
		}
		if (FollowZ) {
			newPos.z = realWorldDestination.z - Offset.z;
		}
		transform.position = newPos;
	}

	public void StartFollowingMovable(MovableObject m)
	{
		if (CurrentlyFollowedMovable != null)
			CurrentlyFollowedMovable.OnMovableAboutToMove -= SetTarget;

		Vector3 tmpPos = m.transform.position;
		tmpPos.x = Mathf.Clamp(tmpPos.x, FollowXBoundaries.x, FollowXBoundaries.y);
		// x is clamped before the offset is taken so it matches the clamped destinations SetTarget
		// subtracts it from.
		Offset = tmpPos - transform.position;
		m.OnMovableAboutToMove += SetTarget;
		CurrentlyFollowedMovable = m;
	}
}
