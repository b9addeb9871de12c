/*
 * Singleton that routes TrackingEvents to listeners registered per EventType. Listen appends an
 * action and Forget only queues its removal; the queue is applied at the start of the next
 * FireEvent that is not nested in another, so a callback can forget listeners without shifting the
 * list being walked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour {

	public static EventManager Instance;

	private Dictionary<EventType, List<EventAction>> eventMapping;

	private List<KeyValuePair<EventType, EventAction>> listenersToRemove;
	private bool shouldFlushList;
	private int firing;

	void Awake () {
		if (Instance != null)
		{
			Instance.eventMapping.Clear();
			Destroy(Instance);
		}
		Instance = this;

		if(eventMapping != null)
		{
			eventMapping.Clear ();
		}
		eventMapping = new Dictionary<EventType, List<EventAction>> ();
		listenersToRemove = new List<KeyValuePair<EventType,EventAction>> ();
		shouldFlushList = true;

		// Static listeners on these classes are cleared so none stay bound to the previous
		// manager, and the previous run's alarm ends with it.
		Bomb.ClearEventListeners ();
		Enemy.ClearEventListeners ();
		Enemy.StopAlert ();
	}

	public void FireEvent(EventType type)
	{
		FireEvent (new TrackingEvent (type));
	}

	public void FireEvent(EventType type, System.Collections.Hashtable payload)
	{
		FireEvent (new TrackingEvent (type, payload));
	}

	public void FireEvent(TrackingEvent evt)
	{
		// Listeners forgotten meanwhile leave once no event is being fired, so none is skipped.
		if (shouldFlushList && firing == 0)
		{
			FlushListenersToRemove ();
		}

		// Counts nested dispatches; the finally keeps the count right if a listener throws,
		// otherwise queued removals would never flush again.
		firing++;
		try {
		if (eventMapping.ContainsKey (evt.type)) 
		{
			List<EventAction> listeners = eventMapping[evt.type];
			// Count is read on every pass, so a listener added for the same type during dispatch
			// is called in that dispatch; delegates with a null Target, as for static methods, are
			// skipped.
			for(var i = 0; i < listeners.Count; i++)
			{
				if(listeners[i]!= null && listeners[i].Target != null)
					listeners[i](evt);
			}
		}
		} finally { firing--; }
	}

	public int Listen(EventType type, EventAction action)
	{
		if (!eventMapping.ContainsKey (type)) 
		{
			eventMapping.Add (type, new List<EventAction>());
		}
		eventMapping [type].Add (action);
		// Index at registration time; later removals shift it. Registering the same action twice
		// calls it twice, and each Forget removes one copy.
		return eventMapping [type].Count - 1;
	}

	public void Forget(EventType type, EventAction action)
	{
		if (!eventMapping.ContainsKey (type))
			return;
		MarkActionToRemove (type, action);
	}

	private void MarkActionToRemove(EventType type, EventAction action)
	{
			listenersToRemove.Add (new KeyValuePair<EventType, EventAction> (type, action));
			shouldFlushList = true;
	}

	private void FlushListenersToRemove()
	{
		foreach (var typeAction in listenersToRemove) 
		{
			RemoveAction(typeAction);
		}
		listenersToRemove.Clear ();
		shouldFlushList = false;
	}

	private void RemoveAction(KeyValuePair<EventType,EventAction> typeAction)
	{
		eventMapping [typeAction.Key].Remove(typeAction.Value);
	}

	public void Ping()
	{
		Debug.Log ("Hello from Event Manager");
	}

}
