/*
 * Drives in-app coin purchases from the shop popup and keeps a local record so that an interrupted
 * purchase can be verified later. PushPurchaseButton maps a button number to a product id, saves
 * that id and starts the base class's product lookup; the overrides below report each store
 * outcome, and the Save methods persist receipt, signature and token. CheckReceipt sends the saved
 * receipt and signature, together with the effectId field, to the server. successPurchase stores
 * the returned coin balance and clears the saved data. Every information popup ends in
 * SetPlayBack(false), which releases the shop view after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

public class PurchaseManager: PurchaseBase {

	/// <summary>
	/// Product id of the purchase in progress. PushPurchaseButton, FinishUnconsumedProduct or the
	/// retry paths set it, the retry paths taking it from the local save. CheckReceipt reads it
	/// when it builds the verification request, so it must be set before CheckReceipt runs.
	/// </summary>
	private int effectId;
	GameObject infomationPopUpView;

	/// <summary>
	/// Single-element list that is reused for each purchase and handed to SetProductIDs; it is
	/// cleared first so only the pressed product is looked up.
	/// </summary>
	List<string> purchaseProducts = new List<string>();
	public int purcharseButtonNum = -1;
	/// <summary>
	/// Maps a shop button number to its product id; SetbuttonNumToProductID fills it and
	/// PushPurchaseButton reads it.
	/// </summary>
	private Dictionary<int, int> buttonNumToProductID = new Dictionary<int, int>();

	/// <summary>
	/// 課金ポップアップから呼び出して
	/// コルーチンのタイミングを待ってから呼び出す。
	/// </summary>
	public IEnumerator SetPlayBack(bool purchar)
	{
		// Nothing happens when the shop popup is not open, since both branches work on its
		// BlackBoard child.
		var purchaseShopPopUp = GameObject.Find ("NewPurchaseShopPopUpView(Clone)");
		if (purchaseShopPopUp == null) yield break;
		// true starts a purchase: taps on other sub windows are blocked and the BlackBoard overlay
		// covers the shop. false waits 0.6 seconds, then restores input and hides the overlay.
		if (purchar) 
		{
			// 課金が始まるときの処理
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetCantTapSubWindow();
			GameObject.Find ("NewPurchaseShopPopUpView(Clone)").transform.FindChild ("BlackBoard").gameObject.SetActive (true);
		}
		else if(!purchar)
		{
			// 課金ポップアップを閉じるときの処理
			yield return new WaitForSeconds(0.6f);
			// Because of the 0.6-second wait above, the shop stays covered briefly after a result
			// popup is closed.
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().ResetCantTapSubWindow();
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
			GameObject.Find ("NewPurchaseShopPopUpView(Clone)").transform.FindChild ("BlackBoard").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if the button number is already registered, so
	/// InitButtonNumToProductID must run before the buttons are registered again.
	/// </summary>
	public void SetbuttonNumToProductID(int buttonNum, int effectId){
		buttonNumToProductID.Add (buttonNum, effectId);
	}
	public void InitButtonNumToProductID(){
		buttonNumToProductID.Clear ();
	}

	//購入ボタンが押されたら
	public void PushPurchaseButton(int buttonNum){
		// There are three outcomes. Offline, a network popup is shown. With no pending purchase
		// data, a new purchase starts for the pressed button. With data left from an unfinished
		// purchase, that purchase is re-verified with its saved product id instead of a new one
		// being bought.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			// 課金処理中のデータが端末に残っているかチェック
			// レシート連携を初期化
			// HACK 未連携ならレシート連携可能とする。
		if (CheckReceiptSaveData()) {
			// 課金処理中のデータが無かったら課金処理を進める。

				if (buttonNumToProductID.Count <= 0)
					return;
				
			// An empty map returns above without any feedback; a button number that was never
			// registered throws KeyNotFoundException here.
			effectId = buttonNumToProductID [buttonNum];
			//課金後の検証のためにセーブ
			LocalSaveManager.GetData<LocalSavePurchase> ().purchasedProductId = effectId;
			// The product id is saved before the store flow starts, so a purchase interrupted
			// after this point can be re-verified by StartPurchaseRetry with the same id.
			LocalSaveManager.Save ();
			Debug.Log ("押された商品ID:" + effectId);

			//String型に変換
			purchaseProducts.Clear ();
			purchaseProducts.Add (effectId.ToString ());
			// Only the pressed product's id is passed on for lookup, as a string; for example,
			// effectId 300 becomes "300".
			SetProductIDs(purchaseProducts);
			Debug.Log ("プロダクトIDを設定:" + purchaseProducts [0]);

			StartGetProductInfo ();

			// In the editor, SetPlayBack(false) runs right after the lookup starts, so the shop is
			// released without waiting for a store result.
			if (Application.isEditor) {
				StartCoroutine ("SetPlayBack" , false);
			} else {

				Debug.Log (getIsConnecting ());
			}
		} else {
			// CheckReceiptSaveData returned false, meaning the receipt and signature of an earlier
			// purchase are still saved, so that purchase is verified again.
			InfomationPopUp ("以前に購入したアイテムを取得しました。");
			//セーブされているデータからproductIDを取得してセットする。
			effectId = LocalSaveManager.GetData<LocalSavePurchase> ().purchasedProductId;
			//もう一度検証する
			CheckReceipt (string.Empty);
			}
		} else {
			InfomationPopUp ("ネットワークに接続してください。");
		}
	}

	// HACK プロダクトIDを取得できているときに動く処理
	protected override void GetAvailableProductInfo (List<string> productIds)
	{
		// Receives the valid product ids. With none, it reports that nothing can be bought;
		// otherwise it logs each id and starts purchasing only the first.
		Debug.Log ("有効な商品IDリストの取得が完了しました。");
		// HACK 有効なProdductIdを取得できていなければ終了する		
		if (productIds.Count == 0) {
			InfomationPopUp("購入できる商品がありません。");
		} else {
			// HACK 有効なProductIdが取得できていれば商品名情報を出力して課金処理を実施
			foreach (string productId in productIds) {
				Debug.Log("有効な商品ID:" + productId);
			}
			StartPurchaseProduct (productIds[0]);
		}
	}

	// HACK プロダクトIDを取得できていないときに動く処理
	protected override void CreateNoProductPopup ()
	{
		// This override and the ones below each log and report one store outcome; closing any of
		// their popups releases the shop through resume.
		Debug.Log ("購入可能な有効な商品が1つもありません。");
		InfomationPopUp("購入可能な有効な商品が1つもありません。");
	}

	// HACK 購入限度に引っかかった時の処理
	protected override void RestrictPurchase ()
	{
		Debug.Log ("購入が制限されています。");
		InfomationPopUp("購入が制限されています。");
	}

	// HACK 課金叩いて失敗した時の処理
	protected override void FailedPurchase ()
	{
		Debug.Log ("購入に失敗しました。");
		InfomationPopUp("購入に失敗しました。");
	}

	// 課金後のサーバーへの問い合わせに失敗してしまったら
	protected override void FailedVerify(){
		Debug.Log ("購入に失敗しました。");
		InfomationPopUp("購入に失敗しました。");
	}

	// 課金叩いてキャンセルボタンを押した時の処理
	protected override void CancelPurchase ()
	{
		Debug.Log ("購入をキャンセルしました。");
		InfomationPopUp("購入をキャンセルしました。");
	}

	// 商品情報の取得に失敗した時の処理
	void CreateFailedGetItemDataPopup(){
		InfomationPopUp("商品情報の取得に失敗しました。");
	}

	// 購入処理に失敗した時の処理
	void CreateFailedPurchasePopup(){
		InfomationPopUp("購入処理に失敗しました。");
	}

	// ストアに未消費の購入が残っていた時の処理：その購入データで購入を完了させる
	void CreateUnconsumedProductPopup(){
		// Closing the popup and pressing OK both call FinishUnconsumedProduct, so the pending
		// purchase is completed either way.
		PopUpConfig conf = new PopUpConfig ("購入が完了していないアイテムがあります。\n購入処理を再開します。", FinishUnconsumedProduct);
		conf.addButton (new PopupButtonConfig ("OK", FinishUnconsumedProduct));
		StartCoroutine(PopUpMenu.ShowPopUp2 (conf));
	}

	void FinishUnconsumedProduct(){
		// purchaseResultData is JSON whose productId is read as a string and parsed; for example,
		// {"productId":"300"} gives effectId 300, and a non-numeric value makes int.Parse throw.
		effectId = int.Parse ((string)LitJson.JsonMapper.ToObject (purchaseResultData)["productId"]);
		LocalSaveManager.GetData<LocalSavePurchase> ().purchasedProductId = effectId;
		// The receipt is stored locally before SucceededPurchaseProduct continues the completion.
		SavePurchaseData (purchaseResultData);
		SucceededPurchaseProduct (purchaseResultData);
	}

	// 消費が済んだ購入のトークンをサーバーで検証する
	void VerifyPurchaseToken(string purchaseToken){
		// CheckReceipt builds its request from the locally saved receipt, signature and effectId.
		CheckReceipt (purchaseToken);
	}

	//レシートの検証
	public void CheckReceipt(string message){
		//サーバーで検証された小判が加算される
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			//API側にわたすパラメータ
			PurchaseAPIData data = new PurchaseAPIData ();
			data.setOsKind (1);
			//Receiptの値
			string receiptString = LocalSaveManager.GetData<LocalSavePurchase> ().purchaseData;
			// Receipt and signature come from the local save rather than from the store callback,
			// so the same request serves a fresh purchase and a retry after a restart.
			data.setReceipt (receiptString);
			//Signatureの値
			string signatureStirng = string.Empty;
			signatureStirng = LocalSaveManager.GetData<LocalSavePurchase> ().dataSignature;
			data.setSignature (signatureStirng);
			//プロダクトid
			data.setProductId(effectId);
			// The server response goes to successPurchase. When offline, nothing is sent and the
			// saved data stays for a later retry.
			GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PostWebRequest<PurchaseAPIData.Response> ( 
				data, successPurchase );
		} else {
			InfomationPopUp ("通信エラー\n通信状況の良い場所で、ゲームを再起動してください。");
		}
	}

	public void successPurchase(PurchaseAPIData.Response response){
		var result = response.bl_result;
		// Both outcomes clear the saved purchase data, so a purchase the server rejects is not
		// re-verified by a later retry.
		if (result) {
			//ローカルのkobanデータを更新
			Debug.Log ("課金後のサーバーでの検証が成功しました。");
			Debug.Log ("小判情報をセーブします。");
			InfomationPopUp ("アイテムの購入が\n完了しました。");
			// The server's gold value replaces the local charged balance rather than being added
			// to it.
			LocalSaveManager.GetData<LocalSaveUser> ().ChargedKoban = response.gold;
			LocalSaveManager.Save ();
			HeaderController.UpdateKobanAmount ();
			DeletePurchaseData ();

		} else {
			Debug.LogError ("サーバとの通信に失敗しました。");
			InfomationPopUp ("不正な購入です。\nサポートまでお問い合わせください。");
			DeletePurchaseData ();
		}

	}

	public void InfomationPopUp(string s){
		// Closing the popup and pressing its close button both call resume, so every message ends
		// by releasing the shop view.
		PopUpConfig conf = new PopUpConfig ( s, resume);
		conf.addButton (new PopupButtonConfig ("閉じる", resume));
		StartCoroutine(PopUpMenu.ShowPopUp2 (conf));
	}

	void resume(){
		StartCoroutine("SetPlayBack" , false);
	}

	/// <summary>
	/// 課金後にレシートデータをセーブする。
	/// </summary>
	public void SavePurchaseData(string purchaseData)
	{
		Debug.Log("レシートデータのセーブを開始します。");
		// Null or empty data is logged as an error and nothing is saved, which leaves any earlier
		// receipt untouched.
		if (string.IsNullOrEmpty(purchaseData))
		{
			Debug.LogError ("購入後のレシートデータがありません。");
			return;
		}

		LocalSaveManager.GetData<LocalSavePurchase>().purchaseData = purchaseData;
		LocalSaveManager.Save();

		// The stored value is read back only to log whether the save took effect.
		if (!string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().purchaseData)) {
			Debug.Log ("レシートデータのセーブが完了しました。");
		} else {
			Debug.LogError ("レシートデータのセーブに失敗しました。");
		}
	}

	/// <summary>
	/// 課金後にSignatureデータをセーブする。
	/// </summary>
	/// <param name="dataSignature">Data signature.</param>
	public void SaveDataSignature(string dataSignature)
	{
		Debug.Log("SignatureDataのセーブを開始します。");
		// Follows the same pattern as SavePurchaseData: empty input is rejected, otherwise the
		// value is stored, saved and read back for logging.
		if (string.IsNullOrEmpty(dataSignature))
		{
			Debug.LogError ("購入後のSignatureDataがありません。");
			return;
		}

		LocalSaveManager.GetData<LocalSavePurchase>().dataSignature = dataSignature;
		LocalSaveManager.Save();

		if (!string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().dataSignature)) {
			Debug.Log ("SignatureDataのセーブが完了しました。");
		} else {
			Debug.LogError ("SignatureDataのセーブに失敗しました。");
		}
	}

	/// <summary>
	/// 課金後にpurchaseTokenをセーブする
	/// </summary>
	/// <param name="purchaseToken">DBに登録するPurchaseToken</param>
	public void SavePurchaseToken(string purchaseToken) {
		Debug.Log("purchaseTokenのセーブを開始します。");
		if (string.IsNullOrEmpty(purchaseToken))
		{
			Debug.LogError ("購入後のpurchaseTokenがありません。");
			return;
		}

		LocalSaveManager.GetData<LocalSavePurchase>().purchaseToken= purchaseToken;
		LocalSaveManager.Save();

		if (!string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().purchaseToken)) {
			Debug.Log ("purchaseTokenのセーブが完了しました。");
		} else {
			Debug.LogError ("purchaseTokenのセーブに失敗しました。");
		}
	}

	/// <summary>
	/// 課金に利用した一時データを削除する
	/// </summary>
	public void DeletePurchaseData()
	{
		Debug.Log("レシートデータの削除を開始します。");
		// A purchasedProductId of -1 marks that no product is pending. Every field is reset before
		// a single Save, then re-read to log the result.
		LocalSaveManager.GetData<LocalSavePurchase>().purchaseData = string.Empty;
		LocalSaveManager.GetData<LocalSavePurchase>().dataSignature = string.Empty;
		LocalSaveManager.GetData<LocalSavePurchase>().purchaseToken = string.Empty;
		LocalSaveManager.GetData<LocalSavePurchase>().purchasedProductId  = -1;
		LocalSaveManager.Save();

		if ((string.IsNullOrEmpty(LocalSaveManager.GetData<LocalSavePurchase>().purchaseData))
			&& (string.IsNullOrEmpty(LocalSaveManager.GetData<LocalSavePurchase>().dataSignature))
			&& (string.IsNullOrEmpty(LocalSaveManager.GetData<LocalSavePurchase>().purchaseToken))
			&& (LocalSaveManager.GetData<LocalSavePurchase>().purchasedProductId  == -1)) {
			Debug.Log ("課金レシートデータの削除が完了しました。");
		} else {
			Debug.LogError ("課金レシートデータの削除に失敗しました。");
		}
	}

	/// <summary>
	/// 課金中に落ちてる等で課金処理が完了していない場合チェックする
	/// <true> データが残ってないのでOK <false> データが残っているので検証が必要
	/// "デフォルトは Android のプラットフォームと同じ処理を利用する node 側でプラットフォームのケアをしているので"
	/// //iOSなどの別処理が必要になった場合はプラットフォームを判定させる。
	/// </summary>
	/// <returns><c>true</c>, if receipt save data was checked, <c>false</c> otherwise.</returns>
	public bool CheckReceiptSaveData(){
		Debug.Log ("再検証が必要か確認します：Android");
		// If receipt and signature are both set, the method returns false so the purchase is
		// re-verified. If both are empty, it returns true. If only one is set, execution falls
		// through, the partial data is deleted and true is returned, so a new purchase may start.
		if (!string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().purchaseData) 
			&& !string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().dataSignature)) {
			Debug.Log ("課金のセーブデータが残っているため、再検証が必要です。");
			return false;
		} else if (string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().purchaseData) 
			&& string.IsNullOrEmpty (LocalSaveManager.GetData<LocalSavePurchase> ().dataSignature)) {
			Debug.Log ("課金のセーブデータが無いため、再検証は行いません。");
			return true;
		}
		DeletePurchaseData ();
		return true;
	}

	/// <summary>
	/// レシート検証リトライ用関数
	/// </summary>
	public void StartPurchaseRetry(){
		// Acts only when a complete receipt and signature are still saved. Otherwise
		// CheckReceiptSaveData has already cleared any partial data, and nothing else happens.
		if (!CheckReceiptSaveData ()){
			if (Application.internetReachability != NetworkReachability.NotReachable) {
			//セーブされているデータからproductIDを取得してセットする。
				effectId = LocalSaveManager.GetData<LocalSavePurchase> ().purchasedProductId;
			//もう一度検証する
			CheckReceipt (string.Empty);
			} else {
				InfomationPopUp ("アイテムの購入が正常に終了していません。\nネットワークに接続してください。");
			}
		}
	}

}
