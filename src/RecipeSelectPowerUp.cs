/*
 * A mode-select tile that switches the recipe scene into power-up mode when tapped. Update checks
 * each mouse press in the editor, or the start of the first touch on a device, against its
 * BoxCollider2D after converting the point to world space with the main camera. It skips while
 * RecipeManager's playing data marks a sub-window active. tapEvent retitles the canvas and shows
 * the description text. It then shows the power-up UI and recipe list, hides the mode selector,
 * sets RecipeManager.Mode to POWER_UP and plays the confirm sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeSelectPowerUp : MonoBehaviour {
	private BoxCollider2D myCollider;	// タップできる領域

	private GameObject powerUpUI;		// れしぴパワーアップ用UI
	private GameObject recipeList;		// れしぴリスト
	private GameObject selectMode;		// 選択中アイコン

	// Use this for initialization
	void Start () {
		// With no BoxCollider2D this stays null and Update ignores all input.
		this.myCollider = this.gameObject.GetComponent<BoxCollider2D>();

		// Reached through the Canvas transform because GameObject.Find returns only active
		// objects, and this UI is switched on later by tapEvent.
		this.powerUpUI = GameObject.Find ("Canvas").transform.Find ("PowerUp").gameObject;
		this.recipeList = GameObject.Find ("SceneObjects/RecipeMain/RecipeList").gameObject;
		this.selectMode = GameObject.Find ("SceneObjects/RecipeMain/Select").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// コライダー未設定ならスキップ
		if (this.myCollider == null) {
			return;
		}

		// サブウィンドウがアクティブならスキップ
		if (GameObject.Find ("SceneManager").GetComponent<RecipeManager>().m_playingData.subWindowIsActive) {
			return;
		}

		// マウスのボタンが押されたら
		if (Application.isEditor) {
			if (Input.GetMouseButtonDown (0)) {
				// マウスポインタの位置のスクリーン座標をワールド座標に変換
				Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				// マウスのあたり判定
				if( myCollider.OverlapPoint( tapPoint ) ) {	
					tapEvent();
				}
			}
		}
		else {
			// Only a touch in its Began phase counts, so holding a finger down fires once, not
			// every frame.
			if (Input.touchCount > 0  &&  Input.touches[0].phase == TouchPhase.Began) {
				// スマホ情報からタッチ開始位置を取得
				Vector2 tapPoint = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
				
				// あたり判定
				if( myCollider.OverlapPoint( tapPoint ) ) {	
					tapEvent();
				}
			}
		}
	}

	public void tapEvent() {
		
		// テキスト変更
		GameObject.Find ( "Canvas/Title/Text" ).GetComponent<Text>().text = "強化";

		// 説明テキスト設定
		GameObject.Find ("Canvas").transform.FindChild ("Description").gameObject.SetActive(true);
		// The description object is activated just above, because GameObject.Find would not locate
		// this text while its parent is inactive.
		GameObject.Find ("Canvas/Description/Image/Text").GetComponent<Text>().text = "れしぴの強化ができるのだ";

		// 表示切替
		this.powerUpUI.SetActive (true);
		this.recipeList.SetActive (true);
		this.selectMode.SetActive (false);

		// シーンモード切替
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<RecipeManager>().Mode = RecipeManager.RecipeMode.POWER_UP;

		// SE鳴らす
		GameObject.Find ( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().PlaySE("se_common_yes_button");
	}
}
