/*
 * A bean-type button in recipe power-up. A tap asks RecipeManager to add a power-up bean of its
 * type. setSelectNum and setItemNum update its selected-count badge and its held-count text.
 * setObjects must run before those setters or a tap, since it caches the manager and the child
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;


public class RecipePowerUpBeanButton : EventBase {
	RecipeManager manager;

	GameObject countIcon;
	Text iconText;
	Text text;

	public RecipeManager.BeanType type;

	private bool sizeSeted;

	// Use this for initialization
	void Start () {
		Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
		// on resolution change size setted
		if (!sizeSeted) {
			float parentSizeX = this.transform.parent.GetComponent<RectTransform>().sizeDelta.x;

			// if x size is 0, ignore next
			if( parentSizeX == 0) {
				return;
			}

			// Height becomes 66/128 of the parent width, so a 256-wide parent gives 132. It is
			// applied once per object.
			this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(0, parentSizeX*66/128.0f);
			sizeSeted = true;
		}
	}

	// タップイベント
	public override void TapEvent () {
		manager.addPowerUpBeans (type);
	}

	public void setObjects() {
		manager = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<RecipeManager> ();
		
		countIcon = this.gameObject.transform.FindChild ("Image").gameObject;
		iconText = countIcon.transform.FindChild("Text").gameObject.GetComponent<Text>();
		
		text = this.gameObject.transform.FindChild ("Text").gameObject.GetComponent<Text> ();
	}

	public void setSelectNum (int i) {
		// Zero or a negative count hides the badge, but its text is still updated.
		if (i <= 0) {
			countIcon.SetActive (false);
		} else {
			countIcon.SetActive (true);
		}
		iconText.text = i.ToString();
	}

	public void setItemNum (int i) {
		text.text = "×" + i.ToString();
	}
}
