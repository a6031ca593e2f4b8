/*
 * Base class for button scripts. Initialize hooks the overridable TapEvent to the Button on the
 * same GameObject, and subclasses call it from Start. Each call adds one more listener.
 */
using UnityEngine;

public class EventBase : MonoBehaviour {

	public EventBase(){

	}

	public void Initialize(){

		try{
			gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener( TapEvent );
		}catch{
			Debug.Log(this.gameObject.name + ":ボタンコンポーネントのないオブジェクトか、ボタンのイベント付与に失敗しています。イベント付与に失敗している場合は要確認");
		}

	}

	//ボタンのイベント関数
	public virtual void TapEvent(){
	}

	//押下・離したときのイベント関数（シーンのEventTriggerから呼ばれる）
	public virtual void pointerDown(){
	}

	public virtual void pointerUp(){
	}

}
