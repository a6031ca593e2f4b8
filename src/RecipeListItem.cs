/*
 * Shows one recipe slot in a list. setData fills the slot's image and three ingredient cost labels
 * from a RecipeBase, or blanks the slot. tap hit-tests a point against the slot's 2D collider, and
 * setSelectedIcon shows or hides a highlight. Child objects are found on first use, so setData can
 * run before Start.
 */
using UnityEngine;

public class RecipeListItem : MonoBehaviour {

	GameObject sprite;
	GameObject cost;
	BoxCollider2D myCollider;
	GameObject selectedIcon;
	RecipeBase recipe;
    public bool isEmpty = true;

	public RecipeBase Recipe { 
		get {
			return this.recipe;
		} 
	}
	// Use this for initialization
	void Start () {
		this.myCollider = this.gameObject.GetComponent<BoxCollider2D> ();
	}

	public void setData(RecipeBase recipe) {
		if(this.sprite == null){
			this.sprite = this.gameObject.transform.FindChild ("RecipeImage").gameObject;
		}
		if (this.cost == null) {
			this.cost = this.gameObject.transform.FindChild ("Cost").gameObject;
		}
		this.recipe = recipe;
		// A null recipe or a negative rId leaves the slot empty, with no sprite and the cost
		// labels hidden.
		if (recipe == null || recipe.rId < 0) {
			sprite.GetComponent<SpriteRenderer> ().sprite = null; // un set sprite
            isEmpty = true;
			this.cost.SetActive (false);
		} else {
			this.setSprite (recipe.rId);
            isEmpty = false;
			this.cost.SetActive (true);
			SetCostText (this.cost,recipe);
		}
	}
    public bool tap(Vector2 tapPoint) {
		// Start must have run first so that myCollider is set.
		return myCollider.OverlapPoint (tapPoint);
	}
	public void setSelectedIcon(bool selected) {
		if (this.selectedIcon == null) {
			this.selectedIcon = this.gameObject.transform.FindChild ("Select").gameObject;
		}
		this.selectedIcon.SetActive (selected);
	}
	void setSprite(int id) {
		// The icon comes from the stored recipe, so setData has to assign recipe before calling
		// this.
		this.sprite.GetComponent<SpriteRenderer> ().sprite = this.recipe.getIcon();
	}

	void SetCostText(GameObject costParent,RecipeBase setrecipe) {
		TextMesh txtDaizu = costParent.transform.FindChild ("DaizuCost").GetComponent<TextMesh> ();
		TextMesh txtAzuki = costParent.transform.FindChild ("AzukiCost").GetComponent<TextMesh> ();
		TextMesh txtCoffee = costParent.transform.FindChild ("CoffeeCost").GetComponent<TextMesh> ();
		txtDaizu.text = setrecipe.daizuAmount.ToString();
		txtAzuki.text = setrecipe.azukiAmount.ToString();
		txtCoffee.text = setrecipe.coffeeAmount.ToString();
	}	
}
