// Test helpers: the player's host setup (PlayerHost) on a fresh engine, data folder and server stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	public static readonly string DataDir = Path.Combine(Path.GetTempPath(), "player-tests-" + Environment.ProcessId);
	static GameServer.Server server;

	/// <summary>A fresh engine, empty save folders and (with a server) a new server stand-in on a free port.</summary>
	public static GameServer.Server Fresh(bool withServer = false)
	{
		EngineHost.LogToConsole = false;
		PlayerHost.Setup(DataDir, null);
		EngineHost.Reset();
		foreach (var d in new[] { EngineHost.PersistentDataPath, EngineHost.TemporaryCachePath })
		{
			if (Directory.Exists(d)) Directory.Delete(d, true);
			Directory.CreateDirectory(d);
		}
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		// a new start of the app: the game's static state begins anew
		SceneCommon.isMaintenance = false;
		NewPurchaseShopPopUp.showMine = false;
		typeof(TutorialManager).GetField("tutorialStep", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, TutorialStep.None);
		server?.Stop();
		server = null;
		if (withServer)
		{
			server = new GameServer.Server();
			server.Start(0);
			EngineHost.Redirects[PlayerHost.GameServerAddress] = server.BaseUrl;
		}
		return server;
	}

	/// <summary>A user registered on the server stand-in (action 1) and a default save logged in as that user.</summary>
	public static Newtonsoft.Json.Linq.JObject NewUser(string name)
	{
		var user = Post(new Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = name });
		DefaulSaveDataGenerator.GenerateSaveData();
		var save = LocalSaveManager.GetData<LocalSaveUser>();
		save.UserName = name;
		save.UserId = (long)user["user_id"];
		save.UserCode = (string)user["user_code"];
		save.AuthCode = (string)user["auth_code"];
		LocalSaveManager.Save();
		return user;
	}

	/// <summary>A form POST to the server stand-in, as another phone would send it.</summary>
	public static Newtonsoft.Json.Linq.JObject Post(Dictionary<string, string> form)
	{
		using var client = new HttpClient();
		var body = client.PostAsync(server.BaseUrl, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		return Newtonsoft.Json.Linq.JObject.Parse(body);
	}

	/// <summary>Steps frames until done (at most maxFrames), letting real time pass for what waits on the real clock.</summary>
	public static bool StepUntil(Func<bool> done, int maxFrames = 300, int sleepMs = 0)
	{
		for (int i = 0; i < maxFrames && !done(); i++) { EngineHost.Step(); if (sleepMs > 0) System.Threading.Thread.Sleep(sleepMs); }
		return done();
	}

	/// <summary>The object at the path is there and shown (a path Find also reaches hidden leaves, as Unity's does).</summary>
	public static bool Shown(string path) => EngineHost.Find(path)?.activeInHierarchy == true;

	/// <summary>Loads a scene as the player does and steps a number of frames.</summary>
	public static void Load(string scene, int frames = 5)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.Step(frames);
	}
}
