// Stand-in for the device's local-notification service, which is not rebuilt here: it keeps what is scheduled and
// prints each schedule and cancel.
using System;
using System.Collections.Generic;

public static class Notification
{
	public static Dictionary<int, KeyValuePair<string, DateTime>> scheduled = new Dictionary<int, KeyValuePair<string, DateTime>>();

	public static void ScheduleLocalNotification(int id, int requestCode, string ticker, string title, string message,
		string smallIcon, string largeIcon, DateTime fireDate)
	{
		scheduled[id] = new KeyValuePair<string, DateTime>(message, fireDate);
		Console.WriteLine("Notification " + id + " at " + fireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + message);
	}

	public static void CancelNotification(int id)
	{
		scheduled.Remove(id);
		Console.WriteLine("Notification " + id + " cancelled");
	}

	public static void ClearNotification()
	{
		scheduled.Clear();
		Console.WriteLine("Notifications cancelled");
	}
}
