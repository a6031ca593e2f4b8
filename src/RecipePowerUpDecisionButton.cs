using UnityEngine;
using UnityEngine.UI;

public class RecipePowerUpDecisionButton : EventBase {
	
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
		manager.decisionPowerUp ();
	}

	// タップ可能にする
	public void SetIsTap ( bool able ) {
		this.GetComponent<Button>().interactable = able;
	}
}
