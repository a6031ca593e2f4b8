/*
 * Leads to the recipe scene. A tap that is not blocked by isTapped locks input and camera control,
 * tweens the camera to the EndPosition object and plays a sound. It then shrinks the camera's
 * orthographic size by 0.07 each frame until it drops below 2, and changes scene to RECIPE.
 */
using UnityEngine;
using System.Collections;

public class Hut : BaseFarmObject {

	GameObject endPositionObject;
	GameObject cameraObj;
	Camera cameraComponent;
	
	FarmManager farmManager;

	// Use this for initialization
	void Awake () {
		farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
	}

	void Start () {
		setFieldType( Field_Define.FIELD_TYPE.FIELD_HUT );
		// Start needs both "SceneObjects/Hut/EndPosition" and "Main Camera" to exist.
		endPositionObject = GameObject.Find("SceneObjects/Hut/EndPosition");
		cameraObj = GameObject.Find("Main Camera");
		cameraComponent = cameraObj.GetComponent<Camera>();
	}

	public override void Tapped ( ) {

		if ( !BaseFarmObject.isTapped )
			StartCoroutine(HutAnimation());
	}

	//店番アニメーションのコルーチン
	public IEnumerator HutAnimation() {
		BaseFarmObject.isTapped 	= true;
		farmManager.m_playingData.cantTapButton = true;
		Farm_CameraController.canCamControll = false;

		// The tween names a "callBack" method on this object as its oncomplete handler.
		iTween.MoveTo(cameraObj, iTween.Hash(
			"position", new Vector3(endPositionObject.transform.position.x, endPositionObject.transform.position.y, cameraObj.transform.position.z),
			"time", 1f,
			"easetype", iTween.EaseType.easeOutCirc,
			"ignoretimescale", true,
			"oncomplete", "callBack",
			"oncompletetarget", this.gameObject
			));
		farmManager.PlaySE("se_farm_hutAnimation");

		// The zoom runs per frame, separately from the 1 s tween. For example, from a size of 5 it
		// takes about 43 frames to drop below 2.
		while (cameraComponent.orthographicSize >= 2) {
			cameraComponent.orthographicSize -= 0.07f;

			yield return null;
		}

		farmManager.SceneChange(Scene_Define.SCENE_NAME.RECIPE);
		yield return null;
	}
}
