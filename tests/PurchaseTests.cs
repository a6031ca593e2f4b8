/*
 * Tests koban purchases in the shop against a fake store and the test server.
 * UnityPurchase.TestPays decides whether the store charges, UnityPurchase.Owned holds store
 * purchases not yet consumed, and server.AcceptReceipts decides whether the server accepts a
 * receipt. LocalSavePurchase keeps a receipt until the server answers. Leave writes such a pending
 * receipt, and the game must finish it at scene start, before a new purchase, or when the store
 * reports an unconsumed purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using jp.co.sysator.purchasetestunity;

public class PurchaseTests : System.IDisposable
{
	public PurchaseTests() { Dispose(); }
	/// <summary>
	/// Called from the constructor and again after each test, so the static store state never
	/// carries over between tests.
	/// </summary>
	public void Dispose() { UnityPurchase.TestPays = false; UnityPurchase.Owned.Clear(); }

	static Transform Popup() => GameObject.Find("NewPurchaseShopPopUpView(Clone)").transform;
	static LocalSavePurchase Purchase() => LocalSaveManager.GetData<LocalSavePurchase>();
	static long Charged() => LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban;

	static void OpenKobanShop()
	{
		Assert.True(PlayerHost.Click("Header/KobanPlusButton"));
		EngineHost.Step(10);
	}

	/// <summary>Taps a product row (0-5), then closes the popup that answers.</summary>
	static void TapProduct(int row, string answer, string button = "閉じる")
	{
		// Product rows are 120 pixels apart, with row 0 at y 1000; for example, row 2 is at 760.
		EngineHost.Tap(375, 1000 - 120 * row);
		EngineHost.Step(20);
		Assert.Contains(answer, ShopTests.Popups());
		Assert.True(PlayerHost.Click(button));
		EngineHost.Step(40);
	}

	[Fact]
	public void J23_TheKobanButtonListsProductsAndTheStoreAnswersUnpaid()
	{
		Harness.Fresh(withServer: true);
		ShopTests.OpenShop();
		OpenKobanShop();
		Assert.Equal("￥1,200", Popup().Find("Product3/Price").GetComponent<Text>().text);
		Assert.Equal("10", Popup().Find("Product3/Button/Amount").GetComponent<Text>().text);
		EngineHost.Tap(375, 1000);
		// BlackBoard blocks taps while the store is answering, and it must be hidden again once
		// the failure popup closes.
		Assert.True(Popup().Find("BlackBoard").gameObject.activeSelf);
		EngineHost.Step(20);
		Assert.Contains("購入に失敗しました。", ShopTests.Popups());
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(40);
		Assert.False(Popup().Find("BlackBoard").gameObject.activeSelf);
		Assert.False(ShopTests.Scene().CantTapSubWindow());
		Assert.Equal(0, Charged());
		Assert.Equal("", Purchase().purchaseData);
	}

	[Fact]
	public void J23_APaidPurchaseKeepsItsReceiptUntilTheServerChecksIt()
	{
		var server = Harness.Fresh(withServer: true);
		ShopTests.OpenShop();
		OpenKobanShop();
		UnityPurchase.TestPays = true;
		EngineHost.Tap(375, 760);
		// Waits up to 30 frames for the store's receipt to reach the save.
		for (int i = 0; i < 30 && Purchase().purchaseData == ""; i++) EngineHost.Step();
		Assert.Contains("\"productId\":\"3\"", Purchase().purchaseData);
		Assert.NotEmpty(Purchase().dataSignature);
		Assert.NotEmpty(Purchase().purchaseToken);
		Assert.Equal(3, Purchase().purchasedProductId);
		EngineHost.Step(20);
		Assert.Contains("不正な購入です。\nサポートまでお問い合わせください。", ShopTests.Popups());
		Assert.Equal(0, Charged());
		// The server rejected the receipt, and it is cleared without granting koban.
		Assert.Equal("", Purchase().purchaseData);
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(40);

		server.AcceptReceipts = true;
		TapProduct(2, "アイテムの購入が\n完了しました。");
		Assert.Equal(5, Charged());
		// The header shows the 10 free koban plus the 5 charged.
		Assert.Equal("15", GameObject.Find("Header/kobanAmountTextObject").GetComponent<Text>().text);
		Assert.Equal("", Purchase().purchaseData);
		Assert.Empty(UnityPurchase.Owned);
	}

	[Fact]
	public void J23_APendingPurchaseIsFinishedAtSceneStartBeforeANewPurchaseAndFromTheStore()
	{
		var server = Harness.Fresh(withServer: true);
		server.AcceptReceipts = true;
		ShopTests.OpenShop();
		Leave("GPA.1");
		Harness.Load("SHOP", 20);
		Assert.Contains("アイテムの購入が\n完了しました。", ShopTests.Popups());
		Assert.Equal(5, Charged());
		// -1 marks no pending product once the pending receipt has been finished.
		Assert.Equal(-1, Purchase().purchasedProductId);
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(40);

		Leave("GPA.2");
		OpenKobanShop();
		TapProduct(0, "アイテムの購入が\n完了しました。");
		// Both popups appear: one for the new purchase and one for the earlier pending receipt.
		Assert.Contains("以前に購入したアイテムを取得しました。", ShopTests.Popups());
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(40);
		Assert.Equal(10, Charged());

		// the store holds a paid purchase of product 2 (3 koban) that was never consumed
		UnityPurchase.Own("2", "payload");
		// The saved payload matches the owned purchase's payload, which the game compares before
		// resuming it.
		PlayerPrefs.SetString("TEMP_PAYLOAD_SAVE", "payload");
		TapProduct(0, "購入が完了していないアイテムがあります。\n購入処理を再開します。", "OK");
		Assert.Empty(UnityPurchase.Owned);
		// Product 2's 3 koban are added to the 10 already charged.
		Assert.Equal(13, Charged());
	}

	// the save as a purchase of product 3 leaves it when the game stops before the server's answer
	static void Leave(string orderId)
	{
		// Only orderId and productId are written; the order id keeps the two pending receipts in
		// this test apart.
		Purchase().purchaseData = "{\"orderId\":\"" + orderId + "\",\"productId\":\"3\"}";
		Purchase().dataSignature = "signature";
		Purchase().purchasedProductId = 3;
		LocalSaveManager.Save();
	}
}
