/*
 * Zooms a sub camera onto named child regions of this object. ZoomRegion and ZoomOut both fit the
 * named child's sprite to the screen with the same aspect-ratio rule. ZoomRegion moves the camera
 * to the region and tweens its size from twice the fitted size down to it, both after a one-second
 * delay. ZoomOut tweens from the current size out to twice the fitted size. Sizes are applied by
 * the SetCameraSize callback, which iTween reaches by its string name.
 */
using UnityEngine;

//マップ用
public class MapArea : MonoBehaviour {

	//サブカメラ
	[SerializeField]
	private GameObject subC;

	private Camera subCamera;

	private float originZ;

	[SerializeField]
	private float zoomOut;

	private bool moveMode; //移動中

	[SerializeField]
	private float moveZ;

	private int index = -1; //領域のインデックス

	void Start () {

		subCamera = subC.GetComponent<Camera>();

		originZ = subC.transform.position.z;

	}
	
	//指定した領域にズーム
	public void ZoomRegion(string name){

		// transform.Find looks among children by name; an unknown name gives null, and the next
		// line then throws.
		Transform region = transform.Find(name);

        SpriteRenderer spriteRenderer = region.gameObject.GetComponent<SpriteRenderer>();

        float x = spriteRenderer.bounds.size.x;
        float y = spriteRenderer.bounds.size.y;

		float size = 0;

        //画面の縦横比と対象の縦横比を比較し、大きい方をsizeに設定する
        if (x / (float)Screen.width > y / (float)Screen.height) {

            size = x * ((float)Screen.height / (float)Screen.width) / 2;

        } else {

            size = y / 2;
        }

        iTween.MoveTo(subC, iTween.Hash("x",region.position.x, "y",region.position.y, "delay",1.0f));

        ZoomIn(size);
    }

    private void ZoomIn(float size) {

        // Example: a fitted size of 3 starts the camera at 6 and shrinks it to 3.
        iTween.ValueTo(subC, iTween.Hash("from",(size * 2), "to",size, "onupdatetarget",gameObject, "onupdate","SetCameraSize", "delay",1.0f));
    }

    //引数分だけサイズを変更する
    private void SetCameraSize(float size) {

        subCamera.orthographicSize = size;
    }

    //赤セロハン使用時
    public void ZoomOut(string name) {

        Transform region = transform.Find(name);

        SpriteRenderer spriteRenderer = region.gameObject.GetComponent<SpriteRenderer>();

        float x = spriteRenderer.bounds.size.x;
        float y = spriteRenderer.bounds.size.y;

        float size = 0;

        //画面の縦横比と対象の縦横比を比較し、大きい方をsizeに設定する
        if (x / (float)Screen.width > y / (float)Screen.height) {

            size = x * ((float)Screen.height / (float)Screen.width) / 2;

        } else {

            size = y / 2;
        }

        Debug.Log("ズームアウト！！");
        iTween.ValueTo(subC, iTween.Hash("from", subCamera.orthographicSize, "to", size * 2, "onupdatetarget", gameObject, "onupdate", "SetCameraSize"));
    }

	//指定した領域をノットクリアに
	public void SetNotClear(int index){

		// The index is a child position under this object, and that child must carry a Region
		// component.
		transform.GetChild(index).GetComponent<Region>().SetNotClear();
	}
}
