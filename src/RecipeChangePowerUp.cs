/*
 * Switches the recipe screen to power-up mode on tap. It rewrites the title and description texts,
 * shows the PowerUp canvas, hides both team edit objects, and sets RecipeManager's mode. Start
 * caches the three objects once by hierarchy lookup.
 */
using UnityEngine;
using GameDefine;

public class RecipeChangePowerUp : EventBase {
	GameObject powerUpUI;

	/**
	 * これら2つのGameObjectはオーバーレイの場合とカメラの場合で別のオブジェクト。
	 * カメラ用はActiveの状態が変わるだけだが、オーバーレイ用は子供のActiveが移動するだけなので、分けている
	 */
	GameObject cTeamEdit;
	GameObject sTeamEdit;

	// Use this for initialization
	void Start () {
		Initialize ();
		// Transform.Find also finds inactive children, which GameObject.Find would not, so these
		// lookups work while a panel is hidden.
		powerUpUI = GameObject.Find ("Canvas").transform.Find ("PowerUp").gameObject;
		cTeamEdit = GameObject.Find ("Canvas").transform.Find ("TeamEdit").gameObject;
		sTeamEdit = GameObject.Find ("SceneObjects").transform.Find ("TeamEdit").gameObject;
	}

	public override void TapEvent(){
		// While a sub window is open the tap does nothing, leaving the current mode and panels
		// unchanged.
		if (GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ().GetSubWindowActiveFlag()) {
			return;
		}
		GameObject.Find ("Canvas/Title/Text").GetComponent<UnityEngine.UI.Text> ().text = "強化";
		GameObject.Find ("Canvas/Description/Image/Text").GetComponent<UnityEngine.UI.Text> ().text = "れしぴの強化ができるのだ";
		powerUpUI.gameObject.SetActive (true);
		cTeamEdit.gameObject.SetActive (false);
		sTeamEdit.gameObject.SetActive (false);
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<RecipeManager> ().Mode = RecipeManager.RecipeMode.POWER_UP;
	}
}
