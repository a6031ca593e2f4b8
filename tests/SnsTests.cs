/*
 * Checks the farm's SNS share bonus from end to end. Each test builds a server-backed user who is
 * past the tutorial. It taps the bird, presses a share button in its popup and reads the popup
 * text, the bean counts and the saved share time. Share outcomes are scripted through static
 * switches on CallSNS, FB and SocialWorker. Farm() must run before TapBird or Share, because both
 * look up objects in the farm scene.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using jp.co.sysator.snsplugin;
using SWorker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SnsTests
{
	static readonly string[] Beans = CommonConstants.GameConstantsIdItemSNSShareBonus;
	/// <summary>
	/// Adds up the amounts of every bonus bean id, so the check holds whichever bean the bonus
	/// happens to give.
	/// </summary>
	static int BeanTotal() => Beans.Sum(i => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[i]);
	/// <summary>
	/// Returns null when no PopUpMenu is open, which the tests use to assert that an outcome showed
	/// nothing.
	/// </summary>
	static string PopupText() => UnityEngine.Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).LastOrDefault();

	/// <summary>
	/// xUnit builds a new instance for each test, so this puts the static share switches back to a
	/// successful share before every test.
	/// </summary>
	public SnsTests() { CallSNS.Result = "1"; FB.ShareCancels = false; FB.ShareError = null; SocialWorker.LineAnswer = SocialWorkerResult.SUCCEEDED; }

	/// <summary>A logged-in player past the tutorial on the farm, the login bonus closed.</summary>
	static void Farm()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("さぶろう");
		TutorialManager.ChangeTutorialStep(TutorialStep.Finish);
		Harness.Load("FARM", 400);
		// The click must succeed, so a fresh login is expected to open the login bonus popup.
		Assert.True(PlayerHost.Click("LoginBonusPopUp(Clone)/BackPanel/CloseButton"));
		EngineHost.Step(30);
	}

	static void TapBird()
	{
		// The bird is a scene object rather than UI, so its world position is projected to screen
		// coordinates for the tap.
		var at = Camera.main.WorldToScreenPoint(GameObject.Find("SceneObjects/SNSCharacter").transform.position);
		EngineHost.Tap(at.x, at.y);
		EngineHost.Step(10);
	}

	/// <summary>Taps the SNS bird and presses a button of its popup.</summary>
	static void Share(string button)
	{
		TapBird();
		Assert.True(PlayerHost.Click("SNSPopUp(Clone)/BackPanel/" + button));
		EngineHost.Step(40);
	}

	[Fact]
	public void J32_TheSnsBirdSharesOnTwitterAndGivesTheDailyBeans()
	{
		Farm();
		int before = BeanTotal();
		TapBird();
		Assert.Equal("SNSでゲームをシェアして\n豆を手に入れよう！！(1日1回)", GameObject.Find("SNSPopUp(Clone)/BackPanel/TitleText").GetComponent<Text>().text);
		Assert.True(PlayerHost.Click("SNSPopUp(Clone)/BackPanel/TwitterButton"));
		EngineHost.Step(40);

		Assert.Equal("畑で豆を育てています。 https://example.com/ ", CallSNS.LastText);
		// The shared image is a copy of the streaming asset, written under the temporary cache
		// path.
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Twitter_Test.png")), File.ReadAllBytes(CallSNS.LastImagePath));
		Assert.StartsWith(Application.temporaryCachePath, CallSNS.LastImagePath);
		Assert.Matches("^シェアしました！\n(珈琲豆|小豆|大豆)を1000個手に入れました$", PopupText());
		Assert.Null(GameObject.Find("SNSPopUp(Clone)"));
		// Reset and Load read the save back from storage, so the bonus must have been persisted
		// and not only held in memory.
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		Assert.Equal(before + 1000, BeanTotal());
		Assert.True((DateTime.Now - LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime).TotalMinutes < 1);
	}

	[Fact]
	public void J32_CancelledFailedOrRepeatedSharesGiveNoBeans()
	{
		Farm();
		int before = BeanTotal();
		// Result "0" cancels silently, while "3" reports that the app is missing; neither gives
		// beans.
		CallSNS.Result = "0";
		Share("TwitterButton");
		Assert.Null(PopupText());
		CallSNS.Result = "3";
		Share("TwitterButton");
		Assert.Equal("アプリがインストールされていません。", PopupText());
		PlayerHost.Click("閉じる");
		FB.ShareError = "network";
		Share("FacebookButton");
		Assert.Equal("シェアに失敗しました。", PopupText());
		PlayerHost.Click("閉じる");
		FB.ShareCancels = true;
		FB.ShareError = null;
		Share("FacebookButton");
		Assert.Equal(before, BeanTotal());
		// A cancelled or failed share leaves the share time at its default, so a later share still
		// counts as the first one.
		Assert.Equal(default(DateTime), LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime);

		// one bonus a day: a share within 24 hours of the last bonus gives none
		LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime = DateTime.Now.AddHours(-23);
		// Set 23 hours back, the last bonus is still within the day: the share succeeds but its
		// message has no bean line.
		FB.ShareCancels = false;
		Share("FacebookButton");
		Assert.Equal("シェアしました！", PopupText());
		Assert.Equal(before, BeanTotal());
		PlayerHost.Click("閉じる");
		EngineHost.Step(10);
		// Set 25 hours back, the day has passed, so this share adds the 1000 beans.
		LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime = DateTime.Now.AddHours(-25);
		Share("FacebookButton");
		Assert.Equal(before + 1000, BeanTotal());
	}

	[Fact]
	public void J32_LineSharesTheFriendInviteFromTheProfile()
	{
		Farm();
		var code = LocalSaveManager.GetData<LocalSaveUser>().UserCode;
		NewFriendProfileManager.OpenProfilePopup(code);
		EngineHost.Step(30);
		var profile = UnityEngine.Object.FindObjectOfType<NewFriendProfileManager>();
		profile.OnClickLine();
		EngineHost.Step(30);
		// The invite text ends with the player's own user code.
		Assert.Equal("一緒に遊びましょう。\nhttps://example.com/\n\nフレンド登録してね。\nユーザーID：" + code, SocialWorker.LastMessage);
		Assert.Null(PopupText());
		// When LINE is reported missing, a message popup appears instead of a post.
		SocialWorker.LineAnswer = SocialWorkerResult.NO_APPLICATIONS;
		profile.OnClickLine();
		EngineHost.Step(30);
		Assert.Equal("アプリがインストルされていないため、投稿することができません。", PopupText());
	}
}
