/*
 * Calls Notification.ClearNotification and then schedules three comeback notifications, using ids
 * 2, 3 and 7, at one, two and seven days from now, with title and text taken from
 * Localization.Get. LoadLanguage runs this on every language load, so the texts follow the
 * language set at that moment.
 */
using System;
using UnityEngine;

public class PushManager {
	public static void CombackNoti() {
		Notification.ClearNotification();
		//	하루,이틀,일주일 지났을때
		Notification.ScheduleLocalNotification(2, 2, Localization.Get("Chlory Title"), Localization.Get("Chlory Title"), Localization.Get("Comeback Noti"), "chloy_system_icon", null, DateTime.Now.AddDays(1));
		Notification.ScheduleLocalNotification(3, 3, Localization.Get("Chlory Title"), Localization.Get("Chlory Title"), Localization.Get("Comeback Noti"), "chloy_system_icon", null, DateTime.Now.AddDays(2));
		Notification.ScheduleLocalNotification(7, 7, Localization.Get("Chlory Title"), Localization.Get("Chlory Title"), Localization.Get("Comeback Noti"), "chloy_system_icon", null, DateTime.Now.AddDays(7));
	}
}
