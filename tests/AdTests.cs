/*
 * Drives the game through the engine host to check its ad flows: the movie spirit on the farm
 * gives beans only when the movie plays to the end, the rectangle ad appears on game over and
 * hides while the continue popup is up, and the native wide ad shows its title and image. Each
 * test builds a fresh logged-in player with Player and usually enters the farm with Farm. It then
 * checks popup text, saved data or the ad plugin's views.
 */
using System;
using System.Linq;
using IMobileSDK.Native.AOT;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests
{
	/// <summary>
	/// Sums the player's held amounts of every item id the movie reward can grant, so a reward in
	/// any of those beans raises the total.
	/// </summary>
	static int BeanTotal() => CommonConstants.GameConstantsIdItemBonusAdMovie.Sum(i => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[i]);
	static string PopupText() => UnityEngine.Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).LastOrDefault();

	/// <summary>A logged-in player past the tutorial with three spirits, so that one of them offers the movie.</summary>
	static void Player()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("しろう");
		TutorialManager.ChangeTutorialStep(TutorialStep.Finish);
		foreach (var id in new[] { "CSP00001", "CSP00002", "CSP00003" }) LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[id] = new LocalSaveSpirit.SpiritStatus(1, 0);
		LocalSaveManager.Save();
	}

	static void Farm()
	{
		Harness.Load("FARM", 400);
		// Entering the farm opens the login bonus popup, which is closed before the farm is used.
		PlayerHost.Click("LoginBonusPopUp(Clone)/BackPanel/CloseButton");
		EngineHost.Step(30);
	}

	/// <summary>Taps the movie spirit (as the farm does on a tap) and agrees to watch.</summary>
	static void WatchMovie()
	{
		UnityEngine.Object.FindObjectOfType<FarmChara_Motion_Movie>().Tapped();
		EngineHost.Step(5);
		Assert.Equal("動画を見て豆を手に入れますか？", PopupText());
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(60);
	}

	[Fact]
	public void J33_TheMovieSpiritsAdWatchedToTheEndGivesBeans()
	{
		Player();
		Farm();
		int before = BeanTotal();
		WatchMovie();
		Assert.Matches("^(珈琲豆|小豆|大豆)を500個手に入れました。$", PopupText());
		// Reset then Load rereads the saved data, so the check proves the beans were written to
		// the save and not only held in memory.
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		Assert.Equal(before + 500, BeanTotal());
		Assert.True((DateTime.Now - LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime).TotalMinutes < 1);
	}

	[Fact]
	public void MovieRewardOnlyWhenNotSkippedAndOnceAfterReturningToTheFarm()
	{
		Player();
		Farm();
		int before = BeanTotal();
		// With skipping on, watching gives no beans, yet the watch time is still stored; clearing
		// that time afterwards lets a second watch pay out.
		Maio.Skips = true;
		WatchMovie();
		Assert.Equal(before, BeanTotal());
		Assert.NotEqual(default(DateTime), LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime);

		LocalSaveManager.GetData<LocalSaveField>().lastWatchMovieTime = default(DateTime);
		LocalSaveManager.Save();
		Farm();
		WatchMovie();
		Assert.Equal(before + 500, BeanTotal());
	}

	[Fact]
	public void J33_GameOverShowsTheRectangleAdHiddenWhileTheContinuePopupIsUp()
	{
		Player();
		IMobileSdkAdsUnityPlugin.Views.Clear();
		Harness.Load("ACTION", 30);
		Assert.Empty(IMobileSdkAdsUnityPlugin.Views);
		var battle = UnityEngine.Object.FindObjectOfType<ActionGameManager>();
		battle.GameOver();
		EngineHost.Step(3);
		var ad = Assert.Single(IMobileSdkAdsUnityPlugin.Views);
		Assert.True(ad.visible);
		Assert.Equal("YOUR_IMOBILE_RECTANGLE_SPOT_ID", ad.spotId);
		battle.Continue();
		EngineHost.Step(3);
		Assert.False(ad.visible);
		Assert.True(PlayerHost.Click("いいえ"));
		EngineHost.Step(3);
		Assert.True(ad.visible);
	}

	[Fact]
	public void NativeWideAdOnTheFarmShowsTheAdsTitleAndImage()
	{
		Player();
		Farm();
		var view = UnityEngine.Object.FindObjectOfType<AdNativeWideUI>();
		Assert.Equal("[PR]Ad", view.GUIAdTitle.GetComponent<Text>().text);
		Assert.Equal("AdImage", view.GUIAdImage.GetComponent<Image>().sprite.texture.name);
	}
}
