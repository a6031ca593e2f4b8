/*
 * A horizontally scrolled row of five RecipeTeam objects under a Teams parent, with selectIdx
 * marking the team in focus. Update runs a touch state machine. A press inside the collider starts
 * tracking, and dragging moves the Teams parent by 1.2 times the finger's world-space x delta.
 * Release either counts as a tap on the focused team or leaves the last drag delta to decay as
 * inertia. When the focused team's world x passes ±3, focus moves to the neighbour, refreshing the
 * selected icons and the shared cost texts. When idle, the parent eases back until the focused
 * team sits at world x 0. Public queries and additions act on the focused team unless a team index
 * is passed.
 */
using UnityEngine;
using System;

public class RecipeTeamList : MonoBehaviour{
	private const float LIMIT_TIME = 0.3f;		// フリック判定時間
	private const float LIMIT_DISTANCE = 15f;	// フリック判定距離
	private RecipeManager manager;
	private Vector3 originalPos;	// タッチ開始位置
	private Vector3 tapStartPos;	// タップ開始位置
	private bool isTouched;			// タッチフラグ
	private BoxCollider2D myCollider;
	private GameObject teamsObject;	// チームたちの親オブジェクト宣言
	private RecipeTeam[] teams = new RecipeTeam[5];	// チーム保持

	private int selectIdx;			// かかっているチームのインデックス
	private float tapStartTime;		// タップ開始時間
	private float scrollSpd;		// スクロールスピード
	private bool isStop = true;		// 移動中ではないか

	public void Initialize(RecipeManager manager) {
		this.manager = manager;
		this.teamsObject = this.gameObject.transform.FindChild ("Teams").gameObject;
		this.myCollider = this.gameObject.GetComponent<BoxCollider2D> ();
		this.teams [0] = this.gameObject.transform.FindChild ("Teams/Team1").GetComponent<RecipeTeam> ();
		this.teams [1] = this.gameObject.transform.FindChild ("Teams/Team2").GetComponent<RecipeTeam> ();
		this.teams [2] = this.gameObject.transform.FindChild ("Teams/Team3").GetComponent<RecipeTeam> ();
		this.teams [3] = this.gameObject.transform.FindChild ("Teams/Team4").GetComponent<RecipeTeam> ();
		this.teams [4] = this.gameObject.transform.FindChild ("Teams/Team5").GetComponent<RecipeTeam> ();

		foreach (RecipeTeam team in this.teams) {
			team.Initialize ();
		}
	}

	// Update is called once per frame
	void Update () {
		// サブウィンドウがアクティブならスキップ
		if ( GameObject.Find ("SceneManager").GetComponent<RecipeManager>().m_playingData.subWindowIsActive ) {
			return;
		}

		// 矢印表示切替
		if (selectIdx+1 >= teams.Length) {
			this.manager.NotShowTeamNextArrow();
		}
		else if(selectIdx <= 0){
			this.manager.NotShowTeamBeforeArrow();
		}
		else {
			this.manager.ShowTeamArrow();
		}

		// チュートリアル中
		// タップ・フリック処理はすべてキャンセル
		if( TutorialManager.GetIsTutorial() ) {
			return;
		}

		if (isTouched) {
			if (Application.isEditor) {
			} else {
				// タッチできてなかったら、位置を戻す
				if (!touching ()) {
					// A finger that disappeared without a release phase shifts the parent back by
					// the focused team's world x, then ends tracking and stops motion.
					teamsObject.transform.localPosition -= new Vector3 (teams[selectIdx].transform.position.x, 0, 0);
					isStop = true;
					isTouched = false;
				}
			}

			// タップをあげたかどうか
			if (touchUp ()) {
				isTouched = false;
				selectItem ();
			} else {
				scrollTeams ();
			}
		} else {
			// Inertia and settling run only while not tracking, before a new press is checked.
			setTeamsPosition ();
			if (touchDown ()) {
				isStop = false;
				isTouched = true;
				originalPos = touchPos ();
				tapStartPos = originalPos;
				tapStartTime = Time.time;
			}
		}
	}
	
	public bool addRecipe(RecipeBase recipe, int idx) {
		return this.teams [this.selectIdx].addRecipe(recipe, idx);
	}

	public bool addRecipe(int idx, RecipeBase recipe, int recipeIdx) {
		return this.teams [idx].addRecipe(recipe, recipeIdx);
	}

	// レシピたち
	public RecipeBase[] getRecipes() {
		return this.teams [this.selectIdx].getRecipes();
	}

	// 今かかってるリストにあるかどうか
	public bool containRecipe(RecipeBase recipe) {
		return this.teams [this.selectIdx].containRecipe (recipe);
	}

	// recipeIdxs()をチームごとに実行
	public int[][] teamListIdxs() {
		int[][] ret = new int[teams.Length][];
		for(int i = 0; i < this.teams.Length; i++) {
			ret[i] = this.teams[i].recipeIdxs();
		}
		return ret;
	}

	// 合計コストのテキストをセット
	public void SetTotalBeansCost() {
		this.teams [this.selectIdx].SetTotalBeansCost ();
	}

	// レシピパワーアップ時にレシピ変更の可能性があるので、更新しています。
	public void SetPowerUpRecipe( RecipeBase recipe ) {
		foreach (RecipeTeam team in this.teams) {
			team.SetBeansCost(recipe);
			team.SetTotalBeansCost();
		}
		this.teams [this.selectIdx].SetTotalBeansCost ();
	}

	// スクロールチーム処理
	private void scrollTeams() {
		// 片方に居たら、選択チームを移行して、delエリアを超えていないかチェック
		if (teams[selectIdx].transform.position.x > LIMIT_TIME * 10) {
			if( !selectPrevious() ) {
				return;
			}
		} else if (teams[selectIdx].transform.position.x < LIMIT_TIME * -10) {
			if( !selectNext() ) {
				return;
			}
		}
		
		// タップしている間は動かす処理
		scrollSpd = Camera.main.ScreenToWorldPoint (touchPos ()).x - Camera.main.ScreenToWorldPoint (originalPos).x;
		scrollSpd *= 1.2f;
		teamsObject.transform.position += new Vector3 (scrollSpd, 0, 0);
		originalPos = touchPos();
	}

	// 次のチーム
	private bool selectNext() {
		int nextIdx = selectIdx + 1;

		// 範囲以上ならFalse返して取りやめる
		if (nextIdx >= teams.Length) {
			return false;
		}

		selectIdx = nextIdx;
		// Refreshes the recipe list's selected icons for the newly focused team and writes its
		// totals into the shared cost texts.
		manager.activateSelectedIcon (getRecipes ());
		teams [selectIdx].SetTotalBeansCost ();

		return true;
	}

	// 前のチーム
	private bool selectPrevious() {
		int preIdx = selectIdx - 1;

		// 範囲未満ならFalse返して取りやめる
		if (preIdx < 0) {
			return false;
		}

		selectIdx = preIdx;
		manager.activateSelectedIcon (getRecipes ());
		teams [selectIdx].SetTotalBeansCost ();

		return true;
	}

	// チーム移動の慣性(指を離した後の挙動)計算
	private void setTeamsPosition() {
		// チームリストの移動の慣性(指を離した後の挙動)の処理
		if (scrollSpd != 0) {
			if (teams[selectIdx].transform.position.x > LIMIT_TIME * 10) {
				if( !selectPrevious() ) {
					this.scrollSpd = 0;
				}
			} else if (teams[selectIdx].transform.position.x < LIMIT_TIME * -10) {
				if( !selectNext() ) {
					this.scrollSpd = 0;
				}
			}
			teamsObject.transform.position += new Vector3 (scrollSpd, 0, 0);
			scrollSpd *= 0.95f;

			// もしスピードが小さかったら処理終やめる
			if (Math.Abs (scrollSpd) <= LIMIT_TIME) {
				scrollSpd = 0;
			}
		}
		else if (!isStop) {
			// After inertia, each frame shifts the parent by a quarter of the focused team's world
			// x. Once the offset is under 0.3 it removes the rest and marks the list stopped, so
			// an offset of 2 goes 1.5, then 1.125, and so on.
			if (Mathf.Abs (teams[selectIdx].transform.position.x) >= LIMIT_TIME) {
				teamsObject.transform.localPosition -= new Vector3 (teams[selectIdx].transform.position.x / 4f, 0, 0);
			} else {
				teamsObject.transform.localPosition -= new Vector3 (teams[selectIdx].transform.position.x, 0, 0);
				isStop = true;
			}
		}
	}

	// リストのアイテムをタップした処理
	private void selectItem() {
		
		// 一定時間以内に指を話している場合は、実行する。
		if (Time.time - tapStartTime < LIMIT_TIME && Vector3.Distance (touchPos (), tapStartPos) < LIMIT_DISTANCE) {
			Vector2 hit_point = Camera.main.ScreenToWorldPoint (touchPos ());
			manager.removeFromTeam ( teams[selectIdx].tap (hit_point) );
		}
	}

	// タップ判定
	private bool touchDown() {
		if (Application.isEditor) {
			// マウスのボタンが押されたら
			if (Input.GetMouseButtonDown (0)) {
				// マウスポインタの位置のスクリーン座標をワールド座標に変換
				Vector2 tapPoint = Camera.main.ScreenToWorldPoint(touchPos());
				
				// マウスのあたり判定
				if( myCollider.OverlapPoint( tapPoint ) ) {	
					return true;
				}
			}
		}
		else {
			if (touching() && Input.touches[0].phase == TouchPhase.Began) {
				// スマホ情報からタッチ開始位置を取得
				Vector2 tapPoint = Camera.main.ScreenToWorldPoint(touchPos());
				
				// あたり判定
				if( myCollider.OverlapPoint( tapPoint ) ) {	
					return true;
				}
			}
		}
		return false;
	}

	// 指を離した判定
	private bool touchUp() {
		// ポップアップが表示されていたら、判定を行わない
		if (PopUpMenu.existPopUp ()) {
			return false;
		}
		
		if (Application.isEditor) {
			// マウスのボタンが押されたら
			if (Input.GetMouseButtonUp (0)) {
				return true;
			}
		} else { 
			if (touching() && Input.touches [0].phase == TouchPhase.Ended ) {
				return true;
			}
		}
		return false;
	}
	
	// タップしてるかどうか
	private bool touching() {
		// Both branches report whether the first pointer is down this frame; touchPos reads that
		// same pointer.
		if (Application.isEditor) {
			return Input.GetMouseButton (0);
		} else {
			return Input.touchCount > 0;
		}
	}
	
	// タップ位置
	private Vector3 touchPos() {
		if (Application.isEditor) {
			return Input.mousePosition;
		} else {
			// Devices always use the first touch, so callers must check touching() first.
			return Input.touches [0].position;
		}
	}
}
