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
			// the farm's news box, present box and login bonus buttons
			Wire("Canvas/UIManager/MessageBox", GameObject.Find("Canvas/UIManager/MessageBox").GetComponent<MessageBoxPopUp>().showPopUp);
			Wire("Canvas/UIManager/PresentBox", GameObject.Find("Canvas/UIManager/PresentBox").GetComponent<PresentBoxPopUp>().OnClickPresentButton);
			Wire("Canvas/UIManager/LoginBonusButton", managers.GetComponent<LoginBonusManager>().OnClickLoginBonusButton);
		}
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			opening.UIHiddenFlag = true; // the story shows no header or footer
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
		}
	}

	/// <summary>A scene button whose click the scene wires to a handler.</summary>
	static void Wire(string path, UnityEngine.Events.UnityAction handler)
	{
		GameObject.Find(path).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(handler);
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
		if (path == "Common/Prefab/DontDestroyManager")
		{
			// the header and footer are made at run time; the prefab holds no reference to them
			var manager = prefab.AddComponent<DontDestroyManager>();
			UnityEngine.Object.DestroyImmediate(manager.HeaderObject);
			UnityEngine.Object.DestroyImmediate(manager.FooterObject);
			manager.HeaderObject = manager.FooterObject = null;
		}
		// menus and popups: header, footer, menu, config, terms, help, about, news, presents, belongings
		if (path == "Common/Prefab/Header")
		{
			prefab.AddComponent<HeaderController>();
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
