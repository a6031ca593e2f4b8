/*
 * On tap, sends m_stateNumber to each IEventReciever_ChangeState component on recieveObj through
 * ExecuteEvents. With no recieveObj set, the tap does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Event_ChangeState : EventBase {

	public Event_ChangeState(){

	}

	public int m_stateNumber{
		set; get;
	}

	public GameObject recieveObj{
		set;get;
	}

	// Use this for initialization
	void Start () {
		//ボタンイベント初期化
		Initialize();
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){
		try{
			if(recieveObj != null){
				ExecuteEvents.Execute<IEventReciever_ChangeState>(recieveObj,null,
				                                                  (recieveTarget,y) => {
						recieveTarget.ChangeState(m_stateNumber);
					}
				);
					
			}
		}catch{
			Debug.LogError("ボタンのイベント受付にて問題発生！");
		}

	}
}
