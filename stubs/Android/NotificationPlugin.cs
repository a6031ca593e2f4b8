// Stand-in for the notification plugin's Java class TestClass, under the Java name the scripts give (Android, not rebuilt): the local notification plugin; scheduled notifications are kept in Scheduled so that tests can read them back.
using System;
using System.Collections.Generic;

namespace jp.co.sysator.notification
{
	public static class TestClass
	{
		public class Notification
		{
			public int delaySeconds, key;
			public string ticker, title, text;
			public DateTime fireAt;
		}

		public static readonly List<Notification> Scheduled = new List<Notification>();

		// A notification with the key of a scheduled one replaces it, as an alarm with the same request code does.
		public static void SetNotification(int delaySeconds, int key, string ticker, string title, string text)
		{
			Scheduled.RemoveAll(n => n.key == key);
			Scheduled.Add(new Notification { delaySeconds = delaySeconds, key = key, ticker = ticker, title = title, text = text, fireAt = DateTime.Now.AddSeconds(delaySeconds) });
		}

		public static void CancelNotifications() { Scheduled.Clear(); }
	}
}
