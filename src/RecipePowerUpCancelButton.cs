using UnityEngine;

public class RecipePowerUpCancelButton : EventBase {

	RecipeManager manager;

	// Use this for initialization
	void Start () {
		Initialize ();
		manager = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<RecipeManager> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// タップイベント
	public override void TapEvent () {

		// サブウィンドウが表示されてるときはスキップ
		// サブウィンドウが表示されてなければ、falseが帰ってくる
		if ( GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().GetSubWindowActiveFlag()) {
			return;
		}

		manager.cancelPowerUp ();
	}
}
