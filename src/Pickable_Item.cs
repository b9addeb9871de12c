using UnityEngine;

/// <summary>
/// A valuable to steal: its pickup is handed to the current session as a stolen item (score and
/// money) and fires STEAL_VALUABLE.
/// </summary>
public class Pickable_Item : Pickable {

	public override void ApplyPickableEffect()
	{
		GameManager.Instance.CurrentSession.OnItemStolen(this);
		EventManager.Instance.FireEvent(EventType.STEAL_VALUABLE);
		base.ApplyPickableEffect();
	}
}
