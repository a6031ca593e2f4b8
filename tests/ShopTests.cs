/*
 * Tests the SHOP scene's buying with koban against the test server. OpenShop writes a logged-in
 * save past the tutorial with a chosen free koban count and loads the shop, and PurchaseTests
 * reuses it together with Popups and Scene. Buy goes through the three taps of a purchase: the
 * item, 購入, and はい. The server's count of koban decides each spend, so setting the save's count
 * higher than the server's makes the server refuse.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Collects the message texts of all open popups, so that an assert can look for one among
	/// several.
	/// </summary>
	internal static string[] Popups() => Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).ToArray();
	internal static SceneCommon Scene() => GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

	/// <summary>A logged-in save (koban as the login left them: the server's 10 free) past the tutorial, and the shop loaded.</summary>
	internal static void OpenShop(long freeKoban = 10)
	{
		Harness.NewUser("さぶろう");
		TutorialManager.ChangeTutorialStep(TutorialStep.Finish);
		// The save must show the same koban as the server unless a test sets them apart on
		// purpose.
		LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = freeKoban;
		LocalSaveManager.Save();
		Harness.Load("SHOP", 10);
	}

	static void Buy(string label)
	{
		Assert.True(PlayerHost.Click(label));
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("購入"));
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(20);
	}

	[Fact]
	public void J22_SwipeToTheRecipePageAndBuyARecipeWithKoban()
	{
		Harness.Fresh(withServer: true);
		OpenShop();
		var neko = GameObject.Find("SceneObjects/Managers/SceneManager/NekoText").GetComponent<Text>();
		Assert.Equal("便利な道具を売っているにゃ。", neko.text);
		// A leftward swipe turns the page to the recipes, and the cat's line changes with it.
		EngineHost.Drag(new Vector2(600, 700), new Vector2(150, 700));
		Assert.Equal("新しいレシピを売っているにゃ。", neko.text);

		var zenzai = Object.FindObjectsOfType<ShopItem>().Single(i => i.itemName.text == "ぜんざい");
		Assert.Equal("10", zenzai.itemPrice.text);
		Assert.True(PlayerHost.Click("ぜんざい"));
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("購入"));
		EngineHost.Step(20);
		Assert.Contains("ぜんざいを小判10枚で購入します。", Popups());
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(20);

		Assert.Contains("購入しました。", Popups());
		Assert.Single(Object.FindObjectsOfType<Text>().Where(t => t.text == "ぜんざい"));	// the shelf's; the buy popup's template shows nowhere
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		Assert.Equal(0, LocalSaveManager.GetData<LocalSaveUser>().FreeKoban);
		// Buying a recipe adds it to the save at level 1.
		Assert.Equal(1, LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList["CFR00203"].RecipeLevel);
		Assert.True(zenzai.itemSoldOut.gameObject.activeSelf);
		Assert.False(zenzai.itemButton.interactable);
		Assert.True(PlayerHost.Click("持ち物"));
		EngineHost.Step(20);
		// After the bag is opened, the sub-window no longer blocks taps.
		Assert.False(Scene().CantTapSubWindow());
	}

	[Fact]
	public void J22_ShortKobanOffersTheKobanShopARefusedSpendTellsThePlayerAnItemIsGrantedWithItsAmount()
	{
		Harness.Fresh(withServer: true);
		OpenShop(freeKoban: 0);
		Buy("時短の札×3");
		Assert.Contains("小判が足りません。", Popups());
		Assert.True(PlayerHost.Click("小判ショップ"));
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("NewPurchaseShopPopUpView(Clone)/CloseButton"));
		EngineHost.Step(20);
		Assert.Null(GameObject.Find("NewPurchaseShopPopUpView(Clone)"));

		// the save shows 100 koban but the server holds 10: it refuses the hoe's 20
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		user.FreeKoban = 100;
		Buy("鍬×1");
		Assert.Contains("購入に失敗しました。", Popups());
		// The refused hoe is not granted.
		Assert.Equal(0, user.ItemAmount["IFU00001"]);
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(20);
		// A refusal must clear both the sub-window flag and cantTapButton, or the shop stays
		// blocked.
		Assert.False(Scene().GetSubWindowActiveFlag());
		Assert.False(Scene().m_playingData.cantTapButton);

		Buy("時短の札×3");
		Assert.Contains("購入しました。", Popups());
		Assert.Equal(3, user.ItemAmount["IGU00001"]);
		// The save's 100 is replaced by the server's count after the spend, so what is left
		// reflects the server's 10, not the save's figure.
		Assert.Equal(5, user.FreeKoban);
	}
}
