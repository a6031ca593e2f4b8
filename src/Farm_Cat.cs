/*
 * Acts as the shop entrance. When tapped while no other farm object is mid-tap, it blocks input
 * and camera control, pans the camera out and back, moves itself to the origin, and grows its
 * scale each frame. It swaps to windSprite once the scale reaches 1, and changes the scene to SHOP
 * when the scale reaches 1.5. isTapped, cantTapButton and canCamControll are set here and not
 * restored.
 */
using UnityEngine;
using System.Collections;

public class Farm_Cat : BaseFarmObject {

	public Sprite windSprite;
	FarmManager farmManager;

	private SpriteRenderer spriteRenderer;
	private Animator animator;

	// Use this for initialization
	void Awake () {
		// The manager is cached in Awake so it is ready before any tap.
		farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();

	}

	// Use this for initialization
	void Start () {
		setFieldType( Field_Define.FIELD_TYPE.FIELD_CAT );
		spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>( );
		animator = this.gameObject.GetComponent<Animator>( );
	}

	// 店の入り口のボタン押下でショップに移動
	public override void Tapped ( ) {

		if ( !BaseFarmObject.isTapped ) {
			Debug.Log("猫タップ");
			StartCoroutine(ShopButtonAnimation());
		}
	}

	//ショップの入り口アニメーションのコルーチン
	public IEnumerator ShopButtonAnimation() {
		BaseFarmObject.isTapped 	= true;
		farmManager.m_playingData.cantTapButton = true;
		Farm_CameraController.canCamControll = false;
		// The Animator is turned off before the tween and the per-frame scaling write to this
		// transform.
		animator.enabled = false;
		GameObject camera = GameObject.Find("Main Camera");
		iTween.MoveTo(camera, iTween.Hash(
			"position", new Vector3(4f, camera.transform.position.y, camera.transform.position.z),
			"time", 0.4f,
			"easetype", iTween.EaseType.easeOutCirc
			));

		// This waits for the 0.4 s pan to finish, then starts the 1.3 s return pan and the move to
		// the origin together.
		yield return new WaitForSeconds(0.4f);

		iTween.MoveTo(camera, iTween.Hash(
			"position", new Vector3(0f, camera.transform.position.y, camera.transform.position.z),
			"time", 1.3f,
			"easetype", iTween.EaseType.easeOutCirc
			));
		farmManager.PlaySE("se_farm_hutAnimation");
		iTween.MoveTo(base.gameObject, iTween.Hash(
			"position", new Vector3(0f, 0f, this.gameObject.transform.position.z),
			"time", 1.3f,
			"easetype", iTween.EaseType.easeOutCirc
			));

		// Growth is 0.018 per frame, so it depends on frame rate. From a scale of 1.0, it takes
		// about 28 frames to pass 1.5.
		while (this.gameObject.transform.localScale.x < 1.5f) {
			Vector3 vec = new Vector3(this.gameObject.transform.localScale.x + 0.018f, this.gameObject.transform.localScale.y + 0.018f, this.gameObject.transform.localScale.z + 0.018f);
			this.gameObject.transform.localScale = vec;

			if (this.gameObject.transform.localScale.x >= 1.0f) {
				spriteRenderer.sprite = windSprite;
			}

			yield return null;
		}

		Scene_Define.SCENE_NAME nextSceneName;

		nextSceneName = Scene_Define.SCENE_NAME.SHOP;

		farmManager.SceneChange(nextSceneName);
		yield return null;
	}




}
