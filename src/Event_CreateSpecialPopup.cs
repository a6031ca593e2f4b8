/*
 * Opens a prefab-based popup on tap and reports it to ReturnObject. The caller sets PopupPrefub,
 * ParentTransform, ReturnObject and SendStatus before the tap. TapEvent then instantiates the
 * prefab under the parent, starts the Board opening animation, and calls CreateResult with
 * SendStatus and the new object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

//特殊ポップアップ表示クラス
public class Event_CreateSpecialPopup :EventBase{

	public Event_CreateSpecialPopup(){

	}

	public int SendStatus{
		set;get;
	}

	//結果を返す相手のオブジェクト
	public GameObject ReturnObject{
		set;get;
	}

	//生成するプレハブ
	public GameObject PopupPrefub{
		set;get;
	}

	//親となるオブジェクトのTransform
	public Transform ParentTransform{
		set;get;
	}

	//起動初回に行う処理
	void Start(){
		//ボタンイベント初期化
		Initialize();
	}

	//親クラスのオーバーライド
	public override void TapEvent(){

		//ポップアップ起動処理
		GameObject popupObject = (GameObject)GameObject.Instantiate(PopupPrefub, new Vector3(), new Quaternion());
		popupObject.transform.SetParent(ParentTransform);
		// SetParent keeps the world transform by default, so the local scale is reset to 1 after
		// parenting.
		popupObject.transform.localScale = new Vector3(1f,1f,1f);
		popupObject.transform.position = new Vector3(Screen.width / 2 ,Screen.height / 2,0);

		// StartCoroutine runs the animation up to its first yield, so the receiver below gets the
		// popup with its Board near zero scale. The coroutine runs on this button and stops if the
		// button is deactivated or destroyed.
		this.StartCoroutine(StartPopupAnimation(popupObject));


		//結果を返すinterfaceと紐付けた関数を呼び出し
		ExecuteEvents.Execute<IEventReciever_CreatedSpPopResult>(ReturnObject, null,
		                                                    (recieveTarget,y) => {
				recieveTarget.CreateResult(SendStatus,popupObject);
			}
		);
	}
	
	//ポップアップが開くアニメーション
	IEnumerator StartPopupAnimation(GameObject popupObject){
		float limitSize = 1f;
		float size = 0f;
		float time = 0f;
		float startTime = Time.realtimeSinceStartup;

		Transform tfBoard = popupObject.transform.FindChild("Board");

		if(null == tfBoard){
			Debug.Log("Boardが子階層に見つかりません!");
			yield break;
		}

		tfBoard.localScale = Vector3.zero;
		
		// realtimeSinceStartup keeps the 0.2 s opening running while Time.timeScale is 0.
		while(time < 0.2f){
			time = Time.realtimeSinceStartup - startTime;
			size = Mathf.Lerp(0f,limitSize,time / 0.2f);
			tfBoard.localScale = Vector3.one * size;
			yield return null;
		}
		
		tfBoard.localScale = Vector3.one * limitSize;
		
		yield break;
	}

}
