using UnityEngine;

/// <summary>
/// The money overlay shown over the screens; it shakes when the player cannot pay.
/// </summary>
public class OverlayMoneyWidget : Overlay
{
	public static OverlayMoneyWidget Instance;

	private int ltshake = -1;

	void Awake()
	{
		Instance = this;
	}

	public void ShakeMoneyWidget()
	{
		// A new shake is ignored while one is running, so the offsets do not stack.
		if (!LeanTween.isTweening(ltshake))
		{
			ltshake = LeanTween.moveLocalX(gameObject, transform.localPosition.x + 5f, 0.05f).setLoopPingPong(2).id;
		}
	}
}
