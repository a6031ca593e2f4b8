/*
 * One team of four recipe slots, plus three bean-cost texts for daizu, azuki and coffee. Every
 * RecipeTeam looks up the same Canvas paths, so all teams share those texts. Initialize must run
 * first: it binds the slots to the children recipe1 to recipe4, empties them, binds the texts and
 * sets them to "0". Adding a recipe fills the first empty slot and adds its amounts to the texts.
 * Tapping a slot removes its recipe, shifts later slots forward and subtracts its amounts. The
 * texts hold the running totals and are parsed back as ints on each change, while
 * SetTotalBeansCost rebuilds them from the slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeTeam : MonoBehaviour {

	private RecipeTeamRecipe[] recipes = new RecipeTeamRecipe[4];	// チームのれしぴ
	private Text[] totalBeansCost = new Text[3];					// 合計コストのテキスト

	// Use this for initialization
	void Start () {

	}

	public void Initialize() {
		this.recipes [0] = this.gameObject.transform.FindChild ("recipe1").GetComponent<RecipeTeamRecipe> ();
		this.recipes [1] = this.gameObject.transform.FindChild ("recipe2").GetComponent<RecipeTeamRecipe> ();
		this.recipes [2] = this.gameObject.transform.FindChild ("recipe3").GetComponent<RecipeTeamRecipe> ();
		this.recipes [3] = this.gameObject.transform.FindChild ("recipe4").GetComponent<RecipeTeamRecipe> ();

		foreach ( RecipeTeamRecipe recipe in this.recipes ) {
			recipe.Initialize( null, -1 );
		}

		this.totalBeansCost [ 0 ] = GameObject.Find ("Canvas").transform.Find ("TeamEdit/TotalBeans/DaizuValue").GetComponent<Text> ();
		this.totalBeansCost [ 1 ] = GameObject.Find ("Canvas").transform.Find ("TeamEdit/TotalBeans/AzukiValue").GetComponent<Text> ();
		this.totalBeansCost [ 2 ] = GameObject.Find ("Canvas").transform.Find ("TeamEdit/TotalBeans/CoffeeValue").GetComponent<Text> ();
		InitTotalBeansCost ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// 編集リストにレシピを追加する
	public bool addRecipe(RecipeBase recipe, int idx) {
		// すでに含まれているなら処理スキップ
		foreach(RecipeTeamRecipe r in this.recipes) {
			if(r.CompareRecipe(recipe)) {
				return false;
			}
		}

		// 空いてる要素を探して、追加
		foreach(RecipeTeamRecipe r in this.recipes) {
			if(r.isEmpty()) {
				r.setRecipe(recipe, idx);
				AddBeansCost(recipe);
				return true;
			}
		}
		return false;
	}

	// 編成リストに含まれているか
	public bool containRecipe(RecipeBase recipe) {
		foreach(RecipeTeamRecipe r in this.recipes) {
			if(r.CompareRecipe(recipe)) {
				return true;
			}
		}
		return false;
	}

	// 編集リストを返す
	public RecipeBase[] getRecipes() {
		// A new array of the four slot recipes in slot order, with null for empty slots.
		RecipeBase[] ret = new RecipeBase[4];
		for (int idx = 0; idx < 4; idx++) {
			ret [idx] = this.recipes [idx].Recipe;
		}
		return ret;
	}
	
	// タップ判定
	public RecipeBase tap( Vector2 tapPoint ) {
		RecipeBase tapRecipe = null;		//　探すれしぴ

		// From the hit slot onward, each slot takes the next slot's recipe and index, and the last
		// slot is emptied. Tapping slot 1 of [A,B,C,D] gives [A,C,D,empty] and returns B. Only the
		// first hit counts.
		for (int i = 0; i < this.recipes.Length; i++) {
			RecipeTeamRecipe t = this.recipes [i];

			if(tapRecipe == null) {
				if(t.tap(tapPoint)) {
					tapRecipe = t.Recipe;

					// 前から見ていって、後ろを前に持ってくる
					if(i == this.recipes.Length - 1) {
						t.setRecipe( null, -1);
					}
					else {
						t.setRecipe( this.recipes[i+1].Recipe, this.recipes[i+1].recipeIdx );
					}
				}
			}
			else {
				if(i == this.recipes.Length - 1) {
					t.setRecipe( null, -1);
				}
				else {
					t.setRecipe( this.recipes[i+1].Recipe, this.recipes[i+1].recipeIdx );
				}
			}
		}

		// A miss leaves tapRecipe null, which SubBeansCost ignores, and the caller receives null.
		SubBeansCost ( tapRecipe );

		return tapRecipe;
	}

	// 番号のリストを返す
	public int[] recipeIdxs() {
		int[] ret = new int[this.recipes.Length];
		for (int i = 0; i < ret.Length; i++) {
			ret [i] = this.recipes [i].recipeIdx;
		}
		return ret;
	}

	// 合計コストをテキストに設定
	public void SetTotalBeansCost() {
		this.InitTotalBeansCost();

		// Rebuilds the totals from the occupied slots, overwriting whatever another team last
		// wrote into the shared texts.
		RecipeBase beans = this.GetTotalBeansCost ();
		this.totalBeansCost[0].text = beans.daizuAmount.ToString();
		this.totalBeansCost[1].text = beans.azukiAmount.ToString();
		this.totalBeansCost[2].text = beans.coffeeAmount.ToString();
	}

	// 合計コストを初期化
	private void InitTotalBeansCost() {
		foreach ( Text bean in this.totalBeansCost ) {
			bean.text = "0";
		}
	}

	// 所属しているれしぴのコストの更新
	public void SetBeansCost ( RecipeBase recipe ) {
		foreach ( RecipeTeamRecipe teamRecipe in this.recipes ) {
			// 該当のれしぴを検索
			if( teamRecipe.Recipe != null && teamRecipe.Recipe.id == recipe.id ) {
				// アップデートして表示を変更
				teamRecipe.setRecipe ( recipe, teamRecipe.recipeIdx );
			}
		}
	}

	// 合計コストを取得
	private RecipeBase GetTotalBeansCost() {
		// The new RecipeBase only carries the three summed amounts.
		RecipeBase total = new RecipeBase ();

		foreach ( RecipeTeamRecipe recipe in this.recipes ) {
			if ( recipe.Recipe != null ) {
				total.daizuAmount	+= recipe.Recipe.daizuAmount;
				total.azukiAmount	+= recipe.Recipe.azukiAmount;
				total.coffeeAmount	+= recipe.Recipe.coffeeAmount;
			}
		}

		return total;
	}

	// 合計コストから減らす処理
	private void SubBeansCost ( RecipeBase subCost ) {
		if ( subCost == null ) {
			return;
		}

		// Arithmetic on the displayed values: a daizu text of "12" minus a daizuAmount of 5
		// becomes "7". The text must hold an integer for int.Parse to succeed.
		this.totalBeansCost [ 0 ].text = ( int.Parse ( this.totalBeansCost[0].text ) - subCost.daizuAmount ).ToString();
		this.totalBeansCost [ 1 ].text = ( int.Parse ( this.totalBeansCost[1].text ) - subCost.azukiAmount ).ToString();
		this.totalBeansCost [ 2 ].text = ( int.Parse ( this.totalBeansCost[2].text ) - subCost.coffeeAmount ).ToString();
	}

	// 合計コストに加える処理
	private void AddBeansCost ( RecipeBase addCost ) {
		if ( addCost == null ) {
			return;
		}
		
		// Same as SubBeansCost with addition, so "7" plus 5 gives "12".
		this.totalBeansCost [ 0 ].text = ( int.Parse ( this.totalBeansCost[0].text ) + addCost.daizuAmount ).ToString();
		this.totalBeansCost [ 1 ].text = ( int.Parse ( this.totalBeansCost[1].text ) + addCost.azukiAmount ).ToString();
		this.totalBeansCost [ 2 ].text = ( int.Parse ( this.totalBeansCost[2].text ) + addCost.coffeeAmount ).ToString();
	}
}
