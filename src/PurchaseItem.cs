/*
 * A tappable purchase item whose TapEvent looks up a PurchaseManager and logs the tap.
 * getProductId returns the same product id string for NONE and for any other value.
 */
using UnityEngine;

public class PurchaseItem : EventBase {
	public enum PRODUCT_ID_TYPE {
		NONE,				// なし
	}
	public PRODUCT_ID_TYPE productType;		// 商品種別
		
	// Use this for initialization
	void Start () {
		Initialize ();
	}

	// タップイベント
	public override void TapEvent () {
		PurchaseManager purchase = GameObject.Find ("SceneObjects/Managers/PurchaseManager").GetComponent<PurchaseManager>();
		Debug.Log ("タップ！！");
	}
	
	private string getProductId(PRODUCT_ID_TYPE type) {
		switch (type) {
			// なし
			case PRODUCT_ID_TYPE.NONE:

				return "android.test.purchased";

		}

		return "android.test.purchased";
	}
}
