/*
 * Tests the profile popup, the friend-state button, search by user code and the friend request
 * window against the GameServer.Server started by Harness.Fresh. Social posts form actions for
 * other players straight to that server and puts the player on the farm with the tutorial
 * finished. It also provides shared click, type and text helpers. Each test checks both what the
 * popups show and what the server then answers through action 3 or 4, so every state change is
 * confirmed on both sides.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Players on the server stand-in and the farm for the ranking, profile and friend jobs.</summary>
static class Social
{
	/// <summary>Another phone's user (action 1).</summary>
	public static JObject User(string name) => Harness.Post(new Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = name });

	/// <summary>An action posted by that user's phone, with request fields as name/value pairs.</summary>
	public static JObject As(JObject user, string action, params string[] fields)
	{
		// Every action carries the user_id and auth_code from the user's registration reply; the
		// extra fields follow as name, value pairs.
		var form = new Dictionary<string, string> { ["action_id"] = action, ["user_id"] = (string)user["user_id"], ["auth_code"] = (string)user["auth_code"] };
		// Fields must come in pairs: an odd count makes fields[i + 1] run past the array and throw
		// IndexOutOfRangeException. A repeated name keeps its last value and can even replace
		// action_id, user_id or auth_code.
		for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
		return Harness.Post(form);
	}

	/// <summary>
	/// Names the other user by the user_code from its registration reply, sent as friend_user_code.
	/// </summary>
	public static JObject As(JObject user, string action, JObject other) => As(user, action, "friend_user_code", Code(other));

	public static string Code(JObject user) => (string)user["user_code"];

	/// <summary>
	/// a sends action 5 naming b, and b answers with action 6 naming a; after this the profile
	/// shows the BreachFriendState sprite for the pair.
	/// </summary>
	public static void Befriend(JObject a, JObject b) { As(a, "5", b); As(b, "6", a); }

	/// <summary>The player (by default a new たろう) on the farm: tutorial done, today's login bonus already taken.</summary>
	public static JObject Farm(JObject me = null)
	{
		// A user passed in is used as it is and no new save is generated, so the caller must
		// already have made it with Harness.NewUser.
		me = me ?? Harness.NewUser("たろう");
		TutorialManager.ChangeTutorialStep(TutorialStep.Finish);
		// The login action is posted with the player's own ids before the FARM scene loads.
		As(me, "4");
		Harness.Load("FARM", 60);
		return me;
	}

	public static void Click(string pathOrLabel, int frames = 30)
	{
		// The path or label is passed as the assert message, so a failed tap names its target.
		Assert.True(PlayerHost.Click(pathOrLabel), pathOrLabel);
		EngineHost.Step(frames);
	}

	/// <summary>
	/// Sets the field's text directly, with no key events; GameObject.Find needs the field to be
	/// active.
	/// </summary>
	public static void Type(string path, string text) { GameObject.Find(path).GetComponent<InputField>().text = text; }

	/// <summary>
	/// EngineHost.Find also reaches hidden objects, so this can read a text that is not on screen.
	/// </summary>
	public static string Text(string path) => EngineHost.Find(path).GetComponent<Text>().text;

	/// <summary>The message of the newest popup.</summary>
	public static string Popup() => Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).LastOrDefault();

	public static HeaderController Header() => GameObject.Find("Header").GetComponent<HeaderController>();

	/// <summary>
	/// Tests use this flag to check whether closing a popup clears or keeps the scene's sub-window
	/// state.
	/// </summary>
	public static bool SubWindow() => GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().GetSubWindowActiveFlag();
}

public class ProfileTests
{
	const string P = "FriendProfilePopupView(Clone)/";

	static string Shown(string part) => Social.Text(P + part);
	/// <summary>
	/// The friend-state button's look is checked by its sprite name, for example RequestFriendState
	/// or CancelFriendState.
	/// </summary>
	static string StateSprite() => EngineHost.Find(P + "friendStateImage").GetComponent<Image>().sprite.name;

	[Fact]
	public void J25_OwnProfileFromTheHeaderEditsNameGreetingAndIcon()
	{
		Harness.Fresh(withServer: true);
		// Another user exists on the server before the player, so the edited profile can later be
		// read from that user's side.
		var jiro = Social.User("じろう");
		var me = Social.Farm();
		Social.Click("Header/IconImageObject");
		// The six fields of a fresh player's own profile, compared in order with the texts shown.
		Assert.Equal(new[] { "たろう", Social.Code(me), "たった今", "北海道 壱 初級", "0", "-" }, new[] { "userName", "userCodeText", "lastLogin", "reachedStage", "totalScore", "pointRank" }.Select(Shown));
		// The player's own profile hides the friend-state button.
		Assert.False(Harness.Shown(P + "friendStateImage"));

		Social.Click(P + "EditNameButton");
		Social.Type("EditPopup(Clone)/InputFieldName", "はなこ");
		Social.Click("決定");
		Assert.Equal("ユーザー名を「はなこ」に変更します。\nよろしいですか？", Social.Popup());
		Social.Click("はい");
		Social.Click(P + "EditGreetingButton");
		Social.Type("EditPopupGreetingMessage(Clone)/InputField", "よろしくね");
		Social.Click("決定");
		Social.Click(P + "userImage");
		// Picks the icon list entry whose sprite is PXX00002 and clicks it directly, since no
		// label or fixed path names it.
		Assert.True(EngineHost.Click(Object.FindObjectsOfType<Image>().First(i => i.name == "IconImagePrafab(Clone)" && i.sprite.name == "PXX00002").gameObject));
		Social.Click("決定");

		var save = LocalSaveManager.GetData<LocalSaveUser>();
		Assert.Equal(("はなこ", "PXX00002"), (save.UserName, save.IconId));
		Assert.Equal("はなこ", Social.Header().nameTextObject.GetComponent<Text>().text);
		Assert.Equal("PXX00002", Social.Header().IconImageObject.GetComponent<Image>().sprite.name);
		Assert.Equal(("はなこ", "よろしくね", "PXX00002"), (Shown("userName"), Shown("greetingMessage"), EngineHost.Find(P + "userImage").GetComponent<Image>().sprite.name));
		// Action 3 from jiro's phone with the player's code returns the edited user_info, which
		// shows the edits reached the server.
		var seen = Social.As(jiro, "3", me)["user_info"];
		Assert.Equal(("はなこ", "よろしくね", "PXX00002"), ((string)seen["user_name"], (string)seen["greeting_message"], (string)seen["icon_image"]));
		Social.Click(P + "Close");
		Assert.False(Harness.Shown(P));
		// Closing the last popup clears the sub-window flag.
		Assert.False(Social.SubWindow());
	}

	static void OpenProfileOf(string name)
	{
		Assert.True(EngineHost.Click(Object.FindObjectsOfType<RankingItemPrefab>().First(r => r.userName.text == name).gameObject));
		EngineHost.Step(30);
	}

	/// <summary>
	/// friend_kind as the server reports it to from about to: 3 while to's request to from is
	/// waiting, 1 once a request is approved, 0 when nothing is pending, as the tests below assert.
	/// </summary>
	static int Kind(JObject from, JObject to) => (int)Social.As(from, "3", to)["friend_kind"];

	[Fact]
	public void FriendStateButtonRequestsCancelsAndRemoves()
	{
		var server = Harness.Fresh(withServer: true);
		// jiro registers with the server clock set three days back, so the player later sees his
		// last login as three days ago; the clock is then set back to the present.
		server.Now = () => System.DateTime.Now.AddDays(-3);
		var jiro = Social.User("じろう");
		server.Now = () => System.DateTime.Now;
		var me = Social.Farm();
		RankingTests.OpenRanking();
		OpenProfileOf("じろう");
		Assert.Equal(("じろう", "3日前"), (Shown("userName"), Shown("lastLogin")));
		Assert.False(Harness.Shown(P + "EditNameButton"));
		// A stranger's profile offers the request sprite and has no name edit.
		Assert.Equal("RequestFriendState", StateSprite());

		Social.Click(P + "friendStateImage");
		Assert.Equal("友達申請をします。\nよろしいですか？", Social.Popup());
		Social.Click("はい");
		Assert.Equal("友達申請を送りました。", Social.Popup());
		Assert.Equal((3, "CancelFriendState"), (Kind(jiro, me), StateSprite()));
		Social.Click("閉じる");
		Social.Click(P + "friendStateImage");
		Social.Click("はい");
		Assert.Equal("友達申請を取り消しました。", Social.Popup());
		Assert.Equal(0, Kind(jiro, me));
		Social.Click("閉じる");

		// The friendship is made on the server while the profile is open; closing and reopening
		// the profile reads the new state.
		Social.Befriend(me, jiro);
		Social.Click(P + "Close");
		Assert.False(Harness.Shown(P));
		// The ranking popup is still open under the profile, so the sub-window flag stays set.
		Assert.True(Social.SubWindow());
		OpenProfileOf("じろう");
		Assert.Equal("BreachFriendState", StateSprite());
		Social.Click(P + "friendStateImage");
		Social.Click("はい");
		Assert.Equal("友達状態を解除しました。", Social.Popup());
		Assert.Equal(0, Kind(jiro, me));
	}

	[Fact]
	public void SearchByIdApprovesOrRefusesARequestAndReportsAnUnknownId()
	{
		Harness.Fresh(withServer: true);
		var jiro = Social.User("じろう");
		var saburo = Social.User("さぶろう");
		var me = Social.Farm();
		// Both users send the player a request before the ranking opens.
		Social.As(jiro, "5", me);
		Social.As(saburo, "5", me);
		RankingTests.OpenRanking();
		// Each pass searches for one sender by user code and answers with the given button; Permit
		// leaves kind 1 and Refuse leaves 0.
		foreach (var (who, button, done, kind) in new[] { (jiro, "Permit", "友達申請を承諾しました。", 1), (saburo, "Refuse", "友達申請を拒否しました。", 0) })
		{
			Social.Type("RankingPopupView(Clone)/IDText", Social.Code(who));
			Social.Click("RankingPopupView(Clone)/SearchButton");
			Assert.Equal(Social.Code(who), Shown("userCodeText"));
			Social.Click(P + "friendStateTo/" + button);
			Social.Click("はい");
			Assert.Equal(done, Social.Popup());
			Assert.Equal(kind, Kind(who, me));
			Social.Click("閉じる");
			Social.Click(P + "Close");
		}
		// After both answers, the player's login reply has no waiting request left.
		Assert.Empty(Social.As(me, "4")["friend_approval_wating_list"]);

		// An unknown code gives a message and opens no profile.
		Social.Type("RankingPopupView(Clone)/IDText", "ZZZZZZZZZZ");
		Social.Click("RankingPopupView(Clone)/SearchButton");
		Assert.Equal("入力されたユーザIDは存在しません。", Social.Popup());
		Assert.False(Harness.Shown(P));
	}

	[Fact]
	public void NameAndGreetingRulesAndLineShareAnswers()
	{
		Harness.Fresh(withServer: true);
		Social.Farm();
		Social.Click("Header/IconImageObject");
		// Opens the name editor, types the text and confirms; which popup follows depends on the
		// text.
		void Name(string typed)
		{
			Social.Click(P + "EditNameButton");
			Social.Type("EditPopup(Clone)/InputFieldName", typed);
			Social.Click("決定");
		}
		Name("");
		Assert.Equal("ユーザ名を入力してください。", Social.Popup());
		Social.Click("閉じる");
		// Eleven characters: the 10-character limit is reported only after the confirmation, and
		// the saved name stays unchanged.
		Name("あいうえおかきくけこさ");
		Social.Click("はい");
		Assert.Equal("ユーザ名は10文字までです。", Social.Popup());
		Social.Click("閉じる");
		Assert.Equal("たろう", LocalSaveManager.GetData<LocalSaveUser>().UserName);
		// A name with a symbol first asks with a note, and confirming saves the name with the
		// symbol removed.
		Name("★じろう");
		Assert.StartsWith("※使用できない文字や記号、空白は取り除かれます。", Social.Popup());
		Social.Click("はい");
		Assert.Equal("じろう", LocalSaveManager.GetData<LocalSaveUser>().UserName);

		Social.Click(P + "EditGreetingButton");
		// 33 characters, one over the greeting limit; after the error the greeting stays empty.
		Social.Type("EditPopupGreetingMessage(Clone)/InputField", new string('あ', 33));
		Social.Click("決定");
		Assert.Equal("一言は最大32文字まで入力可能です。", Social.Popup());
		Social.Click("閉じる");
		Assert.Equal("", Shown("greetingMessage"));

		// LineAnswer is static and Harness.Fresh does not reset it, so the finally block puts back
		// SUCCEEDED for later tests.
		try
		{
			// Each answer of the sharing call leads to its own error popup.
			foreach (var (answer, message) in new[] { (SWorker.SocialWorkerResult.NO_APPLICATIONS, "アプリがインストルされていないため、投稿することができません。"), (SWorker.SocialWorkerResult.ERROR, "SNS投稿に失敗しました。") })
			{
				SWorker.SocialWorker.LineAnswer = answer;
				Social.Click(P + "SnsButton");
				Assert.Equal(message, Social.Popup());
				Social.Click("閉じる");
			}
		}
		finally { SWorker.SocialWorker.LineAnswer = SWorker.SocialWorkerResult.SUCCEEDED; }
	}
}

public class FriendRequestTests
{
	const string W = "FriendRequestPopUpView(Clone)/";

	/// <summary>
	/// First throws when no bar shows that name.
	/// </summary>
	static GameObject Bar(string name) => Object.FindObjectsOfType<FriendRequestBar>().First(b => b.transform.Find("UserName").GetComponent<Text>().text == name).gameObject;
	/// <summary>
	/// Names of all shown bars, sorted so the order FindObjectsOfType returns does not matter.
	/// </summary>
	static string[] Bars() => Object.FindObjectsOfType<FriendRequestBar>().Select(b => b.transform.Find("UserName").GetComponent<Text>().text).OrderBy(n => n).ToArray();
	static void Press(string name, string button) { Assert.True(EngineHost.Click(Bar(name).transform.Find(button).gameObject)); EngineHost.Step(30); }

	[Fact]
	public void J26_RequestWindowApprovesDeniesAndCancels()
	{
		Harness.Fresh(withServer: true);
		var jiro = Social.User("じろう");
		var saburo = Social.User("さぶろう");
		var shiro = Social.User("しろう");
		var me = Harness.NewUser("たろう");
		// Two incoming requests and one outgoing request, all made before the player enters the
		// farm.
		Social.As(jiro, "5", me);
		Social.As(saburo, "5", me);
		Social.As(me, "5", shiro);
		Social.Farm(me);
		// The badge counts only the two incoming requests.
		Assert.Equal("2", Social.Text("Canvas/UIManager/FriendRequest/Text"));

		Social.Click("Canvas/UIManager/FriendRequest");
		Assert.Equal("友達依頼一覧", Social.Text(W + "TabTitle"));
		// The window opens on the outgoing tab; the notice tab lists the incoming ones.
		Assert.Equal(new[] { "しろう" }, Bars());
		Social.Click(W + "FriendNoticeTabButton");
		Assert.Equal("友達通知一覧", Social.Text(W + "TabTitle"));
		Assert.Equal(new[] { "さぶろう", "じろう" }, Bars());

		Press("じろう", "IconBack/Icon");
		Assert.Equal("じろう", Social.Text("FriendProfilePopupView(Clone)/userName"));
		Social.Click("FriendProfilePopupView(Clone)/Close");
		// The request window is still open, so the flag stays on.
		Assert.True(Social.SubWindow());

		Press("じろう", "ApprovalButton");
		Assert.Equal("このフレンド申請を承認しますか？", Social.Popup());
		Social.Click("はい");
		Assert.Equal("フレンド申請を承認しました。", Social.Popup());
		Social.Click("とじる");
		Assert.Equal(new[] { "さぶろう" }, Bars());
		// Approving one request lowers the badge to 1.
		Assert.Equal("1", Social.Text("Canvas/UIManager/FriendRequest/Text"));
		Press("さぶろう", "DenialButton");
		Social.Click("はい");
		Assert.Equal("フレンド申請を拒否しました。", Social.Popup());
		Social.Click("とじる");
		Assert.Empty(Bars());
		Assert.Equal("お知らせはありません。", Social.Text(W + "NoRequestMessage"));
		// With nothing left, the badge text is hidden.
		Assert.False(Harness.Shown("Canvas/UIManager/FriendRequest/Text"));

		Social.Click(W + "FriendRequestTabButton");
		Press("しろう", "FriendRequestCancelButton");
		Social.Click("はい");
		Assert.Equal("フレンド申請を取り消しました。", Social.Popup());
		Social.Click("とじる");
		Assert.Empty(Bars());

		var login = Social.As(me, "4");
		// On the server only jiro ended up as a friend, and both request lists are empty.
		Assert.Equal(new[] { Social.Code(jiro) }, Social.As(me, "3")["friend_list"].Select(f => (string)f["user_code"]));
		Assert.Empty(login["friend_request_list"]);
		Assert.Empty(login["friend_approval_wating_list"]);
		Social.Click(W + "CloseButton");
		Assert.False(Harness.Shown(W));
		Assert.False(Social.SubWindow());
	}
}
