// Stand-in for the GoogleAnalyticsV3 plug-in: a component whose static instance is set while it lives
// in the scene; each event and screen is printed to standard output, one line each.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance;

	void Awake() { instance = this; }

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("[GoogleAnalytics] Event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);
	}

	public void LogScreen(string title) { Console.WriteLine("[GoogleAnalytics] Screen " + title); }
}
