/*
 * Tests the farm's news box, present box and daily login bonus through the UI, the save and the
 * test server. Menus.Farm sets up a logged-in player on the FARM scene, optionally running a
 * server setup first, and Menus.Reload reads the save back so that asserts see what was stored.
 * The present helpers talk to the server directly, through numbered actions, to create another
 * sender, send gifts and list what the server still holds. Shifting the server clock through
 * server.Now simulates later days for expiry, the news refresh and the login bonus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class NewsTests
{
	/// <summary>
	/// Content parent of the news bars; each news item becomes a MessageBar2(Clone) child.
	/// </summary>
	const string Bars = "MessagePopUpView/Mask/ContentPanel/ScrollView/Content";

	[Fact]
	public void J29_NewsBoxListsTheLoginNewsAndOpeningOneMarksItReadAndSaves()
	{
		Menus.Farm();
		// The counter shows the number of unread news items; the login delivers one.
		Assert.Equal("1", Menus.Text("Canvas/UIManager/MessageBox/Text"));
		Menus.Tap("Canvas/UIManager/MessageBox");
		var bar = Bars + "/MessageBar2(Clone)";
		Assert.Equal("お知らせ", Menus.Text(bar + "/Title"));
		var from = DateTime.Parse(FarmAPIManager.messageList[0].period_from);
		// Expected format: for a period_from of 2026-03-01 10:00:00 this gives "2026年3月01日
		// 10時00分", with an unpadded month and hour, a two-digit day and minute, and two spaces
		// between the date and the time.
		Assert.Equal($"{from.Year}年{from.Month}月{from:dd}日  {from.Hour}時{from:mm}分", Menus.Text(bar + "/ReceivedDate"));
		Assert.True(Harness.Shown(bar + "/UnreadIcon"));

		Menus.Tap(bar);
		Assert.Equal("サービスを開始しました。", Menus.Text("MessageDetailPopUpView/Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText"));
		Assert.False(Harness.Shown(bar + "/UnreadIcon"));
		Assert.False(Harness.Shown("Canvas/UIManager/MessageBox/Text"));
		Menus.Reload();
		// After the reload the saved read list holds exactly news 1, so opening the news persisted
		// the read mark.
		Assert.Equal(new[] { 1 }, LocalSaveManager.GetData<LocalSaveMessage>().readedIdList);
		Menus.Tap("MessageDetailPopUpView/closeButtonView");
		Menus.Tap("MessagePopUpView/Mask/ContentPanel/CloseButton");
		// Closing both popups must also clear SceneCommon's sub-window flag, or later taps on the
		// farm would stay blocked.
		Assert.False(Harness.Shown("MessagePopUpView") || Object.FindObjectOfType<SceneCommon>().GetSubWindowActiveFlag());
	}

	[Fact]
	public void NewsAreListedNewestFirstAndWithNoNewsTheBoxSaysSoAndForgetsOldReadMarks()
	{
		var server = Menus.Farm();
		var box = GameObject.Find("Canvas/UIManager/MessageBox").GetComponent<MessageBoxPopUp>();
		// the login's news as FarmAPIManager hands them over: out of date order, news 1 already read
		LocalSaveManager.GetData<LocalSaveMessage>().readedIdList.Add(1);
		foreach (var (id, day) in new[] { (2, "2026-03-01 10:00:00"), (3, "2026-05-01 10:00:00") })
			FarmAPIManager.messageList.Add(new MessageItemBase { news_id = id, news_title = "news" + id, period_from = day });
		// The same steps the box takes for a login's list: take it in, sort it by date, then
		// recount the unread items. With news 1 already read, only news 2 and news 3 count, hence
		// "2".
		box.ReceptionServerMessage();
		box.SortDate();
		box.UpdateMessageCounter();
		Assert.Equal("2", Menus.Text("Canvas/UIManager/MessageBox/Text"));
		Menus.Tap("Canvas/UIManager/MessageBox");
		var bars = GameObject.Find(Bars).transform.Cast<Transform>().ToList();
		// Newest first: the login's news leads, then news3 (May) comes before news2 (March).
		Assert.Equal(new[] { "お知らせ", "news3", "news2" }, bars.Select(b => b.Find("Title").GetComponent<Text>().text));
		// Only news 1 carries a read mark, so its bar alone hides the unread icon.
		Assert.Equal(new[] { false, true, true }, bars.Select(b => b.Find("UnreadIcon").gameObject.activeSelf));
		Menus.Tap("MessagePopUpView/Mask/ContentPanel/CloseButton");

		// a month later the server sends no news
		server.Now = () => DateTime.Now.AddDays(31);
		// The day change brings up the login bonus popup, which must be closed before the box can
		// be tapped.
		Harness.Load("FARM", 250);
		PlayerHost.Click("LoginBonusPopUp(Clone)/BackPanel/CloseButton");
		EngineHost.Step(30);
		Assert.False(Harness.Shown("Canvas/UIManager/MessageBox/Text"));
		Menus.Tap("Canvas/UIManager/MessageBox");
		Assert.Equal("お知らせはありません。", Menus.Text("MessagePopUpView/Mask/ContentPanel/NoMessageText"));
		Assert.Empty(GameObject.Find(Bars).transform.Cast<Transform>());
		Menus.Reload();
		// Once the server sends no news, the saved read ids are emptied rather than kept.
		Assert.Empty(LocalSaveManager.GetData<LocalSaveMessage>().readedIdList);
	}
}

public class PresentTests
{
	/// <summary>
	/// The popup object's name repeats PopUpView, and the path must match it exactly.
	/// </summary>
	const string Box = "PresentPopUpViewPopUpView/Mask/ContentPanel/";

	static string Me() => LocalSaveManager.GetData<LocalSaveUser>().UserCode;

	/// <summary>Another player sends the item as a gift (action 18).</summary>
	static void Gift(string item, int count)
	{
		// Action 1 registers a new user; the reply's user_id and auth_code sign that user's gift
		// request.
		var other = Harness.Post(new Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = "はなこ" });
		Harness.Post(new Dictionary<string, string> { ["action_id"] = "18", ["user_id"] = (string)other["user_id"], ["auth_code"] = (string)other["auth_code"],
			["friend_user_code"] = Me(), ["item_id"] = item, ["item_count"] = count.ToString() });
	}

	/// <summary>The present ids the server still holds for the player (a login, action 4).</summary>
	static IEnumerable<string> OnServer()
	{
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		// A login reply lists the presents still waiting on the server; only their item ids are
		// returned.
		var login = Harness.Post(new Dictionary<string, string> { ["action_id"] = "4", ["user_id"] = user.UserId.ToString(), ["auth_code"] = user.AuthCode });
		return login["present_list"].Select(p => (string)p["item_id"]);
	}

	/// <summary>A farm spirit's gift, handed to the present box as the spirit's gift button does (Event_AddPresent).</summary>
	static void SpiritGift(string item, int count, DateTime limit)
	{
		// The object gets a Button so that EngineHost.Click can press it. One step lets the new
		// components start before the click.
		var go = new GameObject("Gift", typeof(Button));
		go.AddComponent<Event_AddPresent>().SetAddItem(new PresentItemBase { item_id = item, item_count = count, receive_limit = limit.ToString(), isCharacterPresent = true });
		EngineHost.Step();
		Assert.True(EngineHost.Click(go));
	}

	static List<Transform> Bars() => GameObject.Find(Box + "ScrollView/Content").transform.Cast<Transform>().ToList();

	static string Bar(Transform bar, string part) => bar.Find(part).GetComponent<Text>().text;

	static int Amount(string item) => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[item];

	[Fact]
	public void J27_PresentBoxListsServerAndSpiritPresentsClaimsOneThenAllAndSaves()
	{
		Menus.Farm(s => Gift("IBE00002", 5));
		SpiritGift("IBE00003", 7, DateTime.Now.AddDays(3));
		// Three presents are waiting: the login bonus, the gift from the other player, and the
		// spirit's gift.
		Assert.Equal("3", Menus.Text("Canvas/UIManager/PresentBox/Text"));
		Menus.Tap("Canvas/UIManager/PresentBox");
		var bars = Bars();
		// Both sides are sorted because only the set of kinds is checked, not the bar order.
		Assert.Equal(new[] { "ログインボーナス", "はなこさんから", "精霊から" }.OrderBy(k => k), bars.Select(b => Bar(b, "PresentKind")).OrderBy(k => k));
		var spirit = bars.Single(b => Bar(b, "PresentKind") == "精霊から");
		Assert.Equal("珈琲豆が届いたよ！", Bar(spirit, "PresentName"));
		Assert.Equal("×7", Bar(spirit, "PresentAmount"));
		// The limit is three days ahead minus the seconds already spent, so fewer than three whole
		// days remain and the bar shows 2.
		Assert.Equal("あと2日", Bar(spirit, "ReceivedDate"));
		Assert.Equal("あと6日", Bar(bars.Single(b => Bar(b, "PresentKind") == "はなこさんから"), "ReceivedDate"));

		// one: a spirit present is granted on the phone
		Assert.True(EngineHost.Click(spirit.gameObject));
		EngineHost.Step(30);
		Menus.Tap("はい"); Menus.Tap("とじる");
		// Claiming the spirit present adds its 7 to IBE00003, and the header's coffee text shows
		// the same total.
		Assert.Equal(2007, Amount("IBE00003"));
		Assert.Equal("2007", Menus.Text("Header/coffeeAmountTextObject"));
		Assert.Equal(2, Bars().Count);
		Assert.Equal("2", Menus.Text("Canvas/UIManager/PresentBox/Text"));
		// all: both server presents in one claim (action 19 with the joined ids)
		Menus.Tap(Box + "AllReceiveButton");
		Menus.Tap("はい");
		Assert.Empty(OnServer());
		Assert.Empty(Bars());
		Assert.Equal("贈り物はありません。", Menus.Text(Box + "NoPresentMessage"));
		Assert.False(GameObject.Find(Box + "AllReceiveButton").GetComponent<Button>().interactable);
		Menus.Reload();
		// Read back from the save: IBE00002 holds the gifted 5 on top of the player's stock, and
		// IBE00003 keeps the earlier 7.
		Assert.Equal((10400, 2005, 2007), (Amount("IBE00001"), Amount("IBE00002"), Amount("IBE00003")));
		// The spirit present lives only in the local save, and claiming it removes it from there.
		Assert.Empty(LocalSaveManager.GetData<LocalSavePresent>().localPresentList);
	}

	[Fact]
	public void ClaimingRemovesTheClaimedPresentOnlyAndItStaysGoneWhenAnExpiryRebuildsTheBox()
	{
		Menus.Farm(s => Gift("IGU00002", 1));
		SpiritGift("IBE00001", 50, DateTime.Now.AddDays(2));
		SpiritGift("IBE00001", 80, DateTime.Now.AddDays(4));
		var soon = DateTime.Now.AddSeconds(3);
		SpiritGift("IBE00002", 1, soon);
		Menus.Tap("Canvas/UIManager/PresentBox");
		Assert.True(EngineHost.Click(Bars().Single(b => Bar(b, "PresentAmount") == "×50").gameObject));
		EngineHost.Step(30);
		Menus.Tap("はい"); Menus.Tap("とじる");
		// Only the ×50 entry is gone; the other two spirit presents keep their order.
		Assert.Equal(new[] { 80, 1 }, LocalSaveManager.GetData<LocalSavePresent>().localPresentList.Select(p => p.item_count));
		Assert.True(EngineHost.Click(Bars().Single(b => Bar(b, "PresentKind") == "はなこさんから").gameObject));
		EngineHost.Step(30);
		Menus.Tap("はい"); Menus.Tap("とじる");
		// The other player's single IGU00002 is added, which brings the amount to 3.
		Assert.Equal(3, Amount("IGU00002"));
		Assert.DoesNotContain("IGU00002", OnServer());
		// the spirit's short-lived present runs out: the box is built anew from what is left
		Assert.Equal(3, Bars().Count);
		// Sleeps until the short limit has passed, plus 100 ms; Math.Max keeps the sleep at zero
		// if the limit has already passed.
		System.Threading.Thread.Sleep((int)Math.Max(0, (soon - DateTime.Now).TotalMilliseconds) + 100);
		EngineHost.Step(40);
		// Sorted as strings, "×100" comes before "×80" because '1' precedes '8'. The login bonus
		// and the ×80 present remain, and neither claimed present comes back.
		Assert.Equal(new[] { "×100", "×80" }, Bars().Select(b => Bar(b, "PresentAmount")).OrderBy(a => a));
		Assert.Equal("2", Menus.Text("Canvas/UIManager/PresentBox/Text"));
	}

	[Fact]
	public void ClaimsWithoutRoomAreRefusedAndPresentsPastTheirLimitAreDropped()
	{
		Menus.Farm(server =>
		{
			Gift("IGU00002", 1);
			// Set inside the setup callback, so the farm loads with 999 already held and claiming
			// one more must be refused.
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00002"] = 999;
			LocalSaveManager.Save();
			// the server's clock is a week behind: what it gives now is past its limit on the phone
			server.Now = () => DateTime.Now.AddDays(-8);
			Gift("IBE00002", 5);
		});
		Assert.Equal("1", Menus.Text("Canvas/UIManager/PresentBox/Text"));
		Menus.Tap("Canvas/UIManager/PresentBox");
		Assert.Equal("はなこさんから", Bar(Bars().Single(), "PresentKind"));
		Menus.Tap(Box + "AllReceiveButton");
		Menus.Tap("はい");
		Assert.True(Harness.Shown("PopUpView(Clone)"));
		Assert.Contains(Object.FindObjectsOfType<PopUpMenu>(), p => p.messageView.GetComponent<Text>().text == "持ち物が多すぎます！\nこれ以上受け取れません！");
		Assert.Equal(999, Amount("IGU00002"));
		// A refused claim leaves the present on the server and in the box.
		Assert.Contains("IGU00002", OnServer());
		Assert.Single(Bars());
	}
}

public class LoginBonusTests
{
	/// <summary>
	/// The day number is appended to this prefix, giving paths such as Day1 and Day2.
	/// </summary>
	const string Popup = "LoginBonusPopUp(Clone)/BackPanel/Item/Day";

	/// <summary>
	/// A day counts as stamped when its AlreadyMark is shown.
	/// </summary>
	static bool Stamped(int day) => Harness.Shown(Popup + day + "/AlreadyMark");

	/// <summary>
	/// Reloads the save first, so that each call reads what was actually stored.
	/// </summary>
	static LocalSavePresent Saved() { Menus.Reload(); return LocalSaveManager.GetData<LocalSavePresent>(); }

	[Fact]
	public void J28_FirstLoginOfTheDayStampsTheBonusSavesItAndTheButtonReplaysIt()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("たろう");
		TutorialManager.EndTutorialStep();
		Harness.Load("FARM", 250);
		Assert.True(Stamped(1));
		Assert.False(Stamped(2));
		Assert.Same(ItemDataMaster.SearchItem("IBE00001").getIcon(), GameObject.Find(Popup + "1/ItemImage").GetComponent<Image>().sprite);
		// On the first day the saved login_days is still 0.
		Assert.Equal(0, Saved().loginBonusData.login_days);
		Assert.Equal(new[] { ("IBE00001", 100) }, Saved().loginBonusList.Select(b => (b.item_id, b.item_count)));
		Menus.Tap("LoginBonusPopUp(Clone)/BackPanel/CloseButton");
		Assert.False(Harness.Shown("LoginBonusPopUp(Clone)"));
		Assert.False(Object.FindObjectOfType<SceneCommon>().GetSubWindowActiveFlag());

		// The farm's button replays the bonus popup with the same stamp.
		Assert.True(PlayerHost.Click("Canvas/UIManager/LoginBonusButton"));
		EngineHost.Step(250);
		Assert.True(Stamped(1));
	}

	[Fact]
	public void EachNewDayAddsAStampTheSameDayShowsNoneAndTheEighthDayStartsAgain()
	{
		var server = Menus.Farm();
		// Each pass moves the server clock d − 1 days ahead and reloads the farm. The copy d is
		// needed because the lambda would otherwise see the loop variable's final value.
		for (int day = 2; day <= 8; day++)
		{
			int d = day;
			server.Now = () => DateTime.Now.AddDays(d - 1);
			Harness.Load("FARM", 250);
			// The saved list grows by one each day up to seven; the eighth day starts a fresh list
			// of one.
			Assert.Equal(day == 8 ? 1 : day, Saved().loginBonusList.Count);
			if (day == 2) Assert.True(Stamped(1) && Stamped(2) && !Stamped(3));
			// Only day 2 goes on to check the replay; the other days just check the count.
			if (day != 2) continue;
			Assert.Same(ItemDataMaster.SearchItem("IBE00002").getIcon(), GameObject.Find(Popup + "2/ItemImage").GetComponent<Image>().sprite);
			// back on the farm the same day, the button replays day 2, day 1's stamp too
			Menus.Tap("LoginBonusPopUp(Clone)/BackPanel/CloseButton");
			Harness.Load("FARM", 250);
			Menus.Tap("Canvas/UIManager/LoginBonusButton");
			EngineHost.Step(250);
			Assert.True(Stamped(1) && Stamped(2) && !Stamped(3));
		}
		// The loop leaves the popup from day 8, where only day 1 of the new cycle is stamped.
		Assert.True(Stamped(1) && !Stamped(2));
		Harness.Load("FARM", 250);
		// A second load on the same day shows no bonus, and the list stays at one entry.
		Assert.False(Harness.Shown("LoginBonusPopUp(Clone)"));
		Assert.Single(Saved().loginBonusList);
	}
}
