/*
 * On tap, destroys its own GameObject after 0.1 s and sets the scene manager's sub-window flag
 * back to false, which undoes what CreatePopup does when given no receiver.
 */
using UnityEngine;

public class Event_DestroyObject : EventBase{

	public Event_DestroyObject(){

	}


	// Use this for initialization
	void Start () {
		
		//ボタンイベント初期化
		Initialize();
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){
		
		try{
			Destroy(gameObject,0.1f);
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
		}
		catch{
			Debug.LogError("オブジェクトの破棄に失敗しました");
		}
		
	}
	
}
