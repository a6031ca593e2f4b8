/*
 * Opens the coin shop popup: bumps the shared popup counter, instantiates the view from Resources
 * and initialises it with a title and a null action.
 */
using UnityEngine;
using UnityEngine.Events;


//シーンオブジェクトに置く。
public class PurchaseShopPopUp : PopUpMenu{

	public static void ShowPopUp(){
		POPUP_NUM++;

		GameObject view = Instantiate<GameObject>(Resources.Load<GameObject>("Scenes/Shop/PurchaseShopPopUpView"));
		PurchaseShopPopUp popupCanvas = view.GetComponent<PurchaseShopPopUp>();

		UnityAction action = null;
		PopUpConfig conf = new PopUpConfig ("小判ショップ",action);

		popupCanvas.Init(conf);
	}
}
