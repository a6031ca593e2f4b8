// The host setup of the stand-in player (not Unity): settings, the scene table and the animation-event table.
// The tests use it too.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class PlayerHost
{
	/// <summary>The address the scripts post to (APIData); its requests go to the server stand-in.</summary>
	public const string GameServerAddress = "https://api.example/";

	/// <summary>Scene name -> the components on SceneObjects/Managers/SceneManager, the scene's controller first.</summary>
	public static readonly Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>
	{
		{ "OPENING", new[] { typeof(OpeningManager) } },
		{ "TITLE", new[] { typeof(TitleManager) } },
		{ "FARM", new[] { typeof(FarmManager), typeof(FarmAPIManager), typeof(FieldManager), typeof(FarmCharaManager), typeof(FarmTutorialManager), typeof(LoginBonusManager) } },
		{ "CHARACTERS", new[] { typeof(CharactersManager), typeof(CharacterTutorialManager) } },
		{ "ACTION_SELECT", new[] { typeof(ActionSelectManager) } },
		{ "ACTION", new[] { typeof(ActionGameManager) } },
		{ "SHOP", new[] { typeof(ShopManager) } },
		{ "RECIPE", new[] { typeof(RecipeManager) } },
		{ "TEAMEDIT", new[] { typeof(TeamEditManager) } },
		{ "PROFILE", new[] { typeof(ProfileManager) } },
		{ "ENDING", new[] { typeof(EndingManager) } },
	};

	/// <summary>Animation state -> the message its animation event sends when the state ends.</summary>
	public static readonly Dictionary<string, string> AnimationEvents = new Dictionary<string, string>
	{
		{ "Close", "CloseEndCallback" },
		{ "Open", "OpenEndCallback" },
	};

	/// <summary>Settings: data folders under dataDir, the server stand-in's address (null: none).</summary>
	public static void Setup(string dataDir, string serverUrl)
	{
		EngineHost.PersistentDataPath = Path.Combine(dataDir, "persistent");
		EngineHost.TemporaryCachePath = Path.Combine(dataDir, "cache");
		EngineHost.StreamingAssetsPath = Path.Combine(dataDir, "StreamingAssets");
		Directory.CreateDirectory(EngineHost.StreamingAssetsPath);
		EngineHost.Redirects.Clear();
		if (serverUrl != null) EngineHost.Redirects[GameServerAddress] = serverUrl;
		EngineHost.Scenes.Clear();
		foreach (var s in Scenes) EngineHost.Scenes[s.Key] = s.Value;
		EngineHost.AnimationEvents.Clear();
		foreach (var a in AnimationEvents) EngineHost.AnimationEvents[a.Key] = a.Value;
	}
}
