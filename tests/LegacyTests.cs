using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LegacyTests
{
	/// <summary>
	/// Looked up on each call: every test loads its scene anew, so an object found during an
	/// earlier load would already be destroyed.
	/// </summary>
	static SceneCommon Scene() => GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

	[Fact]
	public void J35_OldMenuOpensClosesAndOpensItsItemPopups()
	{
		Harness.Fresh();
		Harness.Load("TITLE");
		var menu = GameObject.Find("Canvas/Header/MenuManager").AddComponent<MenuManager>();
		EngineHost.Step(2);
		// The first click opens MenuPopup under the menu manager and raises the sub-window flag;
		// the second closes it, and the extra frame lets Unity's deferred Destroy finish before
		// Find runs.
		Assert.True(PlayerHost.Click("Canvas/Header/MenuButton"));
		Assert.NotNull(menu.transform.Find("MenuPopup"));
		Assert.True(Scene().GetSubWindowActiveFlag());
		Assert.True(PlayerHost.Click("Canvas/Header/MenuButton"));
		EngineHost.Step();
		Assert.Null(menu.transform.Find("MenuPopup"));
		Assert.False(Scene().GetSubWindowActiveFlag());

		// The menu is opened again so that a MenuPopupButton can be fitted to its Help entry, with
		// its item set before the frames that run its Start.
		PlayerHost.Click("Canvas/Header/MenuButton");
		var item = menu.transform.Find("MenuPopup/Help").gameObject.AddComponent<MenuPopupButton>();
		item.item = MenuPopupButton.MenuItems.Help;
		EngineHost.Step(2);
		// Clicking Help closes the menu popup, but the flag stays raised because the Help popup
		// now open under PopupManager is itself a sub window.
		Assert.True(PlayerHost.Click("MenuPopup/Help"));
		EngineHost.Step();
		Assert.Null(menu.transform.Find("MenuPopup"));
		Assert.NotNull(GameObject.Find("Canvas/UIManager/PopupManager/Help"));
		Assert.True(Scene().GetSubWindowActiveFlag());
	}

	[Fact]
	public void J35_OldPopupFrameworkShowsOnePopupAtATimeAndReturnsTheButton()
	{
		Harness.Fresh();
		Harness.Load("TITLE");
		var button = GameObject.Find("Canvas/OldButton").AddComponent<Event_CreatePopup>();
		button.popKind = PopupDefine.POPUP_KIND.SUCCESS_BUY;
		// The scene manager receives the popup's result, and the flag is raised beforehand so the
		// test can check that closing the popup lowers it.
		button.recieveObj = Scene().gameObject;
		Scene().SetSubWindowActiveFlag(true);
		EngineHost.Step(2);
		Assert.True(PlayerHost.Click("Canvas/OldButton"));
		// A second request, of another kind, arrives while the first popup is opening;
		// Assert.Single then requires that only one Popup exists.
		new CreatePopup().CreatePopupEvent(null, PopupDefine.POPUP_KIND.SHORTAGE_KOBAN);
		EngineHost.Step(30);
		var popups = Object.FindObjectsOfType<Popup>();
		Assert.Single(popups);
		Assert.Equal("購入に成功しました。", popups[0].transform.Find("Board/PopupText").GetComponent<Text>().text);
		// the board zooms in over 0.2 s of real time; a press counts once it is open
		Assert.True(Harness.StepUntil(() => popups[0].transform.Find("Board").localScale == Vector3.one, 200, 5));
		EngineHost.Step(2);
		Assert.True(PlayerHost.Click("OK"));
		// The 5 ms sleeps let the real-time close animation run; on failure the message lists the
		// engine's errors.
		Assert.True(Harness.StepUntil(() => Object.FindObjectsOfType<Popup>().Length == 0, 200, 5), string.Join("\n", EngineHost.Errors));
		Assert.False(Scene().GetSubWindowActiveFlag());
	}
}

public class PrototypeStageSelectTests
{
	/// <summary>
	/// Writes private instance fields; with a wrong name, or a public field, GetField returns null
	/// and SetValue throws NullReferenceException.
	/// </summary>
	static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, value);

	[Fact]
	public void J35_SwipingTheAreaTurnsTheRing()
	{
		Harness.Fresh();
		Harness.Load("TITLE");
		var ring = GameObject.Find("StageSelect/Ring");
		var fun = ring.AddComponent<NewFun>();
		// The angle and the parent prefab's position must be set before the frames that run
		// NewFun's start-up.
		Set(fun, "angle", 20f);
		ring.transform.Find("parentPrefab").localPosition = new Vector3(0, 5, 0);
		var swipe = GameObject.Find("StageSelect/SwipeArea").AddComponent<Swipe>();
		Set(swipe, "axisGameObject", ring);
		EngineHost.Step(2);
		Assert.Equal(4, ring.transform.Find("axisMain").childCount);

		swipe.Enter();
		var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// The drag starts 300 px above the centre and ends 150 px left and 260 px above it, in 6
		// steps; the ring must end up turned between 25 and 35 degrees.
		EngineHost.Drag(c + new Vector2(0, 300), c + new Vector2(-150, 260), 6);
		Assert.InRange(ring.transform.eulerAngles.z, 25f, 35f);
	}
}

public class LegacyPopupTests
{
	static string TextAt(GameObject root, string path) => root.transform.Find(path).GetComponent<Text>().text;

	[Fact]
	public void J35_LegacyRankingAndProfileScreensShowTheirData()
	{
		Harness.Fresh();
		Harness.Load("PROFILE");
		var profile = Object.FindObjectOfType<ProfileManager>();
		// The screen's Text and Button fields are private, so they are read by reflection; First
		// throws if no field has the name.
		var fields = typeof(ProfileManager).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		Text Field(string n) => (Text)fields.First(f => f.Name == n).GetValue(profile);
		Assert.Equal("豆田丸", Field("userName").text);
		Assert.Equal("友達拒否", Field("friendState").text);
		Assert.Equal("最終ログイン:3時間前", Field("lastLogin").text);
		EngineHost.Click(((Button)fields.First(f => f.Name == "FriendButton").GetValue(profile)).gameObject);
		Assert.Equal("フレンド申請", Field("friendState").text);

		// Instantiate appends "(Clone)" to the prefab's name, and popup.name carries that suffix
		// into the click paths below.
		var popup = Object.Instantiate(Resources.Load<GameObject>("Scenes/Menu/Prefabs/RankingPopup"));
		var ranking = popup.AddComponent<RankingManager>();
		EngineHost.Step(2);
		var rows = ranking.GetComponentsInChildren<Event_ChangeState>();
		Assert.Equal(20, rows.Length);
		Assert.Equal("384位", TextAt(rows[0].transform.parent.gameObject, "Rank"));
		Assert.True(PlayerHost.Click(popup.name + "/RewardButton"));
		Assert.NotNull(GameObject.Find("Canvas/UIManager/PopupManager/RewardPopup(Clone)"));
		Assert.True(PlayerHost.Click(popup.name + "/OutsidePanel"));
		EngineHost.Step();
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null, comparing
		// the raw reference, would not.
		Assert.True(popup == null);
	}

	[Fact]
	public void J35_LegacyFriendPopupsListRequestsShowProfilesAndApprove()
	{
		Harness.Fresh(withServer: true);
		var other = Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = "はなこ" });
		Harness.NewUser("たろう");
		// Posted as the other user, with the local user's code in friend_user_code.
		Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "5", ["user_id"] = other["user_id"].ToString(), ["auth_code"] = (string)other["auth_code"], ["friend_user_code"] = LocalSaveManager.GetData<LocalSaveUser>().UserCode });
		Harness.Load("FARM", 30);
		// Built by hand rather than fetched, but its user code is the server's, so approving it
		// reaches the real other user.
		var request = new UserClassAPIData { user_code = (string)other["user_code"], user_name = "はなこ", last_login_datetime = "2026-12-14 10:00:00" };

		FriendRequestPopUp.ShowPopUp(new[] { request });
		EngineHost.Step(2);
		var panel = Object.FindObjectOfType<FriendRequestPanel>();
		Assert.Equal("はなこ", panel.userName.text);

		FriendRequestDataPopUp.ShowPopUp(request, FriendRequestPopUpView.FRIEND_TAB_KIND.FRIEND_NOTICE_TAB, 0);
		EngineHost.Step(2);
		Assert.Equal((string)other["user_code"], TextAt(FriendRequestDataPopUp.view, "Mask/ContentPanel/Panel/ID/Text"));
		Assert.False(FriendRequestDataPopUp.view.transform.Find("Mask/ContentPanel/RequestCancelButton").gameObject.activeSelf);

		// approval is called directly, and action 3, posted as the other user, must then report
		// friend_kind 1.
		panel.approval();
		EngineHost.Step(2);
		var profile = Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "3", ["user_id"] = other["user_id"].ToString(), ["auth_code"] = (string)other["auth_code"], ["friend_user_code"] = LocalSaveManager.GetData<LocalSaveUser>().UserCode });
		Assert.Equal(1, (int)profile["friend_kind"]);
	}
}

public class LegacyPartsTests
{
	[Fact]
	public void J35_EventComponentsMotionsAndAudioReachTheirResults()
	{
		Harness.Fresh();
		Harness.Load("TITLE");
		var scene = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		var toggle = GameObject.Find("Canvas/Old/Toggle").AddComponent<Event_SetVisible>();
		toggle.childName = "Panel";
		var closer = GameObject.Find("Canvas/Old/Closer").AddComponent<Event_DestroyObject>();
		var cut = GameObject.Find("Canvas/Old/Cutin").AddComponent<cutin>();
		var shaken = GameObject.Find("Canvas/Old/Shaken");
		// Positions are set before start-up: Shaken at (1, 2, 0) so its return there can be
		// checked, Air at the origin.
		shaken.transform.position = new Vector3(1, 2, 0);
		var shake = shaken.AddComponent<ShakeMotion>();
		var bob = GameObject.Find("Canvas/Old/Bob").AddComponent<InstantAnimation>();
		var air = GameObject.Find("Canvas/Old/Air");
		air.transform.position = new Vector3(0, 0, 0);
		air.AddComponent<Camera_KuukiEnkin>();
		var audio = GameObject.Find("PreCommon/Managers/SoundManager").AddComponent<AudioManager>();
		EngineHost.Step(2);

		PlayerHost.Click("Canvas/Old/Toggle");
		Assert.False(toggle.transform.Find("Panel").gameObject.activeSelf);
		PlayerHost.Click("Canvas/Old/Toggle");
		Assert.True(toggle.transform.Find("Panel").gameObject.activeSelf);
		// The flag is raised by hand so the Closer click can be shown to lower it.
		scene.SetSubWindowActiveFlag(true);
		PlayerHost.Click("Canvas/Old/Closer");
		Assert.False(scene.GetSubWindowActiveFlag());
		// After 5 frames the object has moved; after 15 more it must be back at (1, 2, 0), and
		// Closer must be destroyed by then.
		shake.StartShake(shaken, 0.5f, 1f);
		EngineHost.Step(5);
		Assert.NotEqual(new Vector3(1, 2, 0), shaken.transform.position);
		EngineHost.Step(15);
		Assert.True(closer == null);
		Assert.Equal(new Vector3(1, 2, 0), shaken.transform.position);
		Assert.InRange(cut.GetComponent<CanvasGroup>().alpha, 0.5f, 1f);
		Assert.NotEqual(0f, bob.transform.position.y);
		Assert.Equal(0.7f, air.GetComponent<SpriteRenderer>().color.a, 3);

		audio.SetBGM(Scene_Define.SCENE_NAME.FARM);
		var music = audio.transform.Find("BGMManager").GetComponent<BGMManager>().audioSource;
		Assert.True(music.isPlaying);
		// The volume is checked after a second SetBGM, to within 3 decimal places.
		audio.ChangeVolume(true);
		audio.SetBGM(Scene_Define.SCENE_NAME.FARM);
		Assert.Equal(0.6f, music.volume, 3);	// louder
		audio.StopBGM(AudioDefine.AUDIO_STOP_KIND.SUDDEN);
		Assert.False(audio.isPlayingBGM);

		var change = scene.gameObject.AddComponent<SceneChangeManager>();
		change.StartChangeScene(Scene_Define.SCENE_NAME.TITLE, Scene_Define.SCENE_NAME.SHOP);
		Assert.True(scene.m_playingData.cantTapButton);
		Assert.Equal(Scene_Define.SCENE_CHANGE_STATE.WHILE_END, scene.GetSceneState());
		// The test moves the state to FINISH_END itself; three frames later SHOP must be the
		// active scene.
		scene.SetSceneState(Scene_Define.SCENE_CHANGE_STATE.FINISH_END);
		EngineHost.Step(3);
		Assert.Equal("SHOP", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J35_OldFarmCameraFollowsADragWithinItsLimits()
	{
		Harness.Fresh();
		Harness.Load("TITLE");
		// The camera's limits sit at x = 10 and x = -10. A 200 px drag to the left must move it
		// past 0.5, and a 3000 px drag to the right must still leave it above -10.
		GameObject.Find("CameraSpaceMax").transform.position = new Vector3(10, 0, 0);
		GameObject.Find("CameraSpaceMin").transform.position = new Vector3(-10, 0, 0);
		var cam = Camera.main.gameObject.AddComponent<CamController>();
		EngineHost.Step(2);
		var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineHost.Drag(c, c + new Vector2(-200, 0), 5);
		Assert.True(cam.transform.position.x > 0.5f, "x " + cam.transform.position.x + string.Join("\n", EngineHost.Errors));
		EngineHost.Drag(c, c + new Vector2(3000, 0), 5);
		Assert.True(cam.transform.position.x > -10f);
	}
}
