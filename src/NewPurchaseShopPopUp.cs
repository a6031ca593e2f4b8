/*
 * A shop pop-up that stays invisible while it requests the product list through SceneCommon. On
 * the reply it maps each button index to a product id in PurchaseManager, fills the price and gold
 * texts, and then shows itself. ShowPopUp creates it from Resources only while the static showMine
 * flag is clear, sets that flag and marks a sub-window as active. Closing clears the flag,
 * destroys the pop-up, resets the button-to-product mapping and clears the sub-window flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewPurchaseShopPopUp : MonoBehaviour {
	//各コインのサムネイル
	public GameObject[] buttons;
	public GameObject[] amountTexts;
	public GameObject[] addGokdTexts;
	
	public static bool showMine = false;

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		ProductListAPIData res = new ProductListAPIData ();
		
		GameObject.Find ( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().PostWebRequest <ProductListAPIData.Response>( res , callBack );
	}	
	
	// callback
	public void callBack ( ProductListAPIData.Response res  ) {
		
		// 商品一覧の取得に失敗した時はログを出す
		if ( !res.bl_result  ) {
			Debug.Log ("商品一覧の取得に失敗しました。");
		}
		// A failed result is only logged and the loop still reads product_list. It indexes buttons
		// and amountTexts by product position, so those arrays need at least as many entries as
		// there are products.
		for(int i = 0 ; i < res.product_list.Length ; i++ ) {
			
			GameObject.Find ( "SceneObjects/Managers/SceneManager" ).GetComponent <PurchaseManager>().SetbuttonNumToProductID(i,int.Parse( res.product_list[i].product_id.ToString() ));
			
			// 名前とお金を設定する
			buttons[i].GetComponent<PurchaseButton>().buttonNum = i;
			// N0 adds thousands separators with no decimals, so an amount of 1200 shows as ￥1,200
			// in a culture that groups with commas.
			amountTexts[i].GetComponent<Text>().text = "￥" + res.product_list[i].amount.ToString("N0");
			buttons[i].transform.FindChild("Button").transform.FindChild("Amount").GetComponent<Text>().text = res.product_list[i].add_gold.ToString();
		}
		this.gameObject.GetComponent<CanvasGroup>().alpha = 1;
	}
	
	public static void ShowPopUp () {
		if( showMine ) {
			return;
		}
		
		showMine = true;
		string filePath = "Scenes/Shop/NewPurchaseShopPopUpView";
		GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>(filePath)) as GameObject;
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
	}

	public void OnClickCloseButton() {
		showMine = false;
		Object.Destroy( this.gameObject );
		
		// 購入の紐づけを初期化する
		GameObject.Find ( "SceneObjects/Managers/SceneManager" ).GetComponent<PurchaseManager>().InitButtonNumToProductID();
		
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
	}

}
