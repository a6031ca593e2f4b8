/*
 * Zooms an orthographic camera onto one of a list of region sprites and back out, using iTween
 * move and value tweens and two particle effects. ZoomIn picks the target by index, computes an
 * orthographic size that fits the sprite on screen, tells the card controller which arrow to show,
 * moves the camera, and after a one-second delay tweens the size through SetOrthographicSize.
 * Update starts the effects once the size drops below the starting size, shrinks their radius with
 * the zoom, and stops them once the card controller is in region mode. ZoomOut stops the effects
 * and tweens back to the values captured at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {

    //カメラコンポーネント
    [SerializeField]
    private Camera camera;

    //引かれたときのカメラのサイズ用
    private float initOrthographicSize;

    //カメラの初期位置
    private Vector3 initPos;
    
    //ズームしたとき表示するもの
    [SerializeField]
    private List<Transform> targetList;

	//流派を表示する領域
	//カメラとの境界線アクティブフラグを制御する
	//高さ：カメラのサイズ*1.9
	//位置：カメラ真ん中辺りかな
	//アクティブ：ズームしたとき
	[SerializeField]
	private RectTransform swipeArea;

    //ズーム時のエフェクト
    [SerializeField]
    private ParticleSystem zoomEffect;
    [SerializeField]
    private ParticleSystem zoomEffect_Black;

    //ターゲットのサイズに合わせて拡大する
    //計算用
    private float y;
    private float size;
    private bool effectFlg;

    [SerializeField]
    private GameObject cardController;

    private int selectRegionIndex;

	void Start () {

        // The starting size and position are read from this object, while the tweens act on the
        // serialized camera's object.
        initOrthographicSize = gameObject.GetComponent<Camera>().orthographicSize;
        initPos = transform.position;
	}

	//カメラを領域の位置までズームする。
	public void ZoomIn(int index) {

        //領域カードが選択されたら、選択領域インデックスを記録する
        //他のシーンからでも利用できるように
        selectRegionIndex = index;

        //選択された領域
        Transform selectRegion = targetList[selectRegionIndex];

        SpriteRenderer spriteRenderer = selectRegion.GetComponent<SpriteRenderer>();

        float x = spriteRenderer.bounds.size.x;
        float y = spriteRenderer.bounds.size.y;

        //縦幅の3分の1
        this.y = y / 3;

        //画面の縦横比と対象の縦横比を比較し、大きい方をsizeに設定する
        if (x / (float)Screen.width > y / (float)Screen.height) {

            size = x * ((float)Screen.height / (float)Screen.width) / 2;

        } else {

            size = y / 2;

        }

        cardController.GetComponent<CardController>().SetSelectArrowActive(selectRegionIndex);

        var shape = zoomEffect.shape;

        // The radius is reset to 5 before each zoom so the shrinking radius set in Update starts
        // from a fixed value.
        shape.radius = 5;

        var shape_Black = zoomEffect_Black.shape;

        shape_Black.radius = 5;

        // Clearing effectFlg lets Update fire the effects again for this zoom.
        effectFlg = false;

        iTween.MoveTo(camera.gameObject, iTween.Hash("x", selectRegion.position.x, "y", (selectRegion.position.y - this.y)));
        // The target is 1.9 times the fitted size, leaving a margin around the region; Update
        // compares against the same 1.9 factor.
        iTween.ValueTo(camera.gameObject,iTween.Hash("from",  initOrthographicSize, "to", this.size * 1.9f, "easetype", "easeOutBounce", "onupdatetarget", camera.gameObject, "onupdate", "SetOrthographicSize", "delay", 1.0f));//カメラ移動後に実行
    }

    private void Update() {

        //エフェクト発射
        if (!effectFlg && camera.orthographicSize < initOrthographicSize) {

            effectFlg = true;

            zoomEffect.Play();
            zoomEffect_Black.Play();
        }

        //エフェクト発射中、エフェクトの大きさをカメラのzoom値に合わせる
        if (zoomEffect.isPlaying && zoomEffect_Black.isPlaying) {

            // The radius follows one third of the orthographic size only while below the target
            // size, so a size of 6 gives a radius of 2.
            if (camera.orthographicSize < size * 1.9f) {
            
                var shape = zoomEffect.shape;

                shape.radius = camera.orthographicSize / 3;

                var shape_Black = zoomEffect_Black.shape;

                shape_Black.radius = camera.orthographicSize / 3;
            }
        }

        //ズームインしたとき、エフェクトを消滅させる
        if (effectFlg && cardController.GetComponent<CardController>().mode == Mode.REGION) {

            if (!zoomEffect.isStopped || !zoomEffect_Black.isStopped) {

                zoomEffect.Stop();
                zoomEffect_Black.Stop();
            }
        }
    }

    /// <summary>
    /// Called by the ValueTo tweens through their onupdate string with each tweened value, so
    /// renaming it breaks both zooms.
    /// </summary>
    public void SetOrthographicSize(float size) {

        camera.orthographicSize = size;
    }

    //カメラを元の位置まで引く
    //呼ばれた時点でカメラの角度は下向きにしておくこと
    public void ZoomOut() {

        zoomEffect.Stop();
        zoomEffect_Black.Stop();

        cardController.GetComponent<CardController>().SetArrow();

        iTween.MoveTo(camera.gameObject, iTween.Hash("x",initPos.x, "y",initPos.y, "easetype", "easeInOutExpo"));
        // Tweens from the current size, so a zoom-out begun mid zoom-in starts without a jump.
        iTween.ValueTo(camera.gameObject, iTween.Hash("from", camera.orthographicSize, "to", initOrthographicSize, "easetype", "easeInOutExpo", "onupdatetarget", camera.gameObject, "onupdate", "SetOrthographicSize"));
    }
}
