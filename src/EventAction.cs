/// <summary>
/// A listener of the EventManager: called with the event fired.
/// </summary>
public delegate void EventAction(TrackingEvent evt);
