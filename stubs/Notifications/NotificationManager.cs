// Stand-in for the device's local notifications plug-in: there is no device here, so a scheduled
// notification is printed to standard output, and there is no icon badge to clear.
using System;

public static class NotificationManager
{
	public static void ClearBadge() { }

	public static void ScheduleNotification(string ticker, string text, int delaySeconds)
	{
		Console.WriteLine("[Notification] In " + delaySeconds + " s: " + ticker + " | " + text);
	}
}
