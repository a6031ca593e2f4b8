/*
 * A per-product shop button that polls input every frame. When the touch lies over its child
 * "Button" and PurchaseManager.purcharseButtonNum holds -1, it claims that shared slot with its
 * own number, starts SetPlayBack(true) and forwards the press through PushPurchaseButton.
 * OnClickPurchaseButton then sets the slot back to -1. All of this is skipped while SceneCommon
 * reports a sub-window that blocks taps.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : MonoBehaviour {
	public int buttonNum; //ボタンの番号
	private bool touchFlg;
	private bool purcharFlg;
	
	private GameObject purchase;
	
	/// <summary>
	/// Value of purcharseButtonNum meaning that no button currently holds the purchase slot.
	/// </summary>
	private int nonTouch = -1;
	
	// Use this for initialization
	void Start () {
		purchase = GameObject.Find("SceneObjects/Managers/SceneManager");
		Debug.Log(buttonNum + "番のイベントが紐づけされました。");
		
		//押すと呼び出す先
		Button thisButton = transform.FindChild("Button").GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
		
		//サブウィンドウがあったら、スキップ(タップできない)
		if (GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().CantTapSubWindow()) {
			return;
		}
		
		//購入スタートボタンがおされたら
		if (purcharFlg && purchase.GetComponent<PurchaseManager>().purcharseButtonNum == buttonNum) {
			
			purcharFlg = false;
			OnClickPurchaseButton();
			return;
		}
		
		//タップ
		if (Application.isEditor) {
			touchFlg = Input.GetMouseButtonDown(0);
			
		} else {
			touchFlg = (Input.touchCount == 1);
		}
		
		if (touchFlg && purchase.GetComponent<PurchaseManager>().purcharseButtonNum == nonTouch) {
			Vector3 p;
			
			p = Input.mousePosition;
			
			Collider2D[] coll = Physics2D.OverlapPointAll(p);
			if (coll == null) {
				return;
			}
			
			foreach (Collider2D c in coll) {
				//タップした場所が自分のオブジェクトであり
				//メニューのアイテムボタンをすでに押していない場合
				if (c.gameObject == transform.FindChild("Button").gameObject &&purchase.GetComponent<PurchaseManager>().purcharseButtonNum == nonTouch) {
					
					purchase.GetComponent<PurchaseManager>().purcharseButtonNum = buttonNum;
					
					StartCoroutine(purchase.GetComponent<PurchaseManager>().SetPlayBack(true));

					purcharFlg = true;
					OnClickPurchaseButton();
					return;
				}
			}
		}
		return;
	}
	
	//-----------------
	//マークが押された時
	//------------------
	public void OnClickPurchaseButton() {
		
		string debugText = "";
		debugText = buttonNum + "番の商品ボタンが押された";
		
		Debug.Log(debugText);
		
		purchase.GetComponent <PurchaseManager> ().PushPurchaseButton (buttonNum);
		purchase.GetComponent<PurchaseManager>().purcharseButtonNum = nonTouch;
	}
}
