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
			var spirits = GameObject.Find("Canvas/Debug/SpiritChange");
			Wire("Canvas/Debug/SpiritChange", spirits.AddComponent<Debug_SpiritChangeButton>().OnclickSpiritChangeButton);
		}
		if (scene == "FARM")
		{
			// the SNS bird, at the front of the farm
			var bird = GameObject.Find("SceneObjects/SNSCharacter");
			bird.transform.position = new Vector3(2, -3.8f, 0);
			bird.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			bird.AddComponent<SNSCharacter>().SNSPopUpPrefab.name = "SNSPopUp";
			// the farm's news box, present box and login bonus buttons
			Wire("Canvas/UIManager/MessageBox", GameObject.Find("Canvas/UIManager/MessageBox").GetComponent<MessageBoxPopUp>().showPopUp);
			Wire("Canvas/UIManager/PresentBox", GameObject.Find("Canvas/UIManager/PresentBox").GetComponent<PresentBoxPopUp>().OnClickPresentButton);
			Wire("Canvas/UIManager/LoginBonusButton", managers.GetComponent<LoginBonusManager>().OnClickLoginBonusButton);
		}
		if (scene == "ACTION")
		{
			// the rectangle ad sits in the game-over view, which opens at game over
			var gameOver = managers.transform.Find("GameOverView");
			managers.transform.Find("GameOverPopUpAdView").SetParent(gameOver, false);
			gameOver.gameObject.SetActive(false);
		}
		if (scene == "FARM")
		{
			// ranking, profile and friends: the friend request badge opens its window; the ranking board opens the ranking
			var requests = GameObject.Find("Canvas/UIManager/FriendRequest").GetComponent<FriendRequestPopUpView>();
			Wire("Canvas/UIManager/FriendRequest", requests.OpenFriendList);
			var board = Box("SceneObjects/RankingBoard", -2, -3.8f, 1.5f, 1.5f);
			board.AddComponent<RankingBoard>();
			UnityEngine.Object.DestroyImmediate(board.transform.Find("newMenuManager").gameObject);
		}
		if (scene == "FARM")
		{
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
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			opening.UIHiddenFlag = true; // the story shows no header or footer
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
			var page = managers.GetComponent<ShopManager>().CategoryObjectPrefab.AddComponent<ShopCategoryGroup>();
			page.tanaObjects = new[] { page.transform.Find("Tana0").gameObject, page.transform.Find("Tana1").gameObject };
			var item = page.itemPrefab.AddComponent<ShopItem>();
			item.itemName.transform.SetParent(item.itemButton.transform, false);
		}
	}

	/// <summary>A serialized private field of a component (scene or prefab data).</summary>
	static void Set(object component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
	}

	/// <summary>A button at the path under root (made there on a placeholder) whose click calls the handlers.</summary>
	static UnityEngine.UI.Button On(GameObject root, string path, params UnityEngine.Events.UnityAction[] handlers)
	{
		var button = root.transform.Find(path).gameObject.GetComponent<UnityEngine.UI.Button>();
		foreach (var h in handlers) button.onClick.AddListener(h);
		return button;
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

	/// <summary>An EventTrigger entry of the scene: that pointer event on the object calls the handler.</summary>
	static void Trigger(GameObject go, UnityEngine.EventSystems.EventTriggerType type, UnityEngine.Events.UnityAction handler)
	{
		var entry = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(d => handler());
		go.GetComponent<UnityEngine.EventSystems.EventTrigger>().triggers.Add(entry);
	}

	/// <summary>Puts a finger down on the object at the path (down) or lifts it (up): its pointer-down or pointer-up handlers.</summary>
	public static bool Press(string path, bool down)
	{
		var go = EngineHost.Find(path);
		var d = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { pointerPress = go };
		return go != null && (down ? UnityEngine.EventSystems.ExecuteEvents.Execute(go, d, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler)
			: UnityEngine.EventSystems.ExecuteEvents.Execute(go, d, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler));
	}

	/// <summary>A prefab's button (at the path under the prefab) whose click the prefab wires to a handler.</summary>
	static void Wire(GameObject prefab, string path, UnityEngine.Events.UnityAction handler)
	{
		prefab.transform.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(handler);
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
		if (path == "Common/Popup/Button/RedButton" || path == "Common/Popup/Button/BlueButton")
			prefab.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(prefab.AddComponent<PopupButton>().TapButton);
		SocialPrefabData(path, prefab);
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
		if (path == "Scenes/Menu/Profile/FriendProfilePopupView") prefab.AddComponent<NewFriendProfileManager>();
		// menus and popups: header, footer, menu, config, terms, help, about, news, presents, belongings
		if (path == "Common/Prefab/Header")
		{
			var header = prefab.AddComponent<HeaderController>();
			Wire(prefab, "KobanPlusButton", header.OnClickPlusButton);
			var menu = prefab.transform.Find("MenuButton").gameObject.AddComponent<NewMenuManager>();
			UnityEngine.Object.DestroyImmediate(prefab.transform.Find("MenuButton/rankingPopup").gameObject); // the ranking opens as a popup of its own
			Wire(prefab, "MenuButton", menu.MenuPopup);
		}
		if (path == "Common/Prefab/Footer")
		{
			var footer = prefab.AddComponent<FooterController>();
			footer.toFarmButton.AddComponent<Event_SceneChange>().m_nextSceneName = Scene_Define.SCENE_NAME.FARM;
			footer.toCharactersButton.AddComponent<Event_SceneChange>().m_nextSceneName = Scene_Define.SCENE_NAME.CHARACTERS;
			Wire(prefab, "toStageSelectButton", footer.OnClickFooterActionButton);
			Wire(prefab, "toRecipeButton", footer.OnClickFooterRecipeButton);
			Wire(prefab, "toShopButton", footer.OnClickFooterShopButton);
		}
		if (path == "Scenes/Menu/MenuPopUpView")
		{
			var menu = prefab.AddComponent<MenuPopUp>();
			Wire(prefab, "closeButtonView", menu.onClose);
			Wire(prefab, "Mask/ContentPanel/RankingButton", menu.OpenRankingPopup);
			Wire(prefab, "Mask/ContentPanel/ConfigButton", menu.OpenConfigPopUp);
			Wire(prefab, "Mask/ContentPanel/TermsButton", menu.OpenTermsOfUserPopUp);
			Wire(prefab, "Mask/ContentPanel/AboutButton", menu.OpenAboutPopUp);
			Wire(prefab, "Mask/ContentPanel/HelpButton", menu.OpenHelpPopUp);
			Wire(prefab, "Mask/ContentPanel/ProfileButton", menu.OpenProfilPopUp);
			Wire(prefab, "Mask/ContentPanel/BelongingsButton", menu.OpenBelongingsPopup);
		}
		if (path == "Scenes/Menu/Config/ConfigPopUpView")
		{
			var config = prefab.AddComponent<ConfigPopUp>();
			Wire(prefab, "notificationConfig/ON", config.OnClickNotificationOnButton);
			Wire(prefab, "notificationConfig/OFF", config.OnClickNotificationOffButton);
			Wire(prefab, "bgmConfig/ON", config.OnClickBGMOnBUtton);
			Wire(prefab, "bgmConfig/OFF", config.OnClickBGMOffButton);
			Wire(prefab, "seConfig/ON", config.OnClickSEOnButton);
			Wire(prefab, "seConfig/OFF", config.OnClickSEOffButton);
			Wire(prefab, "Mask/ContentPanel/DecisionButton", config.OnClickConfigDecisionButton);
			Wire(prefab, "Mask/ContentPanel/CancelButton", config.OnClickCancelButton);
		}
		if (path == "Scenes/Menu/TermsOfUse/TermsOfUserPopUpView")
		{
			Wire(prefab, "closeButtonView", prefab.AddComponent<TermsOfUsePopUp>().OnClickCloseButton);
			for (var k = TermsOfUsePopUp.buttonKind.PRIVACY_POLICY; k < TermsOfUsePopUp.buttonKind.MAX; k++)
				prefab.transform.Find("Mask/ContentPanel/" + k).gameObject.AddComponent<TermsDitilPopup>().buttonKind = k;
		}
		if (path == "Scenes/Menu/Help/HelpPopUpView")
		{
			Wire(prefab, "closeButtonView", prefab.AddComponent<HelpPopUp>().OnClickCloseButton);
			for (var k = HelpPopUp.buttonKind.FARM; k <= HelpPopUp.buttonKind.SHOP; k++)
				prefab.transform.Find("Mask/ContentPanel/" + k).gameObject.AddComponent<HelpDetailPopUp>().buttonKind = k;
		}
		if (path == "Scenes/Menu/TermsOfUse/MessageTermsPopUpView" || path == "Scenes/Farm/Message/MessageDetailPopUpView")
			Wire(prefab, "closeButtonView", prefab.AddComponent<MessageDetailPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Menu/About/AboutPopUpView") Wire(prefab, "closeButtonView", prefab.AddComponent<AboutPopUp>().OnClickCloseButton);
		if (path == "Scenes/Menu/Belong/BelongPopupView")
		{
			var belong = prefab.AddComponent<BelongPopupView>();
			Wire(prefab, "closeButtonView", belong.OnClickCloseButton);
			UnityEngine.Object.DestroyImmediate(belong.IconImagePrafab);
			belong.IconImagePrafab = Resources.Load<GameObject>("Scenes/Menu/Belong/BelongItem"); // the icon is a prefab of its own
		}
		if (path == "Scenes/Menu/Belong/BelongItem") Wire(prefab, "AmountButton", prefab.AddComponent<BelongItem>().OpenBelong);
		if (path == "Scenes/Menu/Belong/BelongDetilPopUpView") Wire(prefab, "closeButtonView", prefab.AddComponent<BelongDetilPopupView>().OnClickCloseButton);
		if (path == "Scenes/Farm/Message/MessagePopUpView") Wire(prefab, "Mask/ContentPanel/CloseButton", prefab.AddComponent<MessageBoxPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Farm/Message/MessageBar2")
		{
			Wire(prefab, "", prefab.AddComponent<MessageBar>().OnClick);
			prefab.transform.Find("UnreadIcon"); // shown until the news is read
		}
		if (path == "Scenes/Farm/Present/PresentPopUpView") Wire(prefab, "Mask/ContentPanel/CloseButton", prefab.AddComponent<PresentBoxPopUpGenerator>().OnClickCloseButton);
		if (path == "Scenes/Farm/Present/PresentBar") Wire(prefab, "", prefab.AddComponent<PresentBar>().OnClick);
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
		EngineHost.SceneBuilt = SceneData;
		EngineHost.PrefabLoaded = PrefabData;
	}
}
