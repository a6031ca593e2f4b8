/*
 * Holds one purchase's data, signature, product id and token for local saving.
 */
using UnityEngine;

// 購入情報のローカル保存用データ
public class LocalSavePurchase {
	public string purchaseData = string.Empty;
	public string dataSignature = string.Empty;
	public int purchasedProductId = -1;
	public string purchaseToken = string.Empty;
}
