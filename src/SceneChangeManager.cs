/*
 * Runs scene transitions as a handshake with the SceneCommon component found at
 * SceneObjects/Managers/SceneManager. StartChangeScene starts SceneEnd, which refuses to run
 * unless the current scene's state is NONE; it then locks input, sets WHILE_END, calls Finalize
 * and waits for the scene to report FINISH_END before loading the next scene. The shared Header
 * and Footer objects are found or created once, kept across loads, and hidden only for the ACTION
 * scene. SceneStart, run in the new scene, waits for its SceneCommon, sets WHILE_START, waits
 * within a frame limit for FINISH_START, then resets the state to NONE.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class SceneChangeManager : MonoBehaviour {

	/// <summary>
	/// This flag belongs to each instance while header and footer are static, so each
	/// SceneChangeManager instance repeats the find-or-create step on its first transition.
	/// </summary>
	private bool isDontDestroyOnLoad = false;
	public static GameObject header;
	public static GameObject footer;

	// Use this for initialization
	public void Start () {

	}

	// シーン遷移処理を開始する場合はコレを呼び出す
	public void StartChangeScene(Scene_Define.SCENE_NAME nowSceneName, Scene_Define.SCENE_NAME nextSceneName){
		// 遷移シーンが定義外の場合は遷移処理を中断
		if (nextSceneName == Scene_Define.SCENE_NAME.NONE){
			Debug.Log("未設定のシーンです");
			return;
		}

		// シーン遷移開始
		StartCoroutine(SceneEnd(nowSceneName, nextSceneName));

	}

	// 現在のシーンの終了動作
	// ++++ここ以下に、現在のシーンの終了動作を記述
	public IEnumerator SceneEnd(Scene_Define.SCENE_NAME nowSceneName, Scene_Define.SCENE_NAME nextSceneName){
		// 現在のシーン情報を取得
		SceneCommon nowSC = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

		// 現在のシーンが取得できない場合は、シーン遷移処理を中断する
		// ※既にシーン遷移処理中のシーンはアクティブで無い為（FinalizeCommon()で非アクティブ化してる）
		// アクティブになっているシーンを再写した場合は、シーン変更処理を中断する
		if(nowSC == null){
			Debug.Log("現在シーン変更中だと判断したため,シーン遷移処理を中断しました.");
			yield break;
		}

		// Any state other than NONE means a transition is already under way, so a second
		// StartChangeScene cannot start another one.
		if ( nowSC.GetSceneState() != Scene_Define.SCENE_CHANGE_STATE.NONE){
			Debug.Log("現在シーン変更中だと判断したため,シーン遷移処理を中断しました.");
			yield break;
		}

		// ここからシーン終了処理開始
		// ++++ここ以下に、シーン遷移の為の終了動作を記述
		// OnClickイベントを持つボタンの制御などのシーン変更動作制御を始めに書いていく

		// シーン遷移開始の為、ボタン制御フラグを操作不可にする
		nowSC.m_playingData.cantTapButton = true;
		// シーン変更中フラグをTRUE
		nowSC.m_playingData.isChanging = true;
		

		//終了処理
		// シーン遷移の為の終了動作を開始するために、終了待ち状態にする
		nowSC.SetSceneState(Scene_Define.SCENE_CHANGE_STATE.WHILE_END);

		//終了処理
		nowSC.Finalize ();

		// シーン終了処理が完了するまで待機
		while (nowSC.GetSceneState() != Scene_Define.SCENE_CHANGE_STATE.FINISH_END)
		{
			// There is no frame limit here, unlike in SceneStart: the coroutine waits as long as
			// the scene's own code takes to set FINISH_END.
			yield return null;
		}

		// ここから次シーンに変更するための処理を記述
		// 初回のみ
		if(!isDontDestroyOnLoad){
			// 次シーンに遷移する前にシーン固定化する必要がある為、イベントから外す
			// パスを指定してゲームオブジェクトを捜す
			header = GameObject.Find("Header");
			footer = GameObject.Find("Footer");

			if (header == null) {
				header = (GameObject)Instantiate(Resources.Load("Common/Prefab/Header"));
				header.name = "Header";
			}
			
			if (footer == null) {
				footer = (GameObject)Instantiate(Resources.Load("Common/Prefab/Footer"));
				footer.name = "Footer";
			}

			// 自身(ゲームオブジェクト)以外の全ゲームオブジェクトのヒエラルキー配下に置かれているシーンから
			// 別のシーンに遷移しても破棄させない
			GameObject.DontDestroyOnLoad(header);
			// DontDestroyOnLoad keeps both objects alive, and so keeps the static references
			// valid, after LoadScene replaces the scene.
			GameObject.DontDestroyOnLoad(footer);

			//次シーンに遷移する前にシーン固定化する処理を１回だけ実行する為                
			isDontDestroyOnLoad = true;
		}

		//アクションシーン時はHeaderとFooterを非表示
		if(nextSceneName == Scene_Define.SCENE_NAME.ACTION) {
			// header and footer are used here without null checks, so this relies on the
			// find-or-create step above having run at least once.
			header.SetActive(false);
			footer.SetActive(false);
		}
		else {
			header.SetActive(true);
			footer.SetActive(true);
		}

		// 次シーンのロード処理
		SceneManager.LoadScene(nextSceneName.ToString());

		//フッターが存在するなら
		if(footer != null) {
			FooterController footerController = footer.GetComponent<FooterController>();
			if(footerController != null) {
				footerController.CheckFooterButtonState(nextSceneName);
			}
		}
	}

	// 次シーンが始まる時の動作が必要なら記述
	public IEnumerator SceneStart(){
		// 処理 待ち時間発生防止処理
		int breakCounter = 0;
		// Gives the newly loaded scene a frame to appear before the first lookup.
		yield return null;

		// 次シーン(現在シーンなのに注意)のシーン情報を取得
		SceneCommon nextSC = FindSceneCommon();

		// アドレスが次シーンとなるまで待機する
		// ++++++++++++ただ、万が一次シーンが見つからないときに無限ループすることを防ぐ
		//              ため、ループに入ってから60フレーム過ぎたら、次シーンが見つからなくても
		//              強制脱出し、メッセージを表示するようにしている
		while (nextSC == null)
		{
			// 次シーン情報を取得を再試行する。
			nextSC = FindSceneCommon();
			// ブレイクカウント
			breakCounter++;
			// 次シーンの発見をあきらめるまでの処理
			if (breakCounter > 60)
			{
				Debug.Log("SceneCommonが見つからないためシーン遷移処理を中断しました.");

				yield break;
			}// ここまでが発見をあきらめるまでの処理

			// 処理 待ち時間発生防止処理
			yield return null;
		}

		// シーン遷移の為の開始動作を開始するために、遷移シーンを遷移開始待ち状態にする
		nextSC.SetSceneState(Scene_Define.SCENE_CHANGE_STATE.WHILE_START);

		// ブレイクカウントをリセットする
		breakCounter = 0;

		// 遷移シーンが遷移開始待ち状態になるまで待機する を繰り返す
		while (nextSC.GetSceneState() != Scene_Define.SCENE_CHANGE_STATE.FINISH_START)
		{
			// ブレイクカウント
			breakCounter++;
			// 遷移シーンの発見をあきらめるまでの処理
			if (breakCounter > 1000)
			{
				// 強制的に開始処理のステータスまで
				nextSC.SetSceneState(Scene_Define.SCENE_CHANGE_STATE.FINISH_START);
				// 強制的に黒板を消す
				GameObject.Find("Canvas/FrontObjects/BlackBoard").SetActive(false);

				Debug.Log("SceneCommonが見つからないためシーン遷移処理を中断しました.");

				yield break;
			}// ここまでが発見をあきらめるまでの処理

			// 処理 待ち時間発生防止処理
			yield return null;
		}// ここまでが遷移開始待ち状態になるまで待機する

		// 遷移シーンを遷移開始可能状態にする
		nextSC.SetSceneState(Scene_Define.SCENE_CHANGE_STATE.NONE);

		// Resetting to NONE is what lets the next SceneEnd pass its state check.
		yield break;
	}
	// ここまで次シーンにいるときの動作を記述

	private static SceneCommon FindSceneCommon(){
		// Returns null when the object is absent, so SceneStart can keep polling until the new
		// scene's manager exists.
		GameObject managerObject = GameObject.Find("SceneObjects/Managers/SceneManager");
		if (managerObject == null){
			return null;
		}
		return managerObject.GetComponent<SceneCommon>();
	}
}
