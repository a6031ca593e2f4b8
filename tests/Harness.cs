// Test helpers: the player's host setup (PlayerHost) on a fresh engine, data folder and server stand-in.
using System;
using System.IO;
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

	/// <summary>Loads a scene as the player does and steps a number of frames.</summary>
	public static void Load(string scene, int frames = 5)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.Step(frames);
	}
}
