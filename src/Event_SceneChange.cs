/*
 * On tap, requests a change to m_nextSceneName. It first checks the tutorial limit, the tap lock,
 * the sub-window flag, and whether the target is already the current scene.
 */
using UnityEngine;

public class Event_SceneChange : EventBase {

	public Scene_Define.SCENE_NAME m_nextSceneName;
	
	// Use this for initialization
	void Start () {

		//ボタンイベント初期化
		Initialize();
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){


		SceneCommon sceneManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		PlayingData plData = sceneManager.m_playingData;

		//チュートリアルの制限がかかっていたら、シーンを変えない
		if(!TutorialManager.GetCanSceneChange(m_nextSceneName)){
			return;
		}

		//ボタンを押せない状態、またはサブウインドウが立ち上がっていたら起動しない。
		if(plData.cantTapButton || sceneManager.GetSubWindowActiveFlag()){
			return;
		}
		
		//現在のシーンと遷移先のシーンが同一ならシーン遷移しない
		if(plData.nowSceneName == m_nextSceneName){
			return;
		}

		// The lock is set before SceneChange, so a second tap during the transition stops at the
		// cantTapButton check.
		sceneManager.m_playingData.cantTapButton = true;
		
		if(sceneManager != null){
			sceneManager.SceneChange(m_nextSceneName);
		}


	}
}
