/*
 * Leads to the action-select scene. A tap is ignored while another farm object is mid-tap;
 * otherwise it locks input and camera control, swaps to dogYataiImage, and centres the camera with
 * a punch bounce. After 0.5 s it flies off toward (10, 10) and pans the camera to x=4.7, shows the
 * effect child, and changes scene after another second.
 */
using UnityEngine;
using System.Collections;

public class Farm_Yatai : BaseFarmObject {

	public Sprite dogYataiImage;
	FarmManager farmManager;

	private GameObject effectObject;

	// Use this for initialization
	void Awake () {
		farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
	
	}

	// Use this for initialization
	void Start () {
		setFieldType( Field_Define.FIELD_TYPE.FIELD_YATAI );
		// Start requires a child named "Effect". It stays hidden until the fly-off begins.
		effectObject = this.transform.FindChild("Effect").gameObject;
		effectObject.SetActive(false);
	}

	public override void Tapped ( ) {

		if ( !BaseFarmObject.isTapped )
			StartCoroutine(ActionButtonAnimation());
	}

	//店主の犬がいるアニメーションが始まるまでのコルーチン
	public IEnumerator ActionButtonAnimation() {
		BaseFarmObject.isTapped = true;
		farmManager.m_playingData.cantTapButton = true;
		Farm_CameraController.canCamControll = false;
		GetComponent<SpriteRenderer>().sprite = dogYataiImage;
		GameObject camera = GameObject.Find("Main Camera");
		iTween.MoveTo (camera, iTween.Hash (
			"position", new Vector3 (this.gameObject.transform.position.x, camera.transform.position.y, camera.transform.position.z),
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutCirc
		));

		// The 1 s punch overlaps the 0.5 s camera move. The fly-off tween starts at 0.5 s, while
		// the punch is still running.
		iTween.PunchPosition (this.gameObject, iTween.Hash (
			"y", 1f,
			"delay", 0,
			"time", 1.0f
		));

		yield return new WaitForSeconds (0.5f);
		farmManager.PlaySE("se_farm_yataiAction");
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", new Vector3(10f, 10f, this.transform.position.z),
			"time", 1.0f,
			"easetype", iTween.EaseType.linear
			));

		iTween.MoveTo(camera, iTween.Hash(
			"position", new Vector3(4.7f, camera.transform.position.y, camera.transform.position.z),
			"time", 1.0f,
			"easetype", iTween.EaseType.linear
			));

		// The effect appears together with the fly-off, and the scene change comes one second
		// later.
		effectObject.SetActive(true);
		yield return new WaitForSeconds(1.0f);

		Scene_Define.SCENE_NAME nextSceneName;

		nextSceneName = Scene_Define.SCENE_NAME.ACTION_SELECT;

		farmManager.SceneChange(nextSceneName);
		yield return null;
	}

}
