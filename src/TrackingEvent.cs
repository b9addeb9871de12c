/*
 * An event type plus an optional Hashtable payload that is created on first use; the typed event
 * classes store and read their values through SetData and GetData.
 */
using System.Collections;
using UnityEngine;

public class TrackingEvent : ITrackingEvent
{
	public EventType type;
	public Hashtable payload;

	public TrackingEvent()
	{
		type = EventType.UNDEFINED;
		payload = null;
	}

	public TrackingEvent(EventType type)
	{
		this.type = type;
		this.payload = null;
	}

	public TrackingEvent(EventType type, Hashtable payload)
	{
		this.type = type;
		// Keeps the caller's Hashtable, so later SetData calls write into it.
		this.payload = payload;
	}

	public TrackingEvent SetData(string key, object value)
	{
		CheckPayload ();
		payload [key] = value;
		return this;
	}

	private void CheckPayload()
	{
		if (payload == null)
			payload = new Hashtable ();
	}

	public bool ContainsData(string key)
	{
		CheckPayload ();
		return payload.ContainsKey (key);
	}

	public object GetData(string key)
	{
		if (ContainsData (key)) 
		{
			return payload [key];
		} 
		// Missing keys give null, and GetData<T> then throws for a value type.
		return null;
	}

	public T GetData<T>(string key)
	{
		return (T)GetData(key);
	}
}
