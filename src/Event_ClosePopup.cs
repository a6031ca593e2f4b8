/*
 * A close button that a Popup arms through SetPanelType, which also makes the button visible. Only
 * type 1 acts on tap: it tells the popup to end and hides the button, while other types change
 * nothing.
 */
using UnityEngine;

public class Event_ClosePopup : EventBase {

	private Popup m_popupCls;
	private int panelBehaviourType;

	public Event_ClosePopup(){

	}


	// Use this for initialization
	void Start () {
		//ボタンイベント初期化
		Initialize();
	}


	//閉じるタイプ設定
	public bool SetPanelType(int type,Popup popupCls){
		try{
			m_popupCls = popupCls;
			panelBehaviourType = type;
			gameObject.SetActive(true);
			return true;
		}catch{
			Debug.LogError("SetPanelTypeにて問題発生");
			return false;
		}
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){

		try{
			if(panelBehaviourType == 1){
				m_popupCls.SetDoEndPopup(true);
				this.gameObject.SetActive(false);
			}

		}catch{
			Debug.LogError("ClosePopup");
		}

	}
}
