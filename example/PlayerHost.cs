// The host setup of the stand-in player (not Unity): settings, the scene table and the animation-event table.
// The tests use it too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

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
		{ "ActionOpening", "EndAnimation" },
		{ "ActionEnding", "EndAnimation" },
		{ "SpiritCall", "EndEffect" },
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
		if (scene == "ACTION_SELECT") ActionSelectData();
		if (scene == "ACTION") ActionData(managers.GetComponent<ActionGameManager>());
		if (scene == "ENDING")
		{
			var ending = managers.GetComponent<EndingManager>();
			Child(ending.EndingCanvas.gameObject, "SkipButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(ending.EndingSkip);
		}
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
		}
	}

	/// <summary>ACTION_SELECT: the card wheel (CardController, SwipeArea with its EventTrigger), difficulty buttons, the map camera
	/// and the party popup (team carousel, bean cost, spirits, start).</summary>
	static void ActionSelectData()
	{
		var party = GameObject.Find("Canvas/PartyPopup");
		var beans = Child(party, "BeanCounter").AddComponent<BeanCounter>();
		Set(beans, "startGuard", Child(party, "Start/Guard"));
		var teams = Child(party, "TeamList");
		teams.AddComponent<RectTransform>().sizeDelta = new Vector2(3000, 400);
		var list = teams.AddComponent<TeamList>();
		list.teamList = Enumerable.Range(1, 5).Select(i =>
		{
			var t = Child(teams, "Team (" + i + ")");
			t.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
			var team = t.AddComponent<Team>();
			Set(team, "images", Enumerable.Range(0, 4).Select(k => { Child(t, "Slot" + k).SetActive(false); return Child(t, "Slot" + k + "/Icon").AddComponent<UnityEngine.UI.Image>(); }).ToArray());
			Set(team, "levels", Enumerable.Range(0, 4).Select(k => Child(t, "Slot" + k + "/Level").AddComponent<UnityEngine.UI.Text>()).ToArray());
			return team;
		}).ToArray();
		Set(list, "padList", Enumerable.Range(0, 5).Select(i => Child(party, "Pads/Pad" + i).AddComponent<UnityEngine.UI.Image>()).ToArray());
		Set(list, "padSprite", Enumerable.Range(0, 6).Select(i => new Sprite { name = "pad" + i }).ToArray());
		Trigger(teams, EventTriggerType.PointerDown, list.Down);
		Trigger(teams, EventTriggerType.Drag, list.Swipe);
		Trigger(teams, EventTriggerType.PointerUp, list.Up);
		party.AddComponent<RecipeSelect>();
		var spirits = Child(party, "Spirit").AddComponent<SpiritList>();
		spirits.serectFlame = new[] { new Sprite { name = "frame" }, new Sprite { name = "frameSelected" } };
		Set(spirits, "spiritList", Enumerable.Range(0, 5).Select(i =>
		{
			var tab = Child(party, "Spirit/Tab" + i).AddComponent<SpiritTab>();
			tab.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(tab.Down);
			return tab;
		}).ToArray());
		var popup = party.AddComponent<PartySelectManager>();
		Child(party, "Start").AddComponent<Event_SceneChange>().m_nextSceneName = Scene_Define.SCENE_NAME.ACTION;
		Trigger(Child(party, "Start"), EventTriggerType.PointerDown, popup.StartDown);
		Wire("Canvas/PartyPopup/Back", popup.ClosePartyPopup);

		var wheel = GameObject.Find("Canvas/Card/Background/CardController");
		wheel.transform.position = new Vector3(375, 667);
		Child(wheel, "Mask").AddComponent<RectTransform>();
		Child(wheel, "SwipeArea/GeneratePos").transform.localPosition = new Vector3(0, 100);
		var cards = wheel.AddComponent<CardController>();
		cards.ReleaseMode = Difficulty.NORMAL;
		Set(cards, "RegionCardPrefab", Resources.Load<GameObject>("Scenes/Action_Select/Prefab/RegionCard"));
		Set(cards, "StageCardPrefab", Resources.Load<GameObject>("Scenes/Action_Select/Prefab/StageCard"));
		Set(cards, "regionAngle", 10f);
		Set(cards, "stageAngle", 8f);
		Set(cards, "stageNo", Enumerable.Range(1, 10).Select(i => new Sprite { name = "stageNo" + i }).ToList());
		foreach (var kind in new[] { "Boss", "Miasma", "Arrow" }) for (int i = 0; i < 10; i++) Child(wheel, "various/" + kind + "/" + kind + i);
		var mode = wheel.GetComponentInChildren<ModeController>();
		mode.ButtonList = new[] { "Easy", "Normal", "Hard" }.Select((n, i) =>
		{
			var image = GameObject.Find("Canvas/Mode/" + n).AddComponent<UnityEngine.UI.Image>();
			Child(image.gameObject, "NotRelease");
			image.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => mode.ChangeMode(i));
			return new ButtonImageItem { image = image, enable = new Sprite { name = n + "On" }, disable = new Sprite { name = n + "Off" } };
		}).ToArray();
		var swipe = Child(wheel, "SwipeArea").AddComponent<SwipeArea>();
		Set(swipe, "tapTimeLimit", 0.5f);
		Trigger(swipe.gameObject, EventTriggerType.PointerEnter, swipe.Enter);
		Trigger(swipe.gameObject, EventTriggerType.PointerExit, swipe.Exist);
		Trigger(swipe.gameObject, EventTriggerType.PointerDown, swipe.Down);
		Trigger(swipe.gameObject, EventTriggerType.PointerUp, swipe.Up);
		party.SetActive(false);

		var cam = GameObject.Find("Main Camera");
		var zoom = cam.AddComponent<CameraManager>();
		Set(zoom, "camera", cam.GetComponent<Camera>());
		Set(zoom, "targetList", Enumerable.Range(0, 10).Select(i => { var r = GameObject.Find("Map/Region" + i); r.AddComponent<SpriteRenderer>().sprite = new Sprite(); return r.transform; }).ToList());
		Set(zoom, "zoomEffect", GameObject.Find("Map/ZoomEffect").AddComponent<ParticleSystem>());
		Set(zoom, "zoomEffect_Black", GameObject.Find("Map/ZoomEffectBlack").AddComponent<ParticleSystem>());
		Set(zoom, "cardController", wheel);
	}

	/// <summary>ACTION: the field and its lane areas, the camera, boss and nests, the ogre prefab, the opening/ending canvases
	/// (Animators whose default state ends with EndAnimation), the spirit call, popups and the battle buttons.</summary>
	static void ActionData(ActionGameManager gm)
	{
		gm.UIHiddenFlag = true;
		GameObject.Find("Header")?.GetComponent<HeaderController>();	// the kept header's coin count, which a continue updates
		gm.stageField.name = "field";
		gm.stageField.fieldBottom = GameObject.Find("FieldBottom");
		gm.stageField.fieldBottom.AddComponent<BoxCollider2D>();
		gm.stageField.fieldTop = GameObject.Find("FieldTop");
		var cam = GameObject.Find("Main Camera");
		cam.AddComponent<Rigidbody2D>();
		var view = cam.AddComponent<ActionCamera>();
		view.map = gm.map;
		view.agf = gm.stageField;
		gm.map.transform.SetParent(gm.transform, false);	// the placeholder camera made the map
		UnityEngine.Object.DestroyImmediate(Get<ActionCamera>(gm, "mainCamera").gameObject);
		Set(gm, "mainCamera", view);
		UnityEngine.Object.DestroyImmediate(gm.bossObject.gameObject);
		gm.bossObject = Goal("Goal/Boss", typeof(ActionCharacterBoss));
		gm.nest1Object = Goal("Goal/Nest1", typeof(ActionCharacterNest));
		gm.nest2Object = Goal("Goal/Nest2", typeof(ActionCharacterNest));
		UnityEngine.Object.DestroyImmediate(gm.enemy);
		gm.enemy = Resources.Load<GameObject>("Scenes/Action/Prefab/Ogre");
		Get<ActionStartArrow>(gm, "arrowView").arrowObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		Set(gm, "endingAnimationCanvas", Child(gm.gameObject, "endingAnimationCanvas").AddComponent<ActionOpeningAnimation>());
		foreach (var (field, state) in new[] { ("openingAnimationCanvas", "ActionOpening"), ("endingAnimationCanvas", "ActionEnding") })
		{
			var canvas = Get<ActionOpeningAnimation>(gm, field).gameObject;
			canvas.SetActive(false);
			canvas.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { name = state };
		}
		var spirit = Get<ActionSpiritCall>(gm, "SpiritView");
		spirit.gameObject.SetActive(false);
		spirit.anime = spirit.gameObject.AddComponent<Animation>();
		spirit.anime.clip = new AnimationClip { name = "SpiritCall" };
		Get<UnityEngine.UI.Image>(gm, "spilitSkillImage").gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.SpiritCall);
		var speed = Get<ActionGameStop>(gm, "ChangeSpeedView");
		speed.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(speed.clickSpeed);
		Wire("Canvas/PauseButton", gm.pause);
		GameObject.Find("FooterMenu").AddComponent<ActionFotter>();
		Child(GameObject.Find("FooterMenu"), "Yatai").AddComponent<ActionYatai>();
		var over = Get<GameObject>(gm, "GameOverView");
		Get<AdRectangle>(gm, "GameOverPopUpAdView").transform.SetParent(over.transform, false);
		over.SetActive(false);
		Child(over, "ContinueButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Continue);
		Child(over, "RetireButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Change);
		var clear = Get<GameObject>(gm, "StageClearView");
		clear.SetActive(false);
		UnityEngine.Object.DestroyImmediate(gm.ClearFarmBackButton);
		gm.ClearFarmBackButton = Child(clear, "FarmBackButton");
		gm.ClearFarmBackButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Change);
	}

	static ActionCharacterBoss Goal(string path, Type type)
	{
		var go = GameObject.Find(path);
		go.tag = "Enemy";
		return (ActionCharacterBoss)go.AddComponent(type);
	}

	/// <summary>The child at the path under a scene object (made as a placeholder when missing).</summary>
	static GameObject Child(GameObject go, string path) => go.transform.Find(path).gameObject;

	static System.Reflection.FieldInfo Field(object o, string name)
	{
		for (var t = o.GetType(); ; t = t.BaseType)
		{
			var f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (f != null) return f;
		}
	}
	/// <summary>A serialized field that the scene sets (private ones included).</summary>
	static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }
	static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

	/// <summary>An EventTrigger entry that the scene wires to a handler.</summary>
	static void Trigger(GameObject go, EventTriggerType type, UnityEngine.Events.UnityAction handler)
	{
		var trigger = go.GetComponent<EventTrigger>();
		var entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(d => handler());
		trigger.triggers.Add(entry);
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

	/// <summary>A finger on the object at the path (or the object itself), from one screen point to another (the same point: a tap):
	/// the touches, and the pointer events the EventSystem sends the object (enter, down, drag per step, up, click, exit).</summary>
	public static bool Press(object pathOrObject, Vector2 from, Vector2 to, int steps = 20)
	{
		var go = pathOrObject as GameObject ?? EngineHost.Find((string)pathOrObject);
		if (go == null) return false;
		var d = new PointerEventData(EventSystem.current) { position = from, pressPosition = from };
		bool any = ExecuteEvents.Execute(go, d, ExecuteEvents.pointerEnterHandler);
		EngineHost.Touch(from.x, from.y, TouchPhase.Began); EngineHost.Step();
		any |= ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler);
		for (int i = 1; from != to && i <= steps; i++)
		{
			d.position = Vector2.Lerp(from, to, i / (float)steps);
			EngineHost.Touch(d.position.x, d.position.y, TouchPhase.Moved); EngineHost.Step();
			ExecuteEvents.Execute(go, d, ExecuteEvents.dragHandler);
		}
		EngineHost.Touch(to.x, to.y, TouchPhase.Ended); EngineHost.Step();
		any |= ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerClickHandler);
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerExitHandler);
		return any;
	}

	/// <summary>The serialized data of the prefabs that jobs need, where a placeholder's would differ.</summary>
	static void PrefabData(string path, GameObject prefab)
	{
		if (path == "Scenes/Action_Select/Prefab/RegionCard" || path == "Scenes/Action_Select/Prefab/StageCard")
		{
			prefab.layer = LayerMask.NameToLayer(path.EndsWith("RegionCard") ? "RegionCard" : "StageCard");
			prefab.AddComponent<BoxCollider2D>().size = new Vector2(220, 320);
			prefab.AddComponent<Card>();
		}
		if (path == "Scenes/Action/FoodsButton")
		{
			prefab.AddComponent<UnityEngine.UI.Button>();
			prefab.AddComponent<ActionAttack>().monsterOriginal = Resources.Load<GameObject>("Scenes/Action/Prefab/Food");
		}
		if (path == "Scenes/Action/Prefab/Food" || path == "Scenes/Action/Prefab/Ogre")
		{
			bool food = path.EndsWith("Food");
			prefab.tag = food ? "Food" : "Enemy";
			prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			prefab.GetComponent<BoxCollider2D>().isTrigger = true;
			prefab.AddComponent<Rigidbody2D>();
			var unit = (ActionMoveCharacter)prefab.AddComponent(food ? typeof(ActionCharacterFood) : typeof(ActionCharacterOgre));
			unit.Images = new[] { Child(prefab, "image/Frame0").AddComponent<SpriteRenderer>(), Child(prefab, "image/Frame1").AddComponent<SpriteRenderer>() };
			unit.Image_UP = new[] { new Sprite(), new Sprite() };
			if (food) ((ActionCharacterFood)unit).DamageCanvas.gameObject.SetActive(false);
		}
		if (path == "Common/Prefab/DontDestroyManager")
		{
			// the header and footer are made at run time; the prefab holds no reference to them
			var manager = prefab.AddComponent<DontDestroyManager>();
			UnityEngine.Object.DestroyImmediate(manager.HeaderObject);
			UnityEngine.Object.DestroyImmediate(manager.FooterObject);
			manager.HeaderObject = manager.FooterObject = null;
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
		EngineHost.LayerNames[8] = "RegionCard";
		EngineHost.LayerNames[9] = "StageCard";
		EngineHost.DefaultStates["ActionOpening"] = "ActionOpening";
		EngineHost.DefaultStates["ActionEnding"] = "ActionEnding";
		// the battle's boss and nests are ready before the battle manager builds the field on them
		EngineHost.ExecutionOrder[typeof(ActionCharacterBoss)] = EngineHost.ExecutionOrder[typeof(ActionCharacterNest)] = -1;
		EngineHost.SceneBuilt = SceneData;
		EngineHost.PrefabLoaded = PrefabData;
	}
}
