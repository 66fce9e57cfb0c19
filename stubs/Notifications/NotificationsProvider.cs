// Stand-in for the device's local notifications (the game's NotificationsProvider plugin wrapper):
// it keeps the notifications the game schedules, by id, with the time each is due, in
// notifications.json in the data folder (Application.persistentDataPath) as the device keeps them
// from run to run, and logs every schedule and cancel. It shows nothing; a notification whose time
// has passed is logged as delivered and dropped when the list is next logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class NotificationsProvider
{
	/// <summary>The reminders the game asks for: the end of a lost tournament's cooldown, and a
	/// test reminder.</summary>
	public enum NotificationType
	{
		CooldownFinished,
		Debug
	}

	private class Scheduled
	{
		public int id { get; set; }
		public string title { get; set; }
		public string text { get; set; }
		public DateTime due { get; set; }
	}

	private static NotificationsProvider instance;

	private readonly List<Scheduled> scheduled = new List<Scheduled>();

	static NotificationsProvider()
	{
		PlayerLoop.Cleared += () => instance = null;
	}

	public static NotificationsProvider Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new NotificationsProvider();
				if (File.Exists(StorePath))
				{
					instance.scheduled.AddRange(JsonSerializer.Deserialize<List<Scheduled>>(File.ReadAllText(StorePath)));
				}
			}
			return instance;
		}
	}

	private static string StorePath
	{
		get { return Path.Combine(Application.persistentDataPath, "notifications.json"); }
	}

	/// <summary>Schedules a notification delaySeconds from now; one with the same id is replaced.</summary>
	public void ScheduleLocalNotification(int id, string title, string text, int delaySeconds)
	{
		scheduled.RemoveAll(n => n.id == id);
		Scheduled notification = new Scheduled { id = id, title = title, text = text, due = DateTime.UtcNow.AddSeconds(delaySeconds) };
		scheduled.Add(notification);
		Save();
		Debug.Log("NotificationsProvider: scheduled " + Describe(notification));
	}

	public void CancelLocalNotification(int id)
	{
		int removed = scheduled.RemoveAll(n => n.id == id);
		Save();
		Debug.Log("NotificationsProvider: cancelled " + id + (removed == 0 ? " (none scheduled)" : ""));
	}

	/// <summary>Logs the pending notifications; those past due are logged as delivered and dropped.</summary>
	public void LogLocalNotifications()
	{
		foreach (Scheduled n in scheduled)
		{
			Debug.Log("NotificationsProvider: " + (n.due <= DateTime.UtcNow ? "delivered " : "pending ") + Describe(n));
		}
		if (scheduled.RemoveAll(n => n.due <= DateTime.UtcNow) > 0)
		{
			Save();
		}
	}

	private static string Describe(Scheduled n)
	{
		return n.id + " \"" + n.title + "\": \"" + n.text + "\" at " + n.due.ToString("u");
	}

	private void Save()
	{
		File.WriteAllText(StorePath, JsonSerializer.Serialize(scheduled));
	}
}
