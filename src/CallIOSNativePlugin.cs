/*
 * Both purchase entry points only log a warning and ignore their arguments, so nothing is
 * requested.
 */
using UnityEngine;

public class CallIOSNativePlugin : MonoBehaviour
{
	public static void GetProductIDs(string [] ids, int num, string objectName)
	{
		Debug.LogWarning ("iOS以外のため、何も実行しません(GetProductIDs)");
	}
	
	public static void PurchaseProduct(string itemName, string objectName)
	{
		Debug.LogWarning ("iOS以外のため、何も実行しません(StartPurchaseProduct)");
	}
}
