/*
 * Toggles the active state of one child on tap. The child is either given directly or looked up by
 * name among this transform's direct children.
 */
using UnityEngine;

public class Event_SetVisible : EventBase {

	public GameObject childObject;
	public string childName;
	
	// Use this for initialization
	void Start () {
		try{
			//ボタンイベント初期化
			Initialize();
			// If no child has that name, the exception is caught here and childObject keeps its
			// inspector value.
			childObject = this.transform.FindChild(childName).gameObject;
		}catch{
			Debug.Log("子オブジェクトが見つかりません");
		}
	}

	public void SetChildObject(GameObject child){
		childObject = child;
	}
	
	public void SetChildName(string child){
		childName = child;
		childObject = this.transform.FindChild(childName).gameObject;
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){

		if(childObject == null){
			Debug.Log("子オブジェクトの名前を設定してください.");
			return;
		}

		if(childObject.active){
			childObject.SetActive(false);
		}
		else{
			childObject.SetActive(true);
		}
		
	}
}
