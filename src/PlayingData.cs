/*
 * Holds the current scene and session flags, kept by SceneCommon as m_playingData and read by
 * Event_SceneChange before it acts.
 */
using UnityEngine;

public class PlayingData {

	public Scene_Define.SCENE_NAME nowSceneName;

	public bool cantTapButton;    //通信中はボタンを押せないように制限する。websocket通信でアウト箇所がある場合はこっちを使用させる。

	public bool subWindowIsActive;
	
	public bool isChanging = true;

	//シーンチェンジの状態
	public Scene_Define.SCENE_CHANGE_STATE sceneChangeState;
}
