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
		if (scene == "FARM")
		{
			// an object at a scene path, placed in the world, with a box collider for taps (size in its local units)
			GameObject At(string path, float x, float y, float w, float h)
			{
				var g = GameObject.Find(path);
				g.transform.position = new Vector3(x, y, 0);
				g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
				return g;
			}
			var cam = Camera.main;
			cam.orthographicSize = 5;
			foreach (var end in new[] { "CameraRightEnd", "CameraLeftEnd" }) new GameObject(end).transform.SetParent(cam.transform, false);
			cam.gameObject.AddComponent<Farm_CameraController>();
			GameObject.Find("CameraSpaceMin").transform.position = new Vector3(-8, 0, 0);
			GameObject.Find("CameraSpaceMax").transform.position = new Vector3(8, 0, 0);
			// the header (made at run time, kept across scenes) shows the beans and koban that farm jobs change
			foreach (var header in new[] { Resources.Load<GameObject>("Common/Prefab/Header"), EngineHost.Find("Header") })
				if (header != null && header.GetComponents<HeaderController>().Length == 0) header.AddComponent<HeaderController>();
			var field = managers.GetComponent<FieldManager>();
			UnityEngine.Object.DestroyImmediate(field.m_wasteLandPrefab);
			field.m_wasteLandPrefab = Resources.Load<GameObject>("Scenes/Farm/Prefabs/WasteLand");
			At("SceneObjects/Hut", 0, 3, 2, 1.5f).AddComponent<Hut>();
			var beansEnd = GameObject.Find("SceneObjects/Hut/EndPosition");
			beansEnd.transform.localPosition = new Vector3(0, -0.3f, 1);
			beansEnd.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			At("SceneObjects/Cat/CatObject", 2.2f, 2.5f, 1, 1).AddComponent<Farm_Cat>();
			At("SceneObjects/Yatai", -2.2f, 2.5f, 1.5f, 1.5f).AddComponent<Farm_Yatai>();
			// the seed popup: bean and strength-seed panels, time buttons; a seed button plants on pointer down (the swipe goes on)
			var seeds = GameObject.Find("Canvas/UIManager/PlantPopup").AddComponent<ControlSeedSelect>();
			Wire("Canvas/UIManager/PlantPopup/BackPanel", seeds.OutsideTapped);
			string pop = "Canvas/UIManager/PlantPopup/SelectPopup/";
			foreach (var (path, kind) in new[] { ("SelectBean/SelectDaizu", Beans_Define.BEAN_KIND.DAIZU), ("SelectBean/SelectAzuki", Beans_Define.BEAN_KIND.AZUKI),
				("SelectBean/SelectCoffee", Beans_Define.BEAN_KIND.COFFEE), ("SelectKyoukaColor/Bronze", Beans_Define.BEAN_KIND.BRONZE),
				("SelectKyoukaColor/Silver", Beans_Define.BEAN_KIND.SILVER), ("SelectKyoukaColor/Gold", Beans_Define.BEAN_KIND.GOLD) })
			{
				var plant = GameObject.Find(pop + path).AddComponent<PlantButton>();
				plant.m_beanKind = kind;
				var trigger = plant.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
				var entry = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown };
				entry.callback.AddListener(plant.TapEvent);
				trigger.triggers.Add(entry);
			}
			GameObject.Find(pop + "SelectBean/SelectKyouka").AddComponent<SelectSeedButton>().selectKyouka = true;
			GameObject.Find(pop + "SelectKyoukaColor/SelectBean").AddComponent<SelectSeedButton>();
			Wire(pop + "SelectBean/TimeChange", GameObject.Find(pop + "SelectBean/TimeChange").AddComponent<TimeChangeButton>().OnClickTimeChangeButton);
			foreach (var (path, time) in new[] { ("Time5", Beans_Define.PLANT_LONG.FIVE_MIN), ("Time30", Beans_Define.PLANT_LONG.THIRTY_MIN), ("Time60", Beans_Define.PLANT_LONG.ONE_HOUR) })
				GameObject.Find(pop + "SelectBean/" + path).AddComponent<SelectPlantLongButton>().plantLong = time;
			var timer = GameObject.Find("Canvas/UIManager/PopupObjects/TimeCounterPopup").AddComponent<TimeCounterPopup>();
			Wire("Canvas/UIManager/PopupObjects/TimeCounterPopup/OutsidePanel", timer.OutsideTapped);
			foreach (var g in new[] { timer.growUpPopUptext, timer.oneBlockItemInfoObject, timer.allBlockItemInfoObject }) g.transform.SetParent(timer.transform.Find("BackPanel"), false);
			timer.timeGaugeImageObject.transform.SetParent(timer.transform.Find("TimeCounter"), false);
		}
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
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
		// farm plots and spirits: colliders for taps (a plot 1.4 x 1 before the farm's scale-down; a spirit and its speech bubble)
		if (path == "Scenes/Farm/Prefabs/FarmButton0_0" || path == "Scenes/Farm/Prefabs/WasteLand")
			prefab.AddComponent<BoxCollider2D>().size = new Vector2(1.4f, 1);
		if (path.StartsWith("Scenes/Farm/Prefabs/Spirit/"))
		{
			prefab.transform.Find("control").gameObject.AddComponent<CircleCollider2D>().radius = 0.4f;
			var bubble = prefab.transform.Find("control/Fukidashi").gameObject;
			bubble.tag = "Fukidashi";
			bubble.transform.localPosition = new Vector3(0, 1, 0);
			bubble.AddComponent<BoxCollider2D>();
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
