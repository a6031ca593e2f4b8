// The host setup of the stand-in player (not Unity): settings, the scene table and the animation-event table.
// The tests use it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

	/// <summary>Objects that the scripts instantiate and rename; no scene holds them.</summary>
	public static readonly string[] RuntimeNames = { "DontDestroyManager", "Header", "Footer", "ChangeCanvas", "SNSConnector", "MessagePopUpView",
		"MessageDetailPopUpView", "FirstLoginTermsPopUpView", "PresentPopUpViewPopUpView", "MessageTermsPopUpView" };

	/// <summary>The serialized data of the scenes that jobs need (scenes are engine assets; this stands in for them).</summary>
	static void SceneData(string scene, GameObject managers)
	{
		if (scene == "TITLE")
		{
			var title = managers.GetComponent<TitleManager>();
			title.m_editNameObject.name = "EditPopup";
			Wire("Canvas/LoginButton", title.OnClickLoginButton);
			Wire("Canvas/MailButton", title.OnClickMailButton);
			Wire("Canvas/ConfigButton", title.OnClickConfigButton);
		}
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
		}
		// the opening and the title show no header or footer
		if (scene == "OPENING" || scene == "TITLE") managers.GetComponent<SceneCommon>().UIHiddenFlag = true;
		if (scene == "SHOP")
		{
			// a shop page holds two shelves; an item shows its name on its button
			var page = managers.GetComponent<ShopManager>().CategoryObjectPrefab.AddComponent<ShopCategoryGroup>();
			page.tanaObjects = new[] { page.transform.Find("Tana0").gameObject, page.transform.Find("Tana1").gameObject };
			var item = page.itemPrefab.AddComponent<ShopItem>();
			item.itemName.transform.SetParent(item.itemButton.transform, false);
		}
	}

	/// <summary>A scene button whose click the scene wires to a handler.</summary>
	static void Wire(string path, UnityEngine.Events.UnityAction handler)
	{
		GameObject.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(handler);
	}

	/// <summary>Presses the object at the path (as GameObject.Find names it) or, failing that, the button whose label
	/// shows that text, as a finger on the phone would. False when nothing there takes the press.</summary>
	public static bool Click(string pathOrLabel)
	{
		var go = EngineHost.Find(pathOrLabel);
		if (go == null)
		{
			foreach (var g in EngineHost.Objects)
			{
				if (!g.activeInHierarchy || g.GetComponents<UnityEngine.UI.Text>().FirstOrDefault()?.text != pathOrLabel) continue;
				for (var t = g.transform; t != null && go == null; t = t.parent)
					if (t.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>().Length > 0) go = t.gameObject;
				if (go != null) break;
			}
		}
		return go != null && EngineHost.Click(go);
	}

	/// <summary>The serialized data of the prefabs that jobs need, where a placeholder's would differ.</summary>
	static void PrefabData(string path, GameObject prefab)
	{
		if (path == "Common/Prefab/DontDestroyManager")
		{
			// the header and footer are made at run time; the prefab holds no reference to them
			var manager = prefab.AddComponent<DontDestroyManager>();
			UnityEngine.Object.DestroyImmediate(manager.HeaderObject);
			UnityEngine.Object.DestroyImmediate(manager.FooterObject);
			manager.HeaderObject = manager.FooterObject = null;
		}
		if (path == "Common/Prefab/Header")
		{
			var header = prefab.AddComponent<HeaderController>();
			prefab.transform.Find("KobanPlusButton").gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(header.OnClickPlusButton);
		}
		if (path == "Scenes/Shop/NewPurchaseShopPopUpView")
		{
			// a row per product of action 12; a row's Button takes taps through its collider, placed at screen pixels
			var popup = prefab.AddComponent<NewPurchaseShopPopUp>();
			popup.buttons = new GameObject[6];
			popup.amountTexts = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				var row = prefab.transform.Find("Product" + i);
				row.localPosition = new Vector3(375, 1000 - 120 * i, 0);
				row.gameObject.AddComponent<PurchaseButton>();
				row.Find("Button").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(500, 100);
				popup.buttons[i] = row.gameObject;
				popup.amountTexts[i] = row.Find("Price").gameObject;
			}
			prefab.transform.Find("BlackBoard").gameObject.SetActive(false);
			prefab.transform.Find("CloseButton").gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(popup.OnClickCloseButton);
		}
	}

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
		EngineHost.RuntimeNames.UnionWith(RuntimeNames);
		EngineHost.SceneBuilt = SceneData;
		EngineHost.PrefabLoaded = PrefabData;
	}
}
