/*
 * Popup variant that slides vertically. On the first Update while initFlag is set, it widens
 * baseView to the content width, shows the canvas, slides the content in from 1.2 screen heights
 * up and plays a sound, then clears the flag. onClose slides the content to 1.5 screen heights
 * over closeTime and calls closeCallBack when done.
 */
using UnityEngine;

public class VirticalPopUp : PopUpMenu {
	
	// Update is called once per frame
	void Update () {
		
		//ポップアップの初期化時
		if( initFlag ){

			//キャンバス内のオブジェクトから、下画面クリック用コライダの横幅をモーダル用コライダの横幅に合わせる
			RectTransform contentTrans = contentView.GetComponent<RectTransform>();
			// sizeDelta is a struct, so it is copied, changed and written back; changing the copy
			// alone would have no effect.
			Vector2 sizeDelta = baseView.GetComponent<RectTransform>().sizeDelta;
			sizeDelta.x = contentTrans.sizeDelta.x;
			baseView.GetComponent<RectTransform>().sizeDelta = sizeDelta;

			//本体を表示する
			canvasGroup.alpha = 1.0f;		

			//本体をアニメーションさせる
			float height = Screen.height;

			// MoveFrom jumps to the given y and animates back to the current position.
			// ignoretimescale keeps the slide running even when Time.timeScale is 0.
			iTween.MoveFrom( contentView, 
			                iTween.Hash("y", height * 1.2f,
			            "time", 0.5f,
			            "easetype", iTween.EaseType.easeInQuint,
			            "ignoretimescale", true));


			//このクラスのインスタンスにアクセスする
			this.sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();    

			//ポップアップオープンのSEを出す
			this.sceneCommon.PlaySE( "se_common_makimono" );

			//ポップアップ初期化を抜ける
			initFlag = false;
		}

	}

	public void onClose(){
		//本体をアニメーションさせる
		float height = Screen.height;

		// closeCallBack is looked up by name on this gameObject when the move completes, so the
		// popup is only finished after closeTime.
		iTween.MoveTo( contentView, 
		              iTween.Hash("y", height * 1.5f,
			        "time", closeTime,
			        "easetype", iTween.EaseType.easeInQuint,
			        "ignoretimescale", true,
			        "oncomplete", "closeCallBack",
			        "oncompletetarget", gameObject) );

		//このクラスのインスタンスにアクセスする
		this.sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();    

		//ポップアップクローズのSEを出す
		this.sceneCommon.PlaySE( "se_common_makimono" );
	}
}
