/*
 * Relays string callbacks by method name, through SendMessage, to other components on the same
 * GameObject. Each handler only logs and forwards to a receiver such as GetProductInfo,
 * BuyUnavaliableProduct or CheckReceipt. Three handlers route different cases to the same
 * BuyUnavaliableProduct receiver.
 */
using UnityEngine;

public class IOSNotificationHandler : MonoBehaviour 
{
	private void HandleGetAvailableProductIDs(string message) {
		
		gameObject.SendMessage("GetProductInfo", message);
		Debug.Log("Androidから通信を受け取りました");
	}
	
	private void HandleGetNotAvailableProductIDs(string message) {
		
		Debug.Log("無効な商品 : " + message);
		gameObject.SendMessage("BuyUnavaliableProduct",message);
	}
	
	private void HandleNotAvailableProduct(string message) {
		
		Debug.LogWarning("有効でない商品を買おうとしています。");
		gameObject.SendMessage("BuyUnavaliableProduct",message);
	}
	
	
	private void HandleBuyProduct(string message) {
		
		Debug.LogWarning("アプリ内課金が制限されています。");
		Debug.LogWarning(message);
		gameObject.SendMessage("BuyUnavaliableProduct",message);
	}
	
	private void HandleProcessingTransaction(string message) {
		
		Debug.Log("購入中の処理");
		
	}
	
	private void HandleFailedTransaction(string message) {
		
		Debug.Log("購入失敗時の処理");
		// The message is dropped here because FailedPurchaseProduct takes no argument.
		gameObject.SendMessage("FailedPurchaseProduct");
	}
	
	private void HandleCancelTransaction(string message) {
		
		Debug.Log("購入キャンセル時の処理");
		gameObject.SendMessage("CancelPurchase");
	}
	
	private void HandleSucceededTransaction(string message) {
		
		Debug.Log("購入成功！\u3000レシート:"+ message);
		// The receipt is written to local save data and saved before CheckReceipt is sent, so it
		// is stored before any check starts.
		LocalSaveManager.GetData<LocalSavePurchase>().purchaseData = message;
		LocalSaveManager.Save();
		gameObject.SendMessage("CheckReceipt", message);
	}
	
	private void HandleRestoreCompletedTransactionsFailedWithError(string message) {
		
	}
}
