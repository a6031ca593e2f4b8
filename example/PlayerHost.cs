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
			// ranking, profile and friends: the friend request badge opens its window; the ranking board opens the ranking
			var requests = GameObject.Find("Canvas/UIManager/FriendRequest").GetComponent<FriendRequestPopUpView>();
			Wire("Canvas/UIManager/FriendRequest", requests.OpenFriendList);
			var board = GameObject.Find("SceneObjects/RankingBoard");
			board.transform.position = new Vector3(-2, 3, 0);
			board.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
			board.AddComponent<RankingBoard>();
			UnityEngine.Object.DestroyImmediate(board.transform.Find("newMenuManager").gameObject);
		}
		if (scene == "OPENING")
		{
			var opening = managers.GetComponent<OpeningManager>();
			for (int i = 0; i < 3; i++) opening.imageList.Add(new GameObject("OpeningImage" + i).AddComponent<CanvasGroup>());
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
		SocialPrefabData(path, prefab);
		if (path == "Common/Prefab/DontDestroyManager")
		{
			// the header and footer are made at run time; the prefab holds no reference to them
			var manager = prefab.AddComponent<DontDestroyManager>();
			UnityEngine.Object.DestroyImmediate(manager.HeaderObject);
			UnityEngine.Object.DestroyImmediate(manager.FooterObject);
			manager.HeaderObject = manager.FooterObject = null;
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
