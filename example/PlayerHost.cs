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

	/// <summary>Objects that no scene holds (the scripts instantiate and rename most of them).</summary>
	public static readonly string[] RuntimeNames = { "DontDestroyManager", "Header", "Footer", "ChangeCanvas", "SNSConnector", "MessagePopUpView",
		"MessageDetailPopUpView", "FirstLoginTermsPopUpView", "PresentPopUpViewPopUpView", "MessageTermsPopUpView", "MenuPopup", "UserInfoBoard" };

	/// <summary>The serialized data of the scenes that jobs need (scenes are engine assets; this stands in for them).</summary>
	static void SceneData(string scene, GameObject managers)
	{
		if (scene == "TITLE")
		{
			var title = managers.GetComponent<TitleManager>();
			title.m_editNameObject.name = "EditPopup";
			title.UIHiddenFlag = true; // the title shows no header or footer
			Wire("Canvas/LoginButton", title.OnClickLoginButton);
			Wire("Canvas/MailButton", title.OnClickMailButton);
			Wire("Canvas/ConfigButton", title.OnClickConfigButton);
			// the debug tools of the title scene
			Wire("Canvas/Debug/NewAccount", title.DebugNewAccount);
			for (int mode = 1; mode <= 5; mode++) { int m = mode; Wire("Canvas/Debug/Release" + m, () => title.DebugAllReleaseAccount(m)); }
			var debug = GameObject.Find("Canvas/Debug");
			foreach (var t in new[] { typeof(DebugButton), typeof(UserSaveTest), typeof(ItemTest), typeof(ConfigTest), typeof(CharacterDataTest), typeof(TitleTest) }) debug.AddComponent(t);
			Wire("Canvas/Debug/Config", debug.GetComponent<ConfigTest>().OnClickDebugConfigButton);
			Wire("Canvas/Debug/ToTitle", debug.GetComponent<DebugButton>().toTitle);
			Wire("Canvas/Debug/TutorialPopUp", debug.GetComponent<DebugButton>().TutorialPopUp);
			Wire("Canvas/Debug/MaintenanceOn", debug.GetComponent<DebugButton>().MaintenanceOn);
			Wire("Canvas/Debug/MaintenanceOff", debug.GetComponent<DebugButton>().MaintenanceOff);
			Wire("Canvas/Debug/Finger", debug.GetComponent<DebugButton>().Finger);
			Wire("Canvas/Debug/DestroyFinger", debug.GetComponent<DebugButton>().DestroyFinger);
			Wire("Canvas/Debug/TutorialFukidashiPopUp", debug.GetComponent<DebugButton>().TutorialFukidashiPopUp);
			Wire("Canvas/Debug/RecetTutorialStep", debug.GetComponent<DebugButton>().RecetTutorialStep);
			Wire("Canvas/Debug/EndTutorialStep", debug.GetComponent<DebugButton>().EndTutorialStep);
			var spirits = GameObject.Find("Canvas/Debug/SpiritChange");
			Wire("Canvas/Debug/SpiritChange", spirits.AddComponent<Debug_SpiritChangeButton>().OnclickSpiritChangeButton);
		}
		if (scene == "FARM")
		{
			// the SNS bird, at the front of the farm
			var bird = GameObject.Find("SceneObjects/SNSCharacter");
			bird.transform.position = new Vector3(2, -3.8f, 0);
			bird.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			var sns = bird.AddComponent<SNSCharacter>().SNSPopUpPrefab;
			sns.name = "SNSPopUp";
			Backdrop(sns);
			// the farm's news box, present box and login bonus buttons
			Wire("Canvas/UIManager/MessageBox", GameObject.Find("Canvas/UIManager/MessageBox").GetComponent<MessageBoxPopUp>().showPopUp);
			Wire("Canvas/UIManager/PresentBox", GameObject.Find("Canvas/UIManager/PresentBox").GetComponent<PresentBoxPopUp>().OnClickPresentButton);
			Wire("Canvas/UIManager/LoginBonusButton", managers.GetComponent<LoginBonusManager>().OnClickLoginBonusButton);
			GameObject.Find("Canvas/UIManager/NativeAdView").AddComponent<AdNativeWideUI>(); // the native ad: its title Text and the Image it fills
			// ranking, profile and friends: the friend request badge opens its window; the ranking board opens the ranking
			var requests = GameObject.Find("Canvas/UIManager/FriendRequest").GetComponent<FriendRequestPopUpView>();
			Wire("Canvas/UIManager/FriendRequest", requests.OpenFriendList);
			var board = Box("SceneObjects/RankingBoard", -2, -3.8f, 1.5f, 1.5f);
			board.AddComponent<RankingBoard>();
			UnityEngine.Object.DestroyImmediate(board.transform.Find("newMenuManager").gameObject);
			var cam = Camera.main;
			cam.orthographicSize = 5;
			foreach (var end in new[] { "CameraRightEnd", "CameraLeftEnd" }) new GameObject(end).transform.SetParent(cam.transform, false);
			cam.gameObject.AddComponent<Farm_CameraController>();
			GameObject.Find("CameraSpaceMin").transform.position = new Vector3(-8, 0, 0);
			GameObject.Find("CameraSpaceMax").transform.position = new Vector3(8, 0, 0);
			var field = managers.GetComponent<FieldManager>();
			UnityEngine.Object.DestroyImmediate(field.m_wasteLandPrefab);
			field.m_wasteLandPrefab = Resources.Load<GameObject>("Scenes/Farm/Prefabs/WasteLand");
			Box("SceneObjects/Hut", 0, 3, 2, 1.5f).AddComponent<Hut>();
			var beansEnd = GameObject.Find("SceneObjects/Hut/EndPosition");
			beansEnd.transform.localPosition = new Vector3(0, -0.3f, 1);
			beansEnd.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
			Box("SceneObjects/Cat/CatObject", 2.2f, 2.5f, 1, 1).AddComponent<Farm_Cat>();
			Box("SceneObjects/Yatai", -2.2f, 2.5f, 1.5f, 1.5f).AddComponent<Farm_Yatai>();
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
			opening.UIHiddenFlag = true; // the story shows no header or footer
			Child(opening.OpeningCanvas.gameObject, "SkipButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(opening.OpeningSkip);
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
		}
		if (scene == "CHARACTERS")
		{
			// the bean buttons: their kind and the EventTrigger that feeds while a finger is held on them
			string[] beans = { "Daizu", "Azuki", "Coffee" };
			for (int i = 0; i < 3; i++)
			{
				var bean = GameObject.Find("Canvas/PowerUp/BeanButtons/" + beans[i] + "Button").AddComponent<CharacterPowerUpBeanButton>();
				bean.type = (CharacterPowerUpBeanButton.BeanType)(i + 1);
				Trigger(bean.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerDown, bean.pointerDown);
				Trigger(bean.gameObject, UnityEngine.EventSystems.EventTriggerType.PointerUp, bean.pointerUp);
			}
		}
		if (scene == "RECIPE")
		{
			// mode pictures tapped in world space, the recipe carousel (items 1.8 apart, 1.85 above the list) and below it
			// the team list (teams 5 apart, 4 slots 1.2 apart); the panels of the modes start hidden
			Box("SceneObjects/RecipeMain/Select/SelectPowerUp", -1.5f, -1f, 2.5f, 2.5f).AddComponent<RecipeSelectPowerUp>();
			Box("SceneObjects/RecipeMain/Select/SelectTeamEdit", 1.5f, -1f, 2.5f, 2.5f).AddComponent<RecipeSelectTeamEdit>();
			Box("SceneObjects/RecipeMain/RecipeList", 0, 0, 9f, 2f).GetComponent<BoxCollider2D>().offset = new Vector2(0, 1.85f);
			Box("SceneObjects/TeamEdit/TeamList", 0, -3f, 7.5f, 1.6f);
			for (int t = 1; t <= 5; t++)
			{
				GameObject.Find("SceneObjects/TeamEdit/TeamList/Teams/Team" + t).transform.localPosition = new Vector3(5f * (t - 1), 0);
				for (int r = 1; r <= 4; r++) Box("SceneObjects/TeamEdit/TeamList/Teams/Team" + t + "/recipe" + r, 1.2f * r - 3f, 0, 1.1f, 1.1f);
			}
			GameObject.Find("Canvas/PowerUp/CancellButton").AddComponent<RecipePowerUpCancelButton>();
			GameObject.Find("Canvas/PowerUp/ChangeTeamEdit").AddComponent<RecipeChangeTeamEdit>();
			GameObject.Find("Canvas/TeamEdit/ChangePowerUp").AddComponent<RecipeChangePowerUp>();
			string[] beans = { "Gold", "Silver", "Bronze" };
			for (int i = 0; i < 3; i++)
				GameObject.Find("Canvas/PowerUp/BeanButtons/Panel/" + beans[i] + "Button/" + beans[i] + "Button").AddComponent<RecipePowerUpBeanButton>().type = (RecipeManager.BeanType)(i + 1);
			foreach (var hidden in new[] { "SceneObjects/TeamEdit", "Canvas/TeamEdit", "Canvas/PowerUp", "Canvas/Description", "Canvas/EffectPanel" })
				GameObject.Find(hidden).SetActive(false);
		}
		if (scene == "SHOP")
		{
			// a shop page holds two shelves; an item shows its name on its button
			var shop = managers.GetComponent<ShopManager>();
			var page = shop.CategoryObjectPrefab.AddComponent<ShopCategoryGroup>();
			page.tanaObjects = new[] { page.transform.Find("Tana0").gameObject, page.transform.Find("Tana1").gameObject };
			var item = page.itemPrefab.AddComponent<ShopItem>();
			item.itemName.transform.SetParent(item.itemButton.transform, false);
			// the buy popup's panel is a prefab asset, a template shown nowhere; its copy in the popup shows
			UnityEngine.Object.DestroyImmediate(shop.buyPopupPrefab);
			shop.buyPopupPrefab = Resources.Load<GameObject>("Scenes/Shop/BuyPopup");
		}
	}

	/// <summary>A button at the path under root (made there on a placeholder) whose click calls the handlers.</summary>
	static UnityEngine.UI.Button On(GameObject root, string path, params UnityEngine.Events.UnityAction[] handlers)
	{
		var button = root.transform.Find(path).gameObject.GetComponent<UnityEngine.UI.Button>();
		foreach (var h in handlers) button.onClick.AddListener(h);
		return button;
	}

	/// <summary>ACTION_SELECT: the card wheel (CardController, SwipeArea with its EventTrigger), difficulty buttons, the map camera
	/// and the party popup (team carousel, bean cost, spirits, start).</summary>
	static void ActionSelectData()
	{
		var party = GameObject.Find("Canvas/PartyPopup");
		var beans = Child(party, "BeanCounter").AddComponent<BeanCounter>();
		Set(beans, "startGuard", Panel(Child(party, "Start/Guard")));	// drawn over Start, it takes the finger while beans are short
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
		// the rectangle ad sits in the game-over view, which opens at game over
		var over = Get<GameObject>(gm, "GameOverView");
		var ad = Get<AdRectangle>(gm, "GameOverPopUpAdView");
		ad.transform.SetParent(over.transform, false);
		ad.adImageView.transform.position = new Vector3(75, 934); // its top left: 38,200 dp, so the 300x250 dp ad is on screen
		over.SetActive(false);
		Child(over, "ContinueButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Continue);
		Child(over, "RetireButton").AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Change);
		var clear = Get<GameObject>(gm, "StageClearView");
		clear.SetActive(false);
		UnityEngine.Object.DestroyImmediate(gm.ClearFarmBackButton);
		gm.ClearFarmBackButton = Child(clear, "FarmBackButton");
		gm.ClearFarmBackButton.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(gm.Change);
		// the battle's UI is drawn in this order: its buttons (footer menu, pause, speed, spirit skill), over them the can't-tap
		// panel, then the game-over and clear views
		foreach (var g in new[] { GameObject.Find("FooterMenu"), GameObject.Find("Canvas") }) g.transform.SetParent(gm.transform, false);
		foreach (var g in new[] { Panel(Get<GameObject>(gm, "CantTapView")), over, clear }) g.transform.SetAsLastSibling();
	}

	/// <summary>A panel that blocks raycasts: an Image stretched over its parent.</summary>
	static GameObject Panel(GameObject go)
	{
		var r = go.AddComponent<RectTransform>();
		r.anchorMin = Vector2.zero;
		r.anchorMax = Vector2.one;
		go.AddComponent<UnityEngine.UI.Image>();
		return go;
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

	/// <summary>A scene object at a local position with a box collider of that size (a tap target in world space).</summary>
	static GameObject Box(string path, float x, float y, float w, float h)
	{
		var go = GameObject.Find(path);
		go.transform.localPosition = new Vector3(x, y);
		go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return go;
	}

	/// <summary>The object at the path (as GameObject.Find names it); PATH#N: the N-th shown object there (1: the first).</summary>
	static GameObject Find(string path)
	{
		int at = path.LastIndexOf('#');
		if (at < 0 || !int.TryParse(path.Substring(at + 1), out int n)) return EngineHost.Find(path);
		return EngineHost.FindAll(path.Substring(0, at)).Where(g => g.activeInHierarchy).ElementAtOrDefault(n - 1);
	}

	/// <summary>Puts a finger down on the object at the path (down) or lifts it (up): its pointer-down or pointer-up handlers.
	/// What covers the object takes the finger's down; the lift goes to the object the finger went down on.</summary>
	public static bool Press(string path, bool down)
	{
		var go = Find(path);
		if (go != null && down) go = EngineHost.Hit(go);
		var d = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go };
		return go != null && (down ? UnityEngine.EventSystems.ExecuteEvents.Execute(go, d, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler)
			: UnityEngine.EventSystems.ExecuteEvents.Execute(go, d, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler));
	}

	/// <summary>Presses the object at the path (as GameObject.Find names it) or, failing that, the button whose label
	/// shows that text (of several, one that nothing covers), as a finger on the phone would. False when nothing there takes the press.</summary>
	public static bool Click(string pathOrLabel)
	{
		var go = Find(pathOrLabel);
		if (go == null)
		{
			var buttons = new List<GameObject>();
			foreach (var g in EngineHost.Objects)
			{
				if (!g.activeInHierarchy || g.GetComponents<UnityEngine.UI.Text>().FirstOrDefault()?.text != pathOrLabel) continue;
				var t = g.transform;
				while (t != null && t.GetComponents<UnityEngine.EventSystems.IPointerClickHandler>().Length == 0) t = t.parent;
				if (t != null) buttons.Add(t.gameObject);
			}
			go = buttons.FirstOrDefault(b => EngineHost.Hit(b) == b) ?? buttons.FirstOrDefault();
		}
		return go != null && EngineHost.Click(go);
	}

	/// <summary>A finger on the object at the path (or the object itself), from one screen point to another (the same point: a tap):
	/// the touches, and the pointer events the EventSystem sends the object (enter, down, drag per step, up, click, exit).</summary>
	public static bool Press(object pathOrObject, Vector2 from, Vector2 to, int steps = 20)
	{
		var go = pathOrObject as GameObject ?? Find((string)pathOrObject);
		if (go == null) return false;
		go = EngineHost.Hit(go);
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
		any |= ExecuteEvents.Execute(go, d, ExecuteEvents.pointerClickHandler);
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerExitHandler);
		return any;
	}

	/// <summary>The serialized data of the prefabs that jobs need, where a placeholder's would differ.</summary>
	static void PrefabData(string path, GameObject prefab)
	{
		if (path == "Common/Popup/Button/RedButton" || path == "Common/Popup/Button/BlueButton")
			prefab.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(prefab.AddComponent<PopupButton>().TapButton);
		if (path == "Common/Popup/PopUpView") On(prefab, "closeButtonView", prefab.AddComponent<PopUpMenu>().onClose); // the × closes the popup
		if (path == "Common/Popup/PopupGrayBack") Panel(prefab); // a CommonPopup's backdrop: it takes the finger from all that lies under the popup
		if (Popups.Contains(path)) Backdrop(prefab);
		if (path == "Common/Tutorial/Finger_UIVersion_Two") Child(prefab, "FingerPanel").AddComponent<RectTransform>(); // a UI panel, placed where the finger points
		SocialPrefabData(path, prefab);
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
		if (path == "Common/SNS/SNSConnector") prefab.AddComponent<SNSConnector>();
		// menus and popups: header, footer, menu, config, terms, help, about, news, presents, belongings
		if (path == "Common/Prefab/Header")
		{
			var header = prefab.AddComponent<HeaderController>();
			On(prefab, "KobanPlusButton", header.OnClickPlusButton);
			On(header.IconImageObject, "", header.OpenMyProfile);
			var menu = prefab.transform.Find("MenuButton").gameObject.AddComponent<NewMenuManager>();
			UnityEngine.Object.DestroyImmediate(prefab.transform.Find("MenuButton/rankingPopup").gameObject); // the ranking opens as a popup of its own
			On(prefab, "MenuButton", menu.MenuPopup);
		}
		if (path == "Common/Prefab/Footer")
		{
			var footer = prefab.AddComponent<FooterController>();
			footer.toFarmButton.AddComponent<Event_SceneChange>().m_nextSceneName = Scene_Define.SCENE_NAME.FARM;
			footer.toCharactersButton.AddComponent<Event_SceneChange>().m_nextSceneName = Scene_Define.SCENE_NAME.CHARACTERS;
			On(prefab, "toStageSelectButton", footer.OnClickFooterActionButton);
			On(prefab, "toRecipeButton", footer.OnClickFooterRecipeButton);
			On(prefab, "toShopButton", footer.OnClickFooterShopButton);
		}
		if (path == "Scenes/Menu/MenuPopUpView")
		{
			var menu = prefab.AddComponent<MenuPopUp>();
			On(prefab, "closeButtonView", menu.onClose);
			On(prefab, "Mask/ContentPanel/RankingButton", menu.OpenRankingPopup);
			On(prefab, "Mask/ContentPanel/ConfigButton", menu.OpenConfigPopUp);
			On(prefab, "Mask/ContentPanel/TermsButton", menu.OpenTermsOfUserPopUp);
			On(prefab, "Mask/ContentPanel/AboutButton", menu.OpenAboutPopUp);
			On(prefab, "Mask/ContentPanel/HelpButton", menu.OpenHelpPopUp);
			On(prefab, "Mask/ContentPanel/ProfileButton", menu.OpenProfilPopUp);
			On(prefab, "Mask/ContentPanel/BelongingsButton", menu.OpenBelongingsPopup);
		}
		if (path == "Scenes/Menu/Config/ConfigPopUpView")
		{
			var config = prefab.AddComponent<ConfigPopUp>();
			On(prefab, "notificationConfig/ON", config.OnClickNotificationOnButton);
			On(prefab, "notificationConfig/OFF", config.OnClickNotificationOffButton);
			On(prefab, "bgmConfig/ON", config.OnClickBGMOnBUtton);
			On(prefab, "bgmConfig/OFF", config.OnClickBGMOffButton);
			On(prefab, "seConfig/ON", config.OnClickSEOnButton);
			On(prefab, "seConfig/OFF", config.OnClickSEOffButton);
			On(prefab, "Mask/ContentPanel/DecisionButton", config.OnClickConfigDecisionButton);
			On(prefab, "Mask/ContentPanel/CancelButton", config.OnClickCancelButton);
		}
		if (path == "Scenes/Menu/TermsOfUse/TermsOfUserPopUpView")
		{
			On(prefab, "closeButtonView", prefab.AddComponent<TermsOfUsePopUp>().OnClickCloseButton);
			for (var k = TermsOfUsePopUp.buttonKind.PRIVACY_POLICY; k < TermsOfUsePopUp.buttonKind.MAX; k++)
				prefab.transform.Find("Mask/ContentPanel/" + k).gameObject.AddComponent<TermsDitilPopup>().buttonKind = k;
		}
		if (path == "Scenes/Menu/Help/HelpPopUpView")
		{
			On(prefab, "closeButtonView", prefab.AddComponent<HelpPopUp>().OnClickCloseButton);
			for (var k = HelpPopUp.buttonKind.FARM; k <= HelpPopUp.buttonKind.SHOP; k++)
				prefab.transform.Find("Mask/ContentPanel/" + k).gameObject.AddComponent<HelpDetailPopUp>().buttonKind = k;
		}
		if (path == "Scenes/Menu/TermsOfUse/MessageTermsPopUpView" || path == "Scenes/Farm/Message/MessageDetailPopUpView")
			On(prefab, "closeButtonView", prefab.AddComponent<MessageDetailPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Menu/About/AboutPopUpView") On(prefab, "closeButtonView", prefab.AddComponent<AboutPopUp>().OnClickCloseButton);
		if (path == "Scenes/Menu/Belong/BelongPopupView")
		{
			var belong = prefab.AddComponent<BelongPopupView>();
			On(prefab, "closeButtonView", belong.OnClickCloseButton);
			UnityEngine.Object.DestroyImmediate(belong.IconImagePrafab);
			belong.IconImagePrafab = Resources.Load<GameObject>("Scenes/Menu/Belong/BelongItem"); // the icon is a prefab of its own
		}
		if (path == "Scenes/Menu/Belong/BelongItem") On(prefab, "AmountButton", prefab.AddComponent<BelongItem>().OpenBelong);
		if (path == "Scenes/Menu/Belong/BelongDetilPopUpView") On(prefab, "closeButtonView", prefab.AddComponent<BelongDetilPopupView>().OnClickCloseButton);
		if (path == "Scenes/Farm/Message/MessagePopUpView") On(prefab, "Mask/ContentPanel/CloseButton", prefab.AddComponent<MessageBoxPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Farm/Message/MessageBar2")
		{
			On(prefab, "", prefab.AddComponent<MessageBar>().OnClick);
			prefab.transform.Find("UnreadIcon"); // shown until the news is read
		}
		if (path == "Scenes/Farm/Present/PresentPopUpView") On(prefab, "Mask/ContentPanel/CloseButton", prefab.AddComponent<PresentBoxPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Farm/LoginBonus/LoginBonusPopUp") for (int d = 1; d <= 7; d++) Child(prefab, "BackPanel/Item/Day" + d + "/AlreadyMark").AddComponent<UnityEngine.UI.Image>(); // the day's stamp
		if (path == "Scenes/Farm/Present/PresentBar") On(prefab, "", prefab.AddComponent<PresentBar>().OnClick);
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

	/// <summary>The popups opened over a scene that lay no gray back of their own (those that do are CommonPopups).</summary>
	static readonly string[] Popups = { "Scenes/Menu/Ranking/RankingPopupView", "Scenes/Menu/Profile/FriendProfilePopupView", "Scenes/Farm/LoginBonus/LoginBonusPopUp",
		"Scenes/Farm/FriendRequest/FriendRequestPopUpView", "Scenes/Shop/NewPurchaseShopPopUpView", "Scenes/Characters/SkillDescriptionPopUp", "Scenes/Title/MaintenancePopUp", "Scenes/Title/VersionPopUp" };

	/// <summary>A backdrop under the popup's contents, stretched over the popup: over a scene it takes the finger from all under it.</summary>
	static void Backdrop(GameObject popup) => Panel(Child(popup, "Backdrop")).transform.SetAsFirstSibling();

	/// <summary>Prefab data of the ranking, profile and friend popups.</summary>
	static void SocialPrefabData(string path, GameObject prefab)
	{
		if (path == "Scenes/Menu/Ranking/RankingPopupView")
		{
			var ranking = prefab.AddComponent<NewRankingManager>();
			// a gift to a friend can be sent again a day later
			Set(prefab.AddComponent<GiftManager>(), "Delay", "1.00:00:00");
			Set(ranking, "MedalList", new[] { "Gold", "Silver", "Bronze" }.Select(m => Resources.Load<Sprite>("Scenes/Menu/Ranking/Medal" + m)).ToArray());
			// the rows are prefab assets of their own; the lists sit in their scroll views
			Set(ranking, "rankingPrefab", Resources.Load<GameObject>("Scenes/Menu/Ranking/RankingItem"));
			Set(ranking, "friendRankingPrefab", Resources.Load<GameObject>("Scenes/Menu/Ranking/FriendRankingItem"));
			foreach (var child in new[] { "friendPopup", "rankingPrefab", "friendRankingPrefab" }) UnityEngine.Object.DestroyImmediate(prefab.transform.Find(child).gameObject);
			prefab.transform.Find("rankingList").SetParent(prefab.transform.Find("scrollRect"), false);
			prefab.transform.Find("friendRankingList").SetParent(prefab.transform.Find("friendScrollRect"), false);
			var tabs = prefab.transform.Find("RankingTypeButtons").gameObject.AddComponent<RankingTypeChange>();
			UnityEngine.Object.DestroyImmediate(prefab.transform.Find("RankingTypeButtons/firstRanking").gameObject);
			UnityEngine.Object.DestroyImmediate(prefab.transform.Find("RankingTypeButtons/pushRankingImage").gameObject);
			Set(tabs, "firstRanking", tabs.topRanking);
			On(tabs.gameObject, "topRanking", () => tabs.SetPushImage(0), ranking.SetTopRanking);
			On(tabs.gameObject, "myRanking", () => tabs.SetPushImage(1), ranking.SetMyRanking);
			On(tabs.gameObject, "friendRanking", () => tabs.SetPushImage(2), ranking.SetFriendRanking);
			var id = prefab.transform.Find("IDText").gameObject;
			id.AddComponent<UnityEngine.UI.InputField>().textComponent = id.GetComponent<UnityEngine.UI.Text>();
			On(prefab, "SearchButton", ranking.OpenFriendPopupID);
			On(prefab, "RewardButton", ranking.OpenReward);
			On(prefab, "HelpButton", ranking.OpenRankinHelpPopUp);
			On(prefab, "CloseButton", ranking.CloseRankingPopup);
		}
		if (path == "Scenes/Menu/Ranking/RankingItem" || path == "Scenes/Menu/Ranking/FriendRankingItem")
		{
			var row = prefab.AddComponent<RankingItemPrefab>();
			On(prefab, "", row.OpenFriendProfile);
			if (path.EndsWith("FriendRankingItem")) On(prefab, "Gift", row.SendGift);
		}
		if (path == "Scenes/Menu/Reward/RewardPopupView")
		{
			var reward = prefab.AddComponent<RewardManager>();
			On(reward.closeButtonView, "", reward.OnClickCloseButton);
			// the score, rank and earned-reward parts each sit in their own frame, hidden when empty
			foreach (var part in new[] { "myScoreText", "topRankText", "friendRankText", "uiRewardList_Mine" }) prefab.transform.Find(part).SetParent(prefab.transform.Find(part + "Frame"), false);
			var notJoined = prefab.transform.Find("uiNotJoin_Text").gameObject;
			notJoined.GetComponent<UnityEngine.UI.Text>().text = "前回のランキングには参加していません。";
			notJoined.SetActive(false);
		}
		if (path == "Scenes/Menu/Profile/FriendProfilePopupView")
		{
			var profile = prefab.AddComponent<NewFriendProfileManager>();
			profile.m_editNameObject.name = "EditPopup";
			profile.m_editGreetingMessage.name = "EditPopupGreetingMessage";
			On(prefab, "Close", profile.CloseProfilePopup);
			On(profile.userImage.gameObject, "", profile.EditUserIcon);
			On(prefab, "friendStateImage", profile.SetFriendState);
			On(prefab, "friendStateTo/Permit", profile.PermitFriend);
			On(prefab, "friendStateTo/Refuse", profile.RefuseFriend);
			On(prefab, "SnsButton", profile.OnClickLine);
			Set(profile, "profilEditButtons", new[] { On(prefab, "EditNameButton", profile.EditUserName), On(prefab, "EditGreetingButton", profile.EditGreetingMessage) });
		}
		if (path == "Scenes/Menu/Profile/IconSelectPopUpView")
		{
			prefab.AddComponent<IconSelectPopupView>();
			var select = prefab.transform.Find("Mask/ContentPanel/EditPopup_Icon").gameObject.AddComponent<IconSelect>();
			var icon = select.IconImagePrafab;
			foreach (var t in new[] { select.IconPanelPrafab, select.HorizonPanelPrafab, icon, icon.transform.Find("NotShowImage").gameObject, icon.transform.Find("SelectIconImage").gameObject }) t.SetActive(false);
			var image = icon.GetComponent<UnityEngine.UI.Image>();
			On(icon, "", () => select.OnClick(image));
		}
		if (path == "Scenes/Farm/FriendRequest/FriendRequestBar")
		{
			var bar = prefab.AddComponent<FriendRequestBar>();
			On(prefab, "ApprovalButton", bar.OnClickApprovalButton);
			On(prefab, "DenialButton", bar.OnClickDenialButton);
			On(prefab, "FriendRequestCancelButton", bar.OnClickFriendRequestCancelButton);
			On(prefab, "IconBack/Icon", bar.OnClickCharaIcon);
		}
	}

	/// <summary>Settings: data folders under dataDir, the server stand-in's address (null: none).</summary>
	public static void Setup(string dataDir, string serverUrl)
	{
		EngineHost.PersistentDataPath = Path.Combine(dataDir, "persistent");
		EngineHost.TemporaryCachePath = Path.Combine(dataDir, "cache");
		EngineHost.StreamingAssetsPath = Path.Combine(Path.GetDirectoryName(EngineHost.ResourcesPath), "StreamingAssets");
		EngineHost.Redirects.Clear();
		if (serverUrl != null) EngineHost.Redirects[GameServerAddress] = serverUrl;
		EngineHost.Scenes.Clear();
		foreach (var s in Scenes) EngineHost.Scenes[s.Key] = s.Value;
		EngineHost.AnimationEvents.Clear();
		foreach (var a in AnimationEvents) EngineHost.AnimationEvents[a.Key] = a.Value;
		EngineHost.RuntimeNames.UnionWith(RuntimeNames);
		EngineHost.UserLayers.Clear();
		EngineHost.UserLayers.AddRange(new[] { "ParentCard", "ChildCard", "PartitionL", "PartitionR", "StageCard", "RegionCard" });
		EngineHost.DefaultStates["ActionOpening"] = "ActionOpening";
		EngineHost.DefaultStates["ActionEnding"] = "ActionEnding";
		// the battle's boss and nests are ready before the battle manager builds the field on them
		EngineHost.ExecutionOrder[typeof(ActionCharacterBoss)] = EngineHost.ExecutionOrder[typeof(ActionCharacterNest)] = -1;
		EngineHost.SceneBuilt = SceneData;
		EngineHost.PrefabLoaded = PrefabData;
	}
}
