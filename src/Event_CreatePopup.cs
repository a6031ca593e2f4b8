/*
 * Opens a standard popup on tap, using the popup kind and receiver set in the inspector and the
 * PopupManager at a fixed scene path. Unlike CreatePopup, a null receiver is passed through as it
 * is, and the sub-window flag is left untouched.
 */
using UnityEngine;

public class Event_CreatePopup:EventBase {

	public GameObject recieveObj;
	public PopupDefine.POPUP_KIND popKind;

	public Event_CreatePopup(){

	}

	// Use this for initialization
	void Start () {
		Debug.Log(string.Empty + this.gameObject.name + " : PopupConfigを使用するように変更してください!");
		//ボタンイベント初期化
		Initialize();
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){
		try{
			GameObject popupObj = GameObject.Find("Canvas/UIManager/PopupManager");
			if(popupObj != null){
				PopupManager popupcls = popupObj.GetComponent<PopupManager>();
				if(popupcls != null){
					
					MakePopupData mpd = new MakePopupData();
					PopupStatus setStatus = mpd.MakeData(popKind);
					
					setStatus.returnObject = recieveObj;
					popupcls.StartPopup(setStatus);

				}
				else{
					Debug.Log("ポップアップマネージャクラスが見つかりません！");
				}
			}
			else{
				Debug.Log("ポップアップオブジェクトクラスが見つかりません！");
			}

		}catch{

		}


	}

}
