/*
 * Tests that local notifications are cleared while the game runs and that one harvest notification
 * is scheduled when the game is paused or quit. The harvest notification is timed to the saved end
 * time of the growing field. Player prepares a fresh server-backed user, writes that end time and
 * the notification setting, and leaves a stale entry in TestClass.Scheduled so that a test can see
 * whether the game removed it. Resuming clears the schedule again.
 */
using System;
using jp.co.sysator.notification;
using UnityEngine;
using Xunit;

public class NotificationTests
{
	/// <summary>
	/// Pre-placed entry: its absence after a scene start or a pause proves the game cancelled what
	/// was already scheduled.
	/// </summary>
	static readonly TestClass.Notification Stale = new TestClass.Notification { key = 1, title = "stale" };

	/// <summary>A logged-in player whose longest-growing field ends at the given time.</summary>
	static void Player(DateTime plantEnd, bool notification = true)
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("ごろう");
		LocalSaveManager.GetData<LocalSaveField>().plantEndTime = plantEnd.ToString();
		LocalSaveManager.GetData<LocalSaveConfig>().notification = notification;
		LocalSaveManager.Save();
		TestClass.Scheduled.Clear();
		TestClass.Scheduled.Add(Stale);
	}

	[Fact]
	public void J8_StartCancelsAndLeavingTheGameSchedulesTheHarvestNotification()
	{
		var end = DateTime.Now.AddHours(2);
		Player(end);
		Harness.Load("OPENING");
		Assert.Empty(TestClass.Scheduled);
		Harness.Load("FARM", 30);

		EngineHost.Pause(true);
		var n = Assert.Single(TestClass.Scheduled);
		// The end is two hours ahead, so the delay is at most 7200 seconds; the ten-second margin
		// absorbs the time spent loading scenes.
		Assert.InRange(n.delaySeconds, 7190, 7200);
		Assert.Equal(("豆が育ちました", "豆が育ちました", "畑の豆が収穫できます。"), (n.ticker, n.title, n.text));
		EngineHost.Pause(false);
		Assert.Empty(TestClass.Scheduled);
		EngineHost.Quit();
		// On quit, the fire time must fall within ten seconds before the saved end.
		Assert.InRange(Assert.Single(TestClass.Scheduled).fireAt, end.AddSeconds(-10), end);
	}

	[Fact]
	public void NotificationsOffOrNothingGrowingScheduleNone()
	{
		Player(DateTime.Now.AddHours(2), notification: false);
		Harness.Load("FARM", 30);
		EngineHost.Pause(true);
		Assert.Empty(TestClass.Scheduled);
		// Put the stale entry back, so that an empty schedule after quitting shows quit also
		// cancels when it has nothing to schedule.
		TestClass.Scheduled.Add(Stale);
		EngineHost.Quit();
		Assert.Empty(TestClass.Scheduled);

		// An end time a minute in the past means nothing is growing, so a pause schedules nothing.
		Player(DateTime.Now.AddMinutes(-1));
		Harness.Load("FARM", 30);
		EngineHost.Pause(true);
		Assert.Empty(TestClass.Scheduled);
	}
}
