/*
 * Runs a fade-style scene transition on a shared "ChangeCanvas" object. The static LoadStart plays
 * the close sound and, when needed, creates the canvas from a prefab. It raises the Header and
 * Footer canvases to sorting order 95, shows the canvas, stores the caller's action and plays
 * "Close". LoadEnd plays the open sound and "Open", hides the canvas, and queues an action that
 * puts Header and Footer back to 65. CloseEndCallback and OpenEndCallback run whichever action was
 * stored last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// シーンチェンジのアニメーションを行うクラス
/// </summary>
public class SceneChangeAnimation : MonoBehaviour
{
	/// <summary>
	/// オープンアニメーション終了時の処理
	/// </summary>
	public UnityAction openAction;

	/// <summary>
	/// クローズアニメーション終了時の処理
	/// </summary>
	public UnityAction closeAction;

	/// <summary>
	/// SE再生用のシーン共通オブジェクト
	/// </summary>
	private static SceneCommon sceneCommon;

	/// <summary>
	/// 読み込む際のオーダー値
	/// </summary>
	private static int beforeOrderHeader = 65;
	/// <summary>
	/// The order that Header or Footer had before the last LoadStart raised it; these statics are
	/// written but never read here.
	/// </summary>
	private static int beforeOrderFooter = 65;

	/// <summary>
	/// 初期化
	/// </summary>
	private void Start()
	{

	}

	/// <summary>
	/// 暗転を行う処理
	/// </summary>
	/// <param name="closeCallBack"></param>
	public static void LoadStart(UnityAction closeCallBack)
	{

		// LoadStart needs a SceneCommon at this path; if the object is missing, the Find result is
		// null and this line throws.
		sceneCommon = GameObject.Find(DefineData.NAME_SCENE_COMMON).GetComponent<SceneCommon>();
		sceneCommon.PlaySE("se_common_fusuma_close");

		// GameManager内にあるChangeCanvasがあるか検索
		GameObject changeCanvas = GameObject.Find("ChangeCanvas");

		// なければ生成する
		if (changeCanvas == null)
		{
			// The name is reset because Instantiate gives the clone a "(Clone)" suffix, and the
			// later Find("ChangeCanvas") calls would then miss it.
			changeCanvas = (GameObject)Instantiate(Resources.Load("Common/Prefab/ChangeCanvas"));
			changeCanvas.name = "ChangeCanvas";
		}

		// ヘッダーを取得複数あるかも知れんので
		GameObject headerCanvas = GameObject.Find("Header");
		GameObject footerCanvas = GameObject.Find("Footer");
		if (headerCanvas != null)
		{
			beforeOrderHeader = headerCanvas.GetComponent<Canvas>().sortingOrder;
			// The value 95 keeps Header and Footer drawn above canvases with a lower sortingOrder
			// while the transition plays.
			headerCanvas.GetComponent<Canvas>().sortingOrder = 95;
		}

		// フッターを取得複数あるかも知れんので
		if (footerCanvas != null)
		{
			beforeOrderFooter = footerCanvas.GetComponent<Canvas>().sortingOrder;
			footerCanvas.GetComponent<Canvas>().sortingOrder = 95;
		}

		changeCanvas.GetComponent<CanvasGroup>().alpha = 1;

		// 暗転が終わったらやる処理
		changeCanvas.GetComponent<SceneChangeAnimation>().closeAction = closeCallBack;

		// closeAction is assigned before the animation starts, so the action is in place when
		// CloseEndCallback runs at the end of "Close".
		changeCanvas.GetComponent<Animator>().Play("Close");

		// プレファブを破棄対象から外しておく
		DontDestroyOnLoad(changeCanvas);
		changeCanvas.transform.SetAsLastSibling();

	}


	/// <summary>
	/// Runs a full close-then-open cycle: when the close finishes, LoadEnd starts the open
	/// animation right away.
	/// </summary>
	public void LoadStart()
	{
		LoadStart(() =>
		{
			LoadEnd();
		});
	}

	/// <summary>
	/// フェードキャンバスを見えなくする処理
	/// </summary>
	public static void LoadEnd()
	{
		// ChangeCanvasが呼んだらオープンアニメーションを再生
		GameObject changeCanvas = GameObject.Find("ChangeCanvas");
		// If no ChangeCanvas exists, LoadEnd does nothing, so calling it before any LoadStart has
		// no effect.
		if (changeCanvas != null)
		{
			Debug.Log("オープンアニメーション開始");
			// SceneCommon is looked up again instead of reusing the cached one, because LoadEnd
			// can run in a scene that loaded after LoadStart.
			sceneCommon = GameObject.Find(DefineData.NAME_SCENE_COMMON).GetComponent<SceneCommon>();
			sceneCommon.PlaySE("se_common_fusuma_open");
			// 生成されたクローンにオープンアニメーションを再生する
			changeCanvas.GetComponent<Animator>().Play("Open");
			// 暗転が終わったらやる処理
			changeCanvas.GetComponent<SceneChangeAnimation>().openAction = () =>
			{
				// ヘッダーを取得複数あるかも知れんので
				GameObject headerCanvas = GameObject.Find("Header");
				GameObject footerCanvas = GameObject.Find("Footer");
				if (headerCanvas != null)
				{
					headerCanvas.GetComponent<Canvas>().sortingOrder = 65;
				}
				// フッターを取得複数あるかも知れんので
				if (footerCanvas != null)
				{
					footerCanvas.GetComponent<Canvas>().sortingOrder = 65;
				}
			};
			// The canvas is hidden right after "Open" is started; openAction is only queued here
			// and runs when OpenEndCallback is called.
			changeCanvas.GetComponent<CanvasGroup>().alpha = 0;
		}

	}

	public void CloseEndCallback( )
	{
		// Invoking closeAction before any LoadStart has set it throws, because the delegate is
		// still null.
		closeAction( );
	}

	public void OpenEndCallback( )
	{
		openAction( );
	}
}
