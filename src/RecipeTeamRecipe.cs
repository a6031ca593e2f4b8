/*
 * One team slot that shows a recipe's icon and level and has a collider for taps. Initialize
 * caches the SpriteRenderer, the collider and the BeansCost/Value text before calling setRecipe,
 * and all other members depend on that cache. setRecipe stores the recipe and its index. It then
 * either shows the icon and level or clears the sprite and hides the BeansCost child, keeping the
 * empty flag in step.
 */
using UnityEngine;

public class RecipeTeamRecipe : MonoBehaviour
{
	private BoxCollider2D myCollider;	// タップできる領域
	private RecipeBase recipe;			// れしぴ
	private SpriteRenderer sprite;		// アイコン

	/// <summary>
	/// Shows the recipe's level, as setBeansCost writes recipe.level into it.
	/// </summary>
	private TextMesh BeansCost;			// レシピのレベル表示

	private bool empty = true;			// 空かどうか

	// 要素が何番だったか検索しやすいように、番号を登録しています。
	public int recipeIdx = -1;

	// れしぴ
	public RecipeBase Recipe {
		get {
			return recipe;
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void Initialize( RecipeBase recipe, int idx ) {
		this.setObjects ();
		this.setRecipe (recipe, idx);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setRecipe( RecipeBase recipe, int idx ) {
		this.recipeIdx = idx;
		this.recipe = recipe;

		if (recipe != null) {
			setSprite (recipe.rId);
			setBeansCost ();
			setActiveBeansCost( true );
			empty = false;
		} else {
			this.sprite.sprite = null;
			setActiveBeansCost( false );
			empty = true;
		}
		
	}

	public bool isEmpty() {
		return empty;
	}

	// 与えられたれしぴと比較
	public bool CompareRecipe( RecipeBase recipe ) {
		// Reference equality: a different object with the same id does not match, while passing
		// null matches any empty slot.
		return this.recipe == recipe;
	}

	// あたり判定
	public bool tap( Vector2 tapPoint ) {
		return myCollider.OverlapPoint( tapPoint );
	}

	// レシピアイコンのセット
	private void setSprite( int id ) {
		// The icon comes from the stored recipe, so setRecipe must assign recipe before this runs.
		sprite.sprite = recipe.getIcon ();
	}

	// テキストのセット
	private void setBeansCost() {
		this.BeansCost.text = recipe.level.ToString();
	}

	// 表示切替
	private void setActiveBeansCost( bool act ) {
		this.gameObject.transform.FindChild ("BeansCost").gameObject.SetActive (act);
	}

	// オブジェクトのセット
	private void setObjects () {
		this.sprite = this.gameObject.GetComponent<SpriteRenderer> ();
		this.myCollider = this.gameObject.GetComponent<BoxCollider2D> ();
		this.BeansCost = this.gameObject.transform.FindChild ("BeansCost/Value").GetComponent<TextMesh>();
	}
}
