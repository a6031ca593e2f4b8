using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Social;

public class RankingTests
{
	/// <summary>
	/// The popup is a clone at the root of the hierarchy, so every path starts with its name.
	/// </summary>
	const string View = "RankingPopupView(Clone)/";

	static RankingItemPrefab[] Rows(string list) => EngineHost.Find(View + list).GetComponentsInChildren<RankingItemPrefab>();
	static string Row(RankingItemPrefab r) => r.rank.text + " " + r.userName.text + " " + r.score.text;
	static RankingItemPrefab Friend(string name) => Rows("friendScrollRect/friendRankingList").First(r => r.userName.text == name);
	static string GiftShown(string name) => Friend(name).transform.Find("Gift").GetComponent<Image>().sprite.name;
	/// <summary>
	/// Counts entries of present_list whose item_id is IGU00001 in the answer to action "4" for
	/// that user.
	/// </summary>
	static int Gifts(Newtonsoft.Json.Linq.JObject user) => As(user, "4")["present_list"].Count(p => (string)p["item_id"] == "IGU00001");

	public static void OpenRanking(int frames = 30)
	{
		// The board's world position is projected to the screen and tapped there. The default 30
		// frames leave time for the server's answer; one test passes 1 so that it can close the
		// popup before the answer arrives.
		var at = Camera.main.WorldToScreenPoint(GameObject.Find("SceneObjects/RankingBoard").transform.position);
		EngineHost.Tap(at.x, at.y);
		EngineHost.Step(frames);
	}

	[Fact]
	public void J24_RankingBoardShowsTheTabsAndSendsAFriendOneGift()
	{
		Harness.Fresh(withServer: true);
		var jiro = User("じろう");
		As(jiro, "11", "stage_id", "AST01002", "clear_flg", "true");
		var me = Farm();
		Befriend(me, jiro);
		OpenRanking();

		var top = Rows("scrollRect/rankingList");
		// じろう holds the only cleared stage, so he ranks first with 120 and たろう is listed unranked
		// as "-" with 0.
		Assert.Equal(new[] { "1位 じろう 120", "- たろう 0" }, top.Select(Row));
		Assert.Equal("MedalGold", top[0].Medal.sprite.name);
		Assert.Equal(Color.clear, top[1].Medal.color);
		Assert.Equal("PXX00001", top[0].userIcon.sprite.name);
		Assert.StartsWith("開催期間 ", Text(View + "rankingPiriodText"));

		Click(View + "RankingTypeButtons/myRanking");
		Assert.Equal(Color.red, top[1].transform.Find("Background").GetComponent<Image>().color);
		Assert.Equal(0f, EngineHost.Find(View + "scrollRect").GetComponent<ScrollRect>().verticalNormalizedPosition);

		Click(View + "RankingTypeButtons/friendRanking");
		Assert.False(Harness.Shown(View + "scrollRect"));
		Assert.Equal("GiftON", GiftShown("じろう"));
		// The gift is pressed twice, yet the friend must receive exactly one; the icon turns to
		// GiftOFF and the local GiftList keeps his code.
		Click(View + "friendScrollRect/friendRankingList/FriendRankingItem(Clone)/Gift", 5);
		Click(View + "friendScrollRect/friendRankingList/FriendRankingItem(Clone)/Gift", 5);
		Assert.Equal(1, Gifts(jiro));
		Assert.Equal("GiftOFF", GiftShown("じろう"));
		Assert.True(LocalSaveManager.GetData<LocalSaveGift>().GiftList.ContainsKey(Code(jiro)));

		Click(View + "RewardButton");
		Assert.Equal("前回のランキングには参加していません。", Text("RewardPopupView(Clone)/uiNotJoin_Text"));
		Assert.Equal(new[] { "1～1位", "2～3位", "4～10位", "11～100位" }, EngineHost.Objects.Where(g => g.name == "Ranking_From").Select(g => g.GetComponent<Text>().text));
		Click("RewardPopupView(Clone)/closeButtonView");
		Assert.False(Harness.Shown("RewardPopupView(Clone)"));

		Click(View + "HelpButton");
		Assert.Contains("ランキングについて", Text("MessageDetailPopUpView/Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText"));
		Click("MessageDetailPopUpView/closeButtonView");
		Click(View + "CloseButton");
		Assert.False(Harness.Shown("RankingPopupView(Clone)"));
	}

	[Fact]
	public void AGiftSentOverADayAgoCanBeSentAgainButNotOneSentToday()
	{
		Harness.Fresh(withServer: true);
		var jiro = User("じろう");
		var saburo = User("さぶろう");
		var me = Farm();
		Befriend(me, jiro);
		Befriend(me, saburo);
		var sent = LocalSaveManager.GetData<LocalSaveGift>().GiftList;
		// Two days ago against one hour ago: only the older send may be repeated, so only じろう's
		// icon shows GiftON and only he receives a gift.
		sent[Code(jiro)] = DateTime.Now.AddDays(-2);
		sent[Code(saburo)] = DateTime.Now.AddHours(-1);
		LocalSaveManager.Save();
		OpenRanking();
		Click(View + "RankingTypeButtons/friendRanking");
		Assert.Equal(("GiftON", "GiftOFF"), (GiftShown("じろう"), GiftShown("さぶろう")));
		foreach (var name in new[] { "じろう", "さぶろう" }) EngineHost.Click(Friend(name).transform.Find("Gift").gameObject);
		EngineHost.Step(5);
		Assert.Equal((1, 0), (Gifts(jiro), Gifts(saburo)));
		Assert.Equal("GiftOFF", GiftShown("じろう"));
	}

	[Fact]
	public void FriendsTabListsMoreFriendsThanTheTopList()
	{
		Harness.Fresh(withServer: true);
		var me = Farm();
		for (int i = 0; i < 100; i++) Befriend(User("なかま" + i), me);
		OpenRanking();
		Click(View + "RankingTypeButtons/friendRanking");
		// 100 friends plus the player make 101 named rows; the rows with an empty name are left
		// out of the count.
		Assert.Equal(101, Rows("friendScrollRect/friendRankingList").Count(r => r.userName.text != ""));
		Assert.Empty(EngineHost.Errors.Where(e => e.Contains("NewRankingManager")));
	}

	[Fact]
	public void RankingPopupClosesBeforeItsAnswerAndBearsAFailedAnswerOrAnEmptyList()
	{
		var server = Harness.Fresh(withServer: true);
		Farm();
		OpenRanking(1);
		Click(View + "CloseButton");	// before the answer
		Assert.False(Harness.Shown("RankingPopupView(Clone)"));

		// The popup opens while the server answers as an old version. Afterwards callback is fed
		// empty lists directly, and switching tabs must raise no NewRankingManager error.
		server.OldVersion = true;
		OpenRanking();
		server.OldVersion = false;
		var ranking = UnityEngine.Object.FindObjectOfType<NewRankingManager>();
		var empty = new RankingClassAPIData[0];
		ranking.callback(new RankingAPIData.Response { bl_result = true, ranking_higher = empty, ranking_user_around = empty, ranking_friend = empty });	// a period's start
		ranking.SetMyRanking();	// its tab, under the version popup
		EngineHost.Step(30);
		Assert.Empty(EngineHost.Errors.Where(e => e.Contains("NewRankingManager")));
	}

	[Fact]
	public void RewardPopupShowsLastWeeksScoreRanksAndEarnedRewards()
	{
		var server = Harness.Fresh(withServer: true);
		// The server's clock is set back seven days for registration and the stage clear, so the
		// score of 120 falls in the previous week that the reward popup shows.
		server.Now = () => DateTime.Now.AddDays(-7);
		var me = Farm();
		As(me, "11", "stage_id", "AST01002", "clear_flg", "true");
		server.Now = () => DateTime.Now;
		OpenRanking();
		Click(View + "RewardButton");
		const string R = "RewardPopupView(Clone)/";
		Assert.Equal(("120", "1", "1"), (Text(R + "myScoreTextFrame/myScoreText"), Text(R + "topRankTextFrame/topRankText"), Text(R + "friendRankTextFrame/friendRankText")));
		Assert.Equal(new[] { "10", "1" }, EngineHost.Find(R + "uiRewardList_MineFrame/uiRewardList_Mine").GetComponentsInChildren<Text>().Select(t => t.text));
		Assert.False(Harness.Shown(R + "uiNotJoin_Text"));
	}
}
