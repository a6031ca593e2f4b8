/*
 * Plays a confirm sound and opens the ranking popup on every tap, with no isTapped check.
 */
using UnityEngine;

public class RankingBoard : BaseFarmObject {

	public NewMenuManager newMenuManager;
	// Use this for initialization
	void Start () {
		setFieldType(Field_Define.FIELD_TYPE.FIELD_RANKING);
	}

	public override void Tapped(){
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PlaySE("se_common_yes_button");
		NewRankingManager.OpenRankingPopup();
	}
}
