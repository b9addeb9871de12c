/// <summary>
/// An event that can be fired through the EventManager.
/// </summary>
public interface ITrackingEvent
{
}
