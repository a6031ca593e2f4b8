/*
 * Drives a horizontal carousel of five reusable RecipeListItem slots over RecipeManager's recipe
 * list. Update reads mouse or touch input: a drag moves itemList, a quick short release counts as
 * a tap that adds a recipe to the team, and otherwise the drag speed carries on as momentum. When
 * input stops, the list snaps the selected slot to the center. selectNext and selectPrevious shift
 * the selected slot and the recipe index together, recycling the slot that falls off one end to
 * the other end. Initialize must run before the first Update, since Update uses the manager.
 */
using UnityEngine;
using GameDefine;
using System;

public class RecipeList : MonoBehaviour {
	/// <summary>
	/// Slot spacing; five slots at 1.8 make 9.0, which is LIST_WIDTH, so moving a slot by
	/// LIST_WIDTH puts it at the opposite end of the row.
	/// </summary>
	private const float INTERVAL = 1.8f;
	private const float LIST_WIDTH = 9.0f;
	/// <summary>
	/// Tap limits for selectItem: a press must last under 0.3 seconds and move less than 15 screen
	/// units.
	/// </summary>
	private const float LIMIT_TIME = 0.3f;
	private const float LIMIT_DISTANCE = 15f;
	private RecipeManager manager;
	public RecipeListItem listItem;
	private GameObject itemList;
	private BoxCollider2D myCollider;
	private bool isTouched;
	private Vector3 originalPos;
	private Vector3 beforePos;
	private float tapStartTime;
	private float scrollSpd;
	private bool isStop = true;
	/// <summary>
	/// Ring of slots; selectIdx is the centered slot in this ring and starts at 2 to match the
	/// layout built in Initialize.
	/// </summary>
	private RecipeListItem[] items = new RecipeListItem[5];
	/// <summary>
	/// Index into the manager's recipe list of the selected recipe; it wraps around at both ends in
	/// selectNext and selectPrevious.
	/// </summary>
	public int itemIdx;
	private int selectIdx = 2;


	// Use this for initialization
	void Start () {
		this.myCollider = this.gameObject.GetComponent<BoxCollider2D>();
	}

	void Update () {

		if(GameObject.Find("SceneManager").GetComponent<RecipeManager>().m_playingData.subWindowIsActive){
			return;
		}

		// At the last recipe the next arrow is hidden, at the first the previous arrow, otherwise
		// both show; the end check comes first.
		if (itemIdx + 1 >= getRecipeCount()) {
			manager.NotShowRecipeNextArrow();
		} else if (itemIdx <= 0) {
			manager.NotShowRecipeBeforeArrow();
		} else {
			manager.ShowRecipeArrow();
		}

	    if (isTouched) {
			// On a device, a touch that vanishes without a release ends the drag without selecting
			// anything.
			if (!Application.isEditor && Input.touchCount == 0) {
				isTouched = false;
			} else if (touchUp()) {
				isTouched = false;
				selectItem();
			} else {
				scrollList();
			}
		} else {
			// With no drag in progress, momentum and snapping are applied every frame before
			// checking for a new press.
			setItemPosition();
			if (touchDown()) {
				isTouched = true;
				beforePos = touchPos();
				originalPos = touchPos();
				isStop = false;
				tapStartTime = Time.time;
			}
		}
		setItemScale();
	}

	public void Initialize(RecipeManager manager) {
		this.manager = manager;
		itemList = this.transform.FindChild("itemList").gameObject;
		Vector3 pos;
		for (int i = 0; i < 5; i++) {
			// Slots sit at x = -3.6, -1.8, 0, 1.8, 3.6 around this object; only the centre slot,
			// index 2, keeps full scale.
			pos = new Vector3((i - 2) * INTERVAL, 1.85f, 0);
			RecipeListItem item = (RecipeListItem)Instantiate (listItem, transform.position + pos, Quaternion.identity);
			item.transform.parent = itemList.transform;
			if (i != 2) {
				item.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
			}
			items[i] = item;
		}
		for (int i = 0; i < 5; i++) {
			// Slots get recipe indices -2 to 2, so the centre slot shows recipe 0.
			setRecipe (i, (i - 2));
		}
	}

	public void deActiveSelectedIconAll () {
		foreach (RecipeListItem item in items) {
			item.setSelectedIcon(false);
		}
	}

	public void deActiveSelectedIcon (RecipeBase recipe) {
		foreach (RecipeListItem item in items) {
			if (item.Recipe == recipe) {
				item.setSelectedIcon(false);

				GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE( "se_recipe_teamremove" );
				return;
			}
		}
	}

	public void activateSelectedIcon(RecipeBase[] recipes) {
		foreach (RecipeListItem item in items) {
			if (item.Recipe != null) {
				// A slot is marked selected when its recipe appears anywhere in the given array;
				// empty slots are always cleared.
				item.setSelectedIcon(Array.IndexOf(recipes, item.Recipe) >= 0);
			} else {
				item.setSelectedIcon(false);
			}
		}
	}

	public void SetSelectRecipeData(RecipeBase recipe){
		foreach (RecipeListItem item in items) {

			// Matches by recipe id rather than instance, so updated data for the same recipe
			// replaces what the slot shows.
			if( item.Recipe != null && item.Recipe.id == recipe.id ){
				item.setData(recipe);
				return;
			}

		}
	}

	private void scrollList() {
		//前のレシピを選択できず先頭なら、右方向へはスクロールしない
		if ((items[selectIdx].transform.position.x > 0.9f) && !selectPrevious() && (itemIdx <= 0)) {
			if (beforePos.x < touchPos().x) {
				return;
			}
		}
		//次のレシピを選択できないなら、左方向へはスクロールしない
		if ((items[selectIdx].transform.position.x < -0.9f) && !selectNext() && (itemIdx <= getRecipeCount() - 1)) {
			if (beforePos.x > touchPos().x) {
				return;
			}
		}
		// World-space x distance moved since the last frame; it stays in scrollSpd after release
		// and becomes the momentum setItemPosition uses.
		scrollSpd = Camera.main.ScreenToWorldPoint(touchPos()).x - Camera.main.ScreenToWorldPoint(beforePos).x;
		beforePos = touchPos();
		itemList.transform.position = itemList.transform.position + new Vector3(scrollSpd, 0, 0);
	}

	//レシピを移動する
	private void setItemPosition() {
		//レシピがスクロールしたら
		if (scrollSpd != 0) {
			// During momentum the selection also shifts at ±0.9; if no neighbour can be selected,
			// the momentum stops at once.
			if ((items[selectIdx].transform.position.x > 0.9f) && (!selectPrevious())) {
				scrollSpd = 0;
			}
			if ((items[selectIdx].transform.position.x < -0.9f) && (!selectNext())) {
				scrollSpd = 0;
			}
			itemList.transform.position = itemList.transform.position + new Vector3(scrollSpd, 0, 0);
			// Momentum decays 5% per frame and is zeroed below 0.1; a speed of 1.0 stops after
			// about 45 frames (0.95^45 ≈ 0.099).
			scrollSpd = scrollSpd * 0.95f;
			if (Math.Abs(scrollSpd) < 0.1f) {
				scrollSpd = 0f;
			}
		} else if (!isStop) {
			// Snap: each frame the list moves a quarter of the centre slot's offset, e.g. 0.8 then
			// 0.6 then 0.45, until the offset is under 0.1, then moves the rest and stops.
			if (Mathf.Abs(items[selectIdx].transform.position.x) >= 0.1f) {
				itemList.transform.localPosition -= new Vector3(items[selectIdx].transform.position.x / 4.0f, 0, 0);
			} else {
				itemList.transform.localPosition -= new Vector3(items[selectIdx].transform.position.x, 0, 0);
				isStop = true;
			}
		}
	}

	//次に選択するレシピへ移動
	private bool selectNext() {
		// The next slot in the ring; an empty slot blocks the move and returns false without
		// changing state.
		int selectNext = ((selectIdx+1) % items.Length);
		if(items[selectNext].isEmpty) {
			return false;
		}
		selectIdx = selectNext;
		itemIdx++;
		if (itemIdx >= getRecipeCount()) {
			itemIdx -= getRecipeCount();
		}
		// (selectIdx + 2) % 5 is the slot two places ahead. If it is still left of centre, it is
		// the one that just left the far left end, so it moves 9.0 to the right and loads recipe
		// itemIdx + 2.
		int moveItemIdx = ((selectIdx + 2) % this.items.Length);
		if (items[moveItemIdx].transform.position.x < 0) {
			items[moveItemIdx].transform.localPosition += new Vector3(LIST_WIDTH, 0, 0);
			setRecipe(moveItemIdx, itemIdx+2);
		}
		manager.setItemDataText(itemIdx);
		return true;
	}

	//前に選択するレシピへ移動
	private bool selectPrevious() {
		// Adding 4 modulo 5 is the same as stepping back one slot without going negative.
		int selectPrevious = ((selectIdx+4) % items.Length);
		if(items[selectPrevious].isEmpty) {
			return false;
		}
		selectIdx = selectPrevious;
		itemIdx--;
		if (itemIdx < 0) {
			itemIdx += getRecipeCount();
		}
		// (selectIdx + 3) % 5 is two slots behind; if it is right of centre it moves 9.0 left and
		// loads recipe itemIdx - 2.
		int moveItemIdx = ((selectIdx + 3) % this.items.Length);
		if (items[moveItemIdx].transform.position.x > 0) {
			items[moveItemIdx].transform.localPosition -= new Vector3(LIST_WIDTH, 0, 0);
			setRecipe(moveItemIdx, itemIdx-2);
		}
		manager.setItemDataText(itemIdx);
		return true;
	}

	private int getRecipeCount() {
		return manager.m_recipeList.Count;
	}
	
	private RecipeBase getRecipe(int idx) {
		return manager.getRecipe(idx);
	}

	//レシピのスケールを変更
	private void setItemScale() {
		for (int i=0;i < 5;i++) {
			if (i == selectIdx) {
				// Scale steps by 0.05 per frame, so moving between 0.8 and 1.0 takes four frames.
				if (items[i].transform.localScale.x < 1) {
					items[i].transform.localScale += new Vector3(0.05f, 0.05f, 0);
				}
			} else if (items[i].transform.localScale.x > 0.8) {
				items[i].transform.localScale -= new Vector3(0.05f, 0.05f, 0);
			}
		}
	}

	//レシピをタップされたときの処理
	private void selectItem() {
		// A tap only counts in team edit mode, and only when released within LIMIT_TIME of the
		// press and within LIMIT_DISTANCE of where it started.
		if (manager.Mode == RecipeManager.RecipeMode.TEAM_EDIT && (Time.time - tapStartTime < LIMIT_TIME)
			&& Vector3.Distance(touchPos(), originalPos) < LIMIT_DISTANCE) {
			Vector2 mp = (Vector2)(Camera.main.ScreenToWorldPoint(touchPos()));
			//選択したレシピが右ボタン（次を選択するボタン）をタップしたかどうか
			if (items[selectIdx].tap(mp)) {
				//チームに登録してボタンを光らせる
				if (manager.addToTeam(itemIdx)) {
					items[selectIdx].setSelectedIcon(true);
				}
			//次のレシピが右ボタンをタップしたかどうか
			} else if (items[nextSelectIdx()].tap(mp)) {
				//チームに登録してボタンを光らせ、右ボタンを押したことにする
				if (manager.addToTeam(itemIdx + 1)) {
					// A tap on the right-hand neighbour adds that recipe and then moves the
					// selection onto it.
					items[nextSelectIdx()].setSelectedIcon(true);
					selectNext();
				}
			//前のレシピが左ボタン（前を選択するボタン）をタップしたかどうか
			} else if(items[prevSelectIdx()].tap(mp)) {
				//チームに登録してボタンを光らせ、左ボタンを押したことにする
				if (manager.addToTeam(itemIdx-1)) {
					items[prevSelectIdx()].setSelectedIcon(true);
					selectPrevious();
				}
			}

			//レシピ選択時のSEを流す
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE( "se_recipe_teamadd" );

		}
	}

	//選択する次のレシピアイコンを設定
	private void setRecipe(int itemIdx, int recipeIdx) {
		// The selected-icon state is only refreshed in team edit mode; in other modes the slot
		// keeps its previous icon state.
		items[itemIdx].setData(getRecipe(recipeIdx));
		if (manager.Mode == RecipeManager.RecipeMode.TEAM_EDIT) {
			items[itemIdx].setSelectedIcon(manager.isSelected(recipeIdx));
		}
	}

	//次に選択するレシピを返す
	private int nextSelectIdx() {
		return ((selectIdx+1) % items.Length);
	}

	//前に選択していたレシピを返す
	private int prevSelectIdx() {
		return ((selectIdx+4) % items.Length);
	}

	/// <summary>
	/// A press starts only when no popup is open and the press point lies inside this object's
	/// collider; the editor uses the left mouse button, a device uses the first touch.
	/// </summary>
	private bool touchDown() {
		if (PopUpMenu.existPopUp ()) {
			return false;
		}
		if (Application.isEditor) {
			if (Input.GetMouseButtonDown (0)) {
				Vector2 mp = (Vector2)(Camera.main.ScreenToWorldPoint (touchPos ()));
				if (myCollider.OverlapPoint (mp)) {
					return true;
				}
			}
		} else {
			if (touching () && Input.touches [0].phase == TouchPhase.Began) {
				//クリックしたワールド座標を調べる
				Vector2 mp = (Vector2)(Camera.main.ScreenToWorldPoint (touchPos ()));
				//自分のオブジェクトの範囲内にないなら
				if (myCollider.OverlapPoint (mp)) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike touchDown, a release anywhere on screen counts.
	/// </summary>
	private bool touchUp() {
		if (PopUpMenu.existPopUp ()) {
			return false;
		}
		if (Application.isEditor) {
			if (Input.GetMouseButtonUp (0)) {
				return true;
			}
		} else {
			if (touching () && Input.touches[0].phase == TouchPhase.Ended) {
				return true;
			}
		}
		return false;
	}

	private bool touching() {
		if (PopUpMenu.existPopUp ()) {
			return false;
		}
		if(Application.isEditor){
			return Input.GetMouseButton(0);
		}else{
			return (Input.touchCount > 0);
		}
	}

	/// <summary>
	/// Screen-space position; callers reach the device branch only after a touch is known to exist.
	/// </summary>
	private Vector3 touchPos() {
		if (Application.isEditor) {
			return Input.mousePosition;  
		} else {
			return Input.touches [0].position;
		}
	}
}
