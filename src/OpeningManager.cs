/*
 * Plays the opening scene. Start loads local save data, initializes the scene and push
 * notifications, then starts two timed animations: a linear scroll of the text view and a
 * repeating per-image fade. It also schedules OpeningSkip to run after the scroll's full length.
 * OpeningSkip requests the title scene, fades the top canvas out, then hides the canvas and
 * requests the title scene again. iTween calls OpeningRoll, ImageFadeout and ImageFadeStart by
 * their string names, so renaming them silently breaks the animation.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDefine;
using UnityEngine.UI;

public class OpeningManager : SceneCommon {

	//オープニングの画面最上層のCanvasGroup
	//フェードアウトで画面を閉じるのに使う
	public CanvasGroup OpeningCanvas;
	public ScrollRect OpeningTextView;

	public List<CanvasGroup> imageList = new List<CanvasGroup>();
	/// <summary>
	/// Starts at -1 so the first ImageFadeStart call moves it to 0, the first image.
	/// </summary>
	private int page = -1;
	private float pageTime = 11f;
	private float pageFadeTime = 1f;

	void Start () {

		LocalSaveManager.Load ();

		//parent呼び出し
		Initialize (Scene_Define.SCENE_NAME.OPENING);

		//プッシュ通知の初期化
		gameObject.GetComponent<NotificationController>().Initialize();

		//全ての処理が終わったら準備OK
		LoadEnd ();

		//オープニング切り替えに必要な時間を算出
		float openingTime = (pageTime + pageFadeTime) * imageList.Count;
		// The total is one display period plus one fade per image: with 3 images, (11 + 1) * 3 =
		// 36 seconds, used both for the scroll length and for the OpeningSkip delay.
		Debug.Log( "openingTime：" + openingTime + "秒");

		//オープニングのスクロールアニメーション
		iTween.ValueTo(gameObject, iTween.Hash(
			"from"			, 1,
			"to"			, 0,
			"time"			, openingTime,
			"easeType"		, iTween.EaseType.linear,
			"onupdatetarget", gameObject,
			"onupdate"		, "OpeningRoll"
		));

		//オープニング画像のフェードアウトアニメーション
		ImageFadeStart ();

		//オープニング終了後に 実行
		CallWaitForSeconds (openingTime, () => {
            OpeningSkip();
		});
	}

	/// <summary>
	/// Each call advances page, waits pageTime, then fades that page's image from 1 to 0 over
	/// pageFadeTime; the tween's oncomplete calls this method again, so the chain keeps running and
	/// ImageFadeout ignores pages past the list.
	/// </summary>
	public void ImageFadeStart(){
		page++;
		CallWaitForSeconds (pageTime, () => {
			iTween.ValueTo(gameObject, iTween.Hash(
				"from"			, 1,
				"to"			, 0,
				"time"			, pageFadeTime,
				"easeType"		, iTween.EaseType.linear,
				"onupdatetarget"	, gameObject,
				"onupdate"		, "ImageFadeout",
				"oncomplete"		, "ImageFadeStart",
				"oncompletetarget"	, gameObject
				));
		});
	}

	//オープニングのスクロールアニメーション用メソッド
	public void OpeningRoll(float value){
		// A normalized position of 1 is the top and 0 the bottom, so tweening 1 to 0 scrolls the
		// text downward.
		OpeningTextView.verticalNormalizedPosition = value;
	}

	//オープニングスキップ処理
	public void OpeningSkip(){

		// Used both as the fade duration and as the wait before hiding the canvas, so both end
		// together.
		float fadedTime = 2f;

		//ここでもTitleSceneを呼び出しておく事、フェードアウト終了後にシーンが切り替わるまで、切り替わり処理をかけれるのです
		SceneChange(Scene_Define.SCENE_NAME.TITLE);

		iTween.ValueTo(gameObject, iTween.Hash(
			"from"		,	1,
			"to"		,	0,
			"time"		,	fadedTime,
			"easeType"	,	iTween.EaseType.linear,
			"onupdatetarget",	gameObject,
			"onupdate"		,	"OpeningFadeout"
		));

		CallWaitForSeconds (fadedTime, () => {
			OpeningCanvas.gameObject.SetActive(false);
			SceneChange(Scene_Define.SCENE_NAME.TITLE);
		});
	}

	//オープニング終了時の、オープニング固定描画フェードアウト用メソッド
	public void OpeningFadeout(float value){
		OpeningCanvas.alpha = value;
	}

	//オープニングスクロール終了後の、画像フェードアウト用メソッド
	public void ImageFadeout(float value){
		// The fade chain keeps advancing page after the last image, so indexes at or beyond the
		// count are ignored.
		if (this.page < this.imageList.Count) {
			this.imageList [this.page].alpha = value;
		}
	}
}
