/*
 * Drives a purchase flow against a Java plugin object and reports results by SendMessage to
 * overridable hooks on the same GameObject. Product lookup goes from StartGetProductInfo to a
 * native unconsumed-item check, then ConsumedCompleteCheckProduct requests product info, which
 * GetProductInfo receives as a comma list. A purchase goes from StartPurchaseProduct through the
 * native purchase, SucceededPurchaseProduct, StartVerifyProduct and ConsumeProduct, and
 * SucceededConsumeProduct forwards the token as VerifyPurchaseToken. The isConnecting flag blocks
 * overlapping starts. PlayerPrefs TEMP_ keys carry the product id, token and order id between
 * steps until SuceededVerifyProduct deletes them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PurchaseBase : IOSNotificationHandler {
	private const string EDITOR_WARNING = "エディターのため処理を行いません!";
	private const string OVERLAP_CONNECTING_WARNING = "現在他の接続を行っているため,処理を行うことができません!";
	private const string developerPayload = "";

	/// <summary>
	/// Set while a native request runs; StartGetProductInfo and StartPurchaseProduct refuse to
	/// start while it is true, and many catch blocks reset it to false.
	/// </summary>
	private bool isConnecting = false;
	private bool isAlreadyGetProductInfo = false;

	//チェックを行いたい商品IDリストの格納変数
	private List<string> checkProductIdList = new List<string>();
	
	//有効な商品IDリストの格納変数
	private List<string> productIdList = new List<string>();
	
	//購入を行うためのアイテムID格納変数
	private string productId = string.Empty;

	//消費トークン格納変数
	private string purchaseToken = string.Empty;
	protected string purchaseResultData = string.Empty;

	//Android側にあるInitAndroidPluginクラスを参照
	protected AndroidJavaObject androidNativePlugin;
	public bool getIsConnecting() {
		return isConnecting;
	}

	public void setIsConnecting(bool value) {
		isConnecting = value;
	}

	/// <summary>
	/// A subclass overriding Start must call base.Start(), or androidNativePlugin stays null and
	/// every native call ends in its method's catch block.
	/// </summary>
	protected virtual void Start() {
		InitAndroid();
		Debug.LogWarning("Android、何も実行しません(Start)");
	}

	public void SetProductIDs(List<string> productIds) {
		try {
			// Keeps the caller's list itself, not a copy, so later changes to that list change the
			// ids ConsumedCompleteCheckProduct sends.
			checkProductIdList = productIds;
			
		} catch {
			Debug.LogError("SetProductIdsにてエラーが発生しました!");
			productIdList = null;
		}
	}

	/// <summary>
	/// Answers from productIdList as filled by GetProductInfoAllOS: false when the list is null,
	/// when the id is absent, or before any product info has arrived, because the list starts
	/// empty.
	/// </summary>
	private bool CheckProductAvailable(string purchaseProductId) {
		try {
			if(productIdList == null) {
				Debug.LogError("有効な商品が存在していません!");
				return false;
			}
			
			if(productIdList.Contains(purchaseProductId)) {
				return true;
			}
			return false;
			
		} catch {
			Debug.LogError("CheckProductAvailableにてエラーが発生しました!");
			return false;
		}
	}

	public void StartGetProductInfo() {
		try {
			Debug.Log("商品情報の取得を開始します!");
			
			// A null or empty check list ends the request before the connecting flag is touched,
			// so no native call is made.
			if((checkProductIdList == null) || (checkProductIdList.Count == 0)) {
				Debug.LogError("チェックしたいアイテムのリストが作成されていません!処理を終了します!");
				return;
			}
			
			Debug.Log(checkProductIdList.Count + "件のアイテムの有効無効判定を行います!");
			
			if(getIsConnecting()) {
				Debug.LogWarning("現在他の接続を行っているため,接続を開始することができません!");
				return;
			}
			
			// The flag is raised before the native call; StartGetProductInfoAndroid lowers it once
			// that call returns, and GetProductInfo lowers it when a result arrives.
			setIsConnecting(true);
			
			StartGetProductInfoAndroid();
			
		} catch {
			Debug.LogError("StartGetProductInfoにてエラーが発生しました!");
			setIsConnecting(false);
		}
	}

	public void GetEnableProductList() {
		try {
			Debug.Log("有効な商品IDリストの取得を開始します。");
			
		} catch {
		}
	}

	public void GetProductInfo(string result) {
		try {
			Debug.Log("商品情報を取得しました!");
			
			setIsConnecting(false);
			
			GetProductInfoAllOS(result);
			
		} catch {
		}
	}

	// #################### StartPurchaseProductメソッド ####################
	// 商品購入処理を開始させる 
	// ######################################################
	public void StartPurchaseProduct(string productId) {

		// 接続ブール変数がtrueの時
		if(getIsConnecting()) {
			// 他の接続を行っているため,このまま処理を終了させる
			Debug.LogWarning("現在他の接続を行っているため,接続を開始することができません!");
			return;
		}
		
		Debug.Log("商品購入処理を開始します! 商品ID:" + productId);
		// The id must be saved here because StartPurchaseProductAndroid reads the id from
		// PlayerPrefs, not from its parameter.
		PlayerPrefs.SetString("TEMP_PRODUCTID_SAVE", productId);
		// The flag has to be false at this point, since StartPurchaseProductAndroid aborts with a
		// failure when it finds the flag set.
		setIsConnecting(false);
		
		StartPurchaseProductAndroid(productId);

	}

	public void BuyUnavaliableProduct(string productId) {
		try {
			Debug.Log("無効な商品購入処理時の処理を開始します!");
			
			setIsConnecting(false);
			
			BuyUnavaliableProductAllOS(productId);
		} catch {
			
		}
	}

// #################### FailPurchaseProductメソッド ####################
	// 購入に失敗した時に呼び出される処理
	// ######################################################
	public void FailedPurchaseProduct() {
		Debug.Log("購入失敗時処理を開始します!");
		
		setIsConnecting(false);
		FailedPurchaseProductAllOS();
	}

// #################### SucceededPurchaseProductメソッド ####################
	// 購入が成功した時に呼び出される処理
	// ######################################################
	public void SucceededPurchaseProduct(string result) {
		Debug.Log("購入成功時処理を開始します!");
		
		// Marks a request in progress while the result is parsed; StartVerifyProduct, reached from
		// the parse step, clears the flag again.
		setIsConnecting(true);

		SucceededPurchaseProductAndroid(result);
		
	}

	public void StartVerifyProduct(string receipt) {
		Debug.Log("検証開始処理を開始します!");
		setIsConnecting(false);
		// The token is stored under TEMP_RECEIPT_SAVE before the Android step because
		// ConsumeProduct reads it from PlayerPrefs, not from the argument.
		PlayerPrefs.SetString("TEMP_RECEIPT_SAVE", receipt);

		StartVerifyProductAndroid(receipt);

	}

	public void FailedVerifyProduct() {
		Debug.Log("検証失敗時処理を開始します!");
		setIsConnecting(false);
		
		FailedVerifyProductAndroid();
	}

	public void SuceededVerifyProduct() {
		
		Debug.Log("検証成功時(課金処理全体完了)処理を開始します!");
		setIsConnecting(false);
		// Verification finished, so every TEMP_ key written during the purchase is removed.
		PlayerPrefs.DeleteKey("TEMP_RECEIPT_SAVE");
		PlayerPrefs.DeleteKey("TEMP_PRODUCTID_SAVE");
		PlayerPrefs.DeleteKey("TEMP_PAYLOAD_SAVE");
		PlayerPrefs.DeleteKey("TEMP_ORDERID_SAVE");

		SucceededVerifyProductAndroid();
	}

	// #################### GetProductInfoAllOSメソッド ####################
	// 
	// ######################################################
	private void GetProductInfoAllOS(string result) {
		
		Debug.Log("GetProductInfoAllOSが呼び出された。:" + result);

		try {
			// A null or empty result gives an empty list and the no-product popup instead of a
			// GetAvailableProductInfo message.
			if(string.IsNullOrEmpty(result)) {
				productIdList = new List<string>();
				gameObject.SendMessage("CreateNoProductPopup");
				return;
			}
			
			// Example: "a,b" becomes ["a","b"]; Split keeps empty pieces, so "a,,b" gives three
			// entries, one of them empty.
			string[] t = result.Split(',');
			
			productIdList = new List<string>();
			productIdList.AddRange(t);

			gameObject.SendMessage("GetAvailableProductInfo", productIdList);
		} catch {

		}
		
	}

	// #################### BuyUnavaliableProductAllOSメソッド ####################
	// 
	// ######################################################
	private void BuyUnavaliableProductAllOS(string productId) {
		try {
			Debug.LogWarning("無効なアイテムを購入しようとしました! : " + productId);
			// The product id is only logged; the FailedPurchase hook receives no argument.
			gameObject.SendMessage("FailedPurchase");
		} catch {
			
		}

	}

// #################### FailPurchaseProductAllOSメソッド ####################
	// 
	// ######################################################
	private void FailedPurchaseProductAllOS() {
		gameObject.SendMessage("FailedPurchase");
	}

	private void FailedGetProductCloseShopPopUp() {
		gameObject.SendMessage("CreateFailedGetItemDataPopup");
	}

	private void FailedPurchaseTransaction() {
		gameObject.SendMessage("CreateFailedPurchasePopup");
	}

	// #################### InitAndroidメソッド ####################
	// 
	// ######################################################
	// #############################################################################
	// #				処理名 : InitAndroid							    #
	// #---------------------------------------------------------------------------#
	// #	Java側の初期化処理を実行する。							    #
	// #	なお、本メソッドは初期化メソッドなので、1度のみ実行される。		    #
	// #############################################################################
	private void InitAndroid() {

		try {
			//初期化処理
			androidNativePlugin = null;
			
			Debug.Log("JAVAクラスを取得します!");

			// The native object is read from the static mContext field of the plugin class. If any
			// step throws, androidNativePlugin stays null from the assignment above, and later
			// native calls fail inside their callers' catch blocks.
			AndroidJavaClass pluginClass = new AndroidJavaClass("jp.co.sysator.purchasetestunity.UnityPurchase");
			Debug.Log("JAVAクラスのインスタンスを取得します!");
			androidNativePlugin = pluginClass.GetStatic<AndroidJavaObject>("mContext");
			Debug.Log("androidNativePluginsの取得に成功");
			
			Debug.Log("Unity側の初期化処理が完了しました!");
		}
		
		catch(System.Exception e)
		{
			Debug.Log("[Android初期化処理でエラー]"+e.Message);
		}
		
	}
	
	// #################### StartGetProductInfoAndroidメソッド ####################
	// 
	// ######################################################
	private void StartGetProductInfoAndroid() {
		try {
			Debug.Log("未消化のアイテムをチェックします");
			// The flag is lowered as soon as this call returns, not when the plugin answers.
			androidNativePlugin.Call("CheckAlreadyPurchasedItemAPI");
			setIsConnecting(false);
		} catch(System.Exception) {
			Debug.LogError("StartGetProductInfoAndroidでErrorが発生");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
			setIsConnecting(false);
		}
	}
	
	// #################### ConsumedCompleteCheckProductメソッド ####################
	// 
	// ######################################################
	public void ConsumedCompleteCheckProduct(string str) {
		try
		{
			Debug.Log("AndroidのGoogle側に未消化のアイテムが存在しなかった場合に返される処理.");
			
			string tempProductIds = string.Empty;
			
			// Joins the ids with commas, for example ["p1","p2"] gives "p1,p2". A comma is added
			// only after non-empty text, so a leading empty id adds nothing.
			for(int i=0; i<checkProductIdList.Count; i++)
			{
				if(!string.IsNullOrEmpty(tempProductIds))tempProductIds += ",";
				tempProductIds += checkProductIdList[i];
			}
			Debug.Log("ItemList"+tempProductIds);
			Debug.Log("商品情報取得を開始");
			androidNativePlugin.Call("GetProductInfoAPI", tempProductIds);
		}
		catch
		{
			Debug.LogError("ConsumedCompleteCheckProductでErrorが発生");
			FailedGetProductCloseShopPopUp();
			FailedPurchaseProductAllOS();
			setIsConnecting(false);
		}
	}
	
	// #################### UnconsumedCompleteCheckProductメソッド ####################
	// 
	// ######################################################
	public void UnconsumedCompleteCheckProduct(string result) {
		try
		{
			Debug.Log("google側で未消化のアイテムが存在した場合の処理を開始");
			// The raw result is kept in the protected field so a subclass handling
			// CreateUnconsumedProductPopup can read it.
			purchaseResultData = result;
			gameObject.SendMessage("CreateUnconsumedProductPopup");
		}
		catch
		{
			Debug.LogError("UnconsumedCompleteCheckProductでErrorが発生");
			FailedPurchaseProductAllOS();
		}
	}
	
	// #################### StartPurchaseProductAndroidメソッド ####################
	// 購入画面を立ち上げます、課金上限Errorなどが返ってきます
	// ######################################################
	private void StartPurchaseProductAndroid(string productID) {
		
		try
		{
			// A set connecting flag fails the purchase and shows the failure popups, so callers
			// must clear the flag first, as StartPurchaseProduct does.
			if(getIsConnecting()) {
				Debug.LogWarning(OVERLAP_CONNECTING_WARNING);
				FailedPurchaseProductAllOS();
				FailedGetProductCloseShopPopUp();
				setIsConnecting(false);
				return;
			}

			// The native call uses the id read back from PlayerPrefs; the productID parameter is
			// only logged.
			productId = PlayerPrefs.GetString("TEMP_PRODUCTID_SAVE");

			Debug.Log("StartPurchase gameobject:" + gameObject);
			Debug.Log("productid:" + productID);
			androidNativePlugin.Call("PurchaseProductAPI", productId);
		}
		catch
		{
			Debug.LogError("StartPurchaseProductAndroidでErrorが発生");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
			setIsConnecting(false);
		}
	}

// #################### SuceededPurchaseProductAndroidメソッド ####################
	//	購入成功!!!署名、orderIDを返します
	// ################################################################
	protected void SucceededPurchaseProductAndroid(string result) {
		
		try
		{
			Debug.Log("purchaseDataを表示します:" + result);
			// The result is parsed as JSON and its productId, purchaseToken and orderId values are
			// read. Any exception in this block is caught below and reported as a failed purchase.
			JsonData purchaseJsonData = JsonMapper.ToObject(result);
			string productId = (string)purchaseJsonData["productId"];
			string purchaseToken = (string)purchaseJsonData["purchaseToken"];
			string orderId = (string)purchaseJsonData["orderId"];
			Debug.Log("SCEEDEDPUR : orderId:" + orderId);
			Debug.Log("SCEEDEDPUR : prodcutid:" + productId);
			Debug.Log("SCEEDEDPUR : purchasetoken:" + purchaseToken);
			
			// All three values go to PlayerPrefs before verification, so ConsumeProduct can read
			// the token back and later success or failure paths can delete them.
			PlayerPrefs.SetString("TEMP_ORDERID_SAVE", orderId);
			PlayerPrefs.SetString("TEMP_PRODUCTID_SAVE", productId);
			PlayerPrefs.SetString("TEMP_RECEIPT_SAVE", purchaseToken);

			StartVerifyProduct(purchaseToken);
		}
		catch
		{
			Debug.LogError("SucceededPurchaseProductAndroidでエラーが発生");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
			setIsConnecting(false);
		}
	}

// #################### StartVerifyProductAndroidメソッド ####################
	//	検証開始
	// ################################################################
	public void StartVerifyProductAndroid(string token) {
		try
		{
			// The field is set, but ConsumeProduct takes its token from TEMP_RECEIPT_SAVE instead.
			purchaseToken = token;
			Debug.Log("検証を行います");
			ConsumeProduct();
		}
		catch
		{	
			Debug.LogError("VerifyPurchaseにてエラーが発生しました!");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
		}
	}

	// #################### ConsumeProductメソッド ####################
	// 消費したいアイテムを渡しします
	// #############################################################################
	public void ConsumeProduct() {
		try
		{
			string savedToken = PlayerPrefs.GetString("TEMP_RECEIPT_SAVE");
			// An empty or missing saved token skips the native consume and only logs, so no
			// success or failure hook is sent from here.
			if(!string.IsNullOrEmpty(savedToken))
			{
				androidNativePlugin.Call("ConsumeProductAPI", savedToken);
				Debug.Log("purchaseTokenをNativeへ渡し、消費を行います");
			}
			else
			{
				Debug.Log("purchaseTokenが正しく設定されていません");
			}
		}
		catch 
		{
			Debug.LogError("ConsumeProductにてエラーが発生しました!");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
		}
	}

	// #################### SucceededConsumeProductメソッド ####################
	// 消費成功!!署名を渡します
	// #################################################################
	public void SucceededConsumeProduct(string purchaseToken) {
		try
		{
			// PlayerPrefs.GetString returns an empty string for a missing key, so an unset payload
			// takes this branch. It deletes the receipt and product id keys and fails the
			// purchase.
			if(PlayerPrefs.GetString("TEMP_PAYLOAD_SAVE") == string.Empty) 
			{
				Debug.LogWarning("消費成功しましたが、ペイロードが存在しませんので終了します");
				PlayerPrefs.DeleteKey("TEMP_RECEIPT_SAVE");
				PlayerPrefs.DeleteKey("TEMP_PRODUCTID_SAVE");
				FailedPurchaseProductAllOS();
				FailedGetProductCloseShopPopUp();
				return;
			}
			
			Debug.Log("BaseSceneのVerifyPurchaseTokenを呼び出します");
			// The token passed in by the caller, not the saved one, goes to the
			// VerifyPurchaseToken receiver.
			gameObject.SendMessage("VerifyPurchaseToken",purchaseToken);
		}
		catch
		{
			Debug.LogError("SucceededConsumeProductでエラーが発生");
			FailedPurchaseProductAllOS();
			FailedGetProductCloseShopPopUp();
		}
		
	}
	
	public void FailedConsumeProduct() {
		
		Debug.LogWarning("アイテムの消費に失敗しました");
		// Only the receipt and product id keys are removed here before the failure popup and hook
		// are sent.
		PlayerPrefs.DeleteKey("TEMP_RECEIPT_SAVE");
		PlayerPrefs.DeleteKey("TEMP_PRODUCTID_SAVE");
		FailedGetProductCloseShopPopUp();
		FailedPurchaseProductAllOS();
	}

	// #################### FailedVerifyProductAndroidメソッド ####################

	// ################################################################
	private void FailedVerifyProductAndroid() {
		Debug.LogWarning("検証に失敗しました!");
		FailedPurchaseProductAllOS();
	}

	// #################### SuceededVerifyProductAndroidメソッド ####################
	// ################################################################
	private void SucceededVerifyProductAndroid() {
		Debug.Log("検証に成功しました!");
	}

	// #################### GetAvailableProductInfoメソッド ####################
	// 購入可能な商品リストを渡します。
	// ######################################################
	protected virtual void GetAvailableProductInfo(	List<string> productIds)
	{
		// Reached through SendMessage from GetProductInfoAllOS with the parsed id list; a subclass
		// overrides it to use that list.
		Debug.LogWarning("*** 子クラスでGetAvailableProductInfoがOverrideされていません! ***");
	}

	// #################### RestrictPurchaseメソッド ####################
	// 購入制限エラー時に呼び出される
	// ######################################################
	protected virtual void RestrictPurchase()
	{
		Debug.LogWarning("*** 子クラスでRestrictPurchaseがOverrideされていません ***");
	}

	// #################### FailedPurchaseメソッド ####################
	// 購入失敗時に呼び出される
	// ######################################################
	protected virtual void FailedPurchase()
	{
		Debug.LogWarning("*** 子クラスでFailedPurchaseがOverrideされていません ***");
	}

	// #################### CancelPurchaseメソッド ####################
	// 購入処理をキャンセルしたとき呼ばれる
	// ######################################################
	protected virtual void CancelPurchase()
	{
		Debug.LogWarning("*** 子クラスでCancelPurchaseがOverrideされていません ***");
	}

	// #################### FailedVerifyメソッド ####################
	// 検証処理失敗時に呼ばれる
	// ######################################################
	protected virtual void FailedVerify()
	{
		Debug.LogWarning("*** 子クラスでFailedVerifyがOverrideされていません ***");
	}

	// #################### SucceededVerifyメソッド ####################
	// 検証処理成功時に呼ばれる
	// ######################################################
	protected virtual void SucceededVerify()
	{
		Debug.LogWarning("*** 子クラスでSucceededVerifyがOverrideされていません ***");
	}

	// #################### CreateNoProductPopupメソッド ####################
	// 有効な商品が存在しないとき呼ばれる
	// ######################################################
	protected virtual void CreateNoProductPopup()
	{
		Debug.LogWarning("*** 子クラスでCreateNoProductPopupがOverrideされていません ***");
	}
	
	public void DisplayLog(string dispText)
	{
		Debug.Log("Nativeからメッセージを受け取りました!");
		Debug.Log(dispText);
	}
}
