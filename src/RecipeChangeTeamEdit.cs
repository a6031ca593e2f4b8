/*
 * Switches the recipe screen to team edit mode on tap. It sets the title and description texts,
 * shows both the scene and canvas TeamEdit objects, hides the PowerUp canvas, and sets
 * RecipeManager's mode to TEAM_EDIT.
 */
using UnityEngine;

public class RecipeChangeTeamEdit : EventBase {
	GameObject teamEdit;
	GameObject teamEditUI;
	GameObject PowerUp;
	// Use this for initialization
	void Start () {
		Initialize ();
		teamEdit = GameObject.Find ("SceneObjects").transform.Find ("TeamEdit").gameObject;
		teamEditUI = GameObject.Find ("Canvas").transform.Find ("TeamEdit").gameObject;
		PowerUp = GameObject.Find ("Canvas").transform.Find ("PowerUp").gameObject;
	}

	public override void TapEvent(){
		// Ignores the tap while a sub window is open, so no panel or mode changes.
		if (GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ().GetSubWindowActiveFlag()) {
			return;
		}
		GameObject.Find ("Canvas/Title/Text").GetComponent<UnityEngine.UI.Text> ().text = "編成";
		GameObject.Find ("Canvas/Description/Image/Text").GetComponent<UnityEngine.UI.Text> ().text = "持って行くれしぴを編成できるよ";
		teamEdit.SetActive (true);
		teamEditUI.SetActive (true);
		PowerUp.SetActive (false);
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<RecipeManager> ().Mode = RecipeManager.RecipeMode.TEAM_EDIT;
	}
}
