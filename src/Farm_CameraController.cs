/*
 * Scrolls the camera sideways from GodTouch phases and does nothing during the tutorial. With no
 * sub-window open, no planting or harvesting, canCamControll set and no farm object tapped, a
 * press drags the camera and a release lets it glide at decaying speed. During planting or
 * harvesting it instead scrolls while the pointer is near a screen edge. TapMoved leaves the
 * camera's last step in swipeRange, TapEnded arms mouseUpFlag, and TapNone runs the glide on
 * frames with no touch.
 */
using UnityEngine;

public class Farm_CameraController : MonoBehaviour {

    /// <summary>
    /// Shared with other classes: isDragged is cleared at each press and set when movement starts,
    /// and CamController reads canCamControll.
    /// </summary>
    public static bool isDragged;				//ドラッグフラグ
    public static bool canCamControll = true;
    public static bool isCamControlling;		//カメラ操作してたかどうか

	// Camera
	private float cameraSpaceMax;	//カメラが動ける右以上横座標
	private float cameraSpaceMin;	//カメラが動ける左以下横座標
    private GameObject cameraRightEnd;	// 背景の右端
    private GameObject cameraLeftEnd;	// 背景の左端
	// GodTouch
	private FarmManager farmManager;
	private GodPhase touchPhase;		// GodTouch.cs を使ったタッチ情報更新用
	// カメラ操作のための座標保存用
	private Vector3 tapBeganPos;		// TapBegan 座標保存用
	private Vector3 tapEndedPos;		// TapEnd 座標保存用
	private Vector3 beforeFramePos;		// 1フレーム前の座標
	private Vector3 afterFramePos;		// 1フレーム後の座標
	private bool isMoved;				// カメラが動いたらtrue

    private void Awake() {
        farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
    }

	// Use this for initialization
	void Start () {
        // Static fields keep their value across scene loads, so control is re-enabled here.
        canCamControll = true;

        //座標取得ゾーン
        cameraSpaceMax = GameObject.Find("CameraSpaceMax").transform.position.x;
        cameraSpaceMin = GameObject.Find("CameraSpaceMin").transform.position.x;


        float aspectW = this.gameObject.GetComponent<Camera>().aspect;
        cameraRightEnd = this.gameObject.transform.FindChild("CameraRightEnd").gameObject;
        cameraLeftEnd = this.gameObject.transform.FindChild("CameraLeftEnd").gameObject;
        // Markers go to x = ±aspect × 5, e.g. -7.5 and 7.5 for aspect 1.5.
        cameraRightEnd.transform.position = new Vector3(aspectW * 5f ,cameraRightEnd.transform.position.y ,cameraRightEnd.transform.position.z);
        cameraLeftEnd.transform.position = new Vector3(-aspectW * 5f ,cameraLeftEnd.transform.position.y ,cameraLeftEnd.transform.position.z);
    }
	
	// Update is called once per frame
	void Update () {
        // チュートリアル中ならカメラ操作不可
        if (TutorialManager.GetIsTutorial()){
            return;
        }

		// ドラッグフラグの管理
		if( GodTouch.GetPhase() == GodPhase.Began ){
			isDragged = false;
		}

        // サブウィンドウの操作中でなく、
        // 球根を設置・回収中でなく、
        // カメラ操作OKで
        // 植物をタップしていなければ
        // カメラ操作受付
        if ( !farmManager.GetSubWindowActiveFlag()
             && (!farmManager.GetIsPlantOrHarvest()) 
             && canCamControll 
             && !BaseFarmObject.isTapped
             ){
			CameraAction();			// スワイプでカメラ操作
		}
        else if (farmManager.GetIsPlantOrHarvest() && !farmManager.GetSubWindowActiveFlag())
        {
            PlantOrHarvestScroll();
        }
    }

    // ----------------------------------------
    // ■カメラ操作処理
    // ----------------------------------------
    private void CameraAction() {
		// 現在のタッチの状況(タップ開始、ハナした、など)を読み込む
		touchPhase = GodTouch.GetPhase();

		// phase を元にカメラ操作
		switch( touchPhase ){

		case GodPhase.Began :
			// All three samples start equal, so the first step is zero.
			tapBeganPos = GetTouchPosition();
			beforeFramePos = GetTouchPosition();
			afterFramePos = GetTouchPosition();

			// ドラッグフラグの管理
			isDragged = false;
				
			TapBegan();
			break;

		case GodPhase.Moved :
		case GodPhase.Stationary:
			// 移動したしたフレームの座標を保存
			beforeFramePos = afterFramePos;
			afterFramePos = GetTouchPosition();

            // Movement is judged from samples, not the phase: dragging starts once the pointer
            // moves over 0.001 world units in a frame and stops after a slower frame, with
            // TapMoved still run on that stopping frame.
            if (Application.isEditor)
            {
                // 手を動かし始めた
                if (isMoved == false && Mathf.Abs(beforeFramePos.x - afterFramePos.x) > 0.001f)
                {
                    isMoved = true;
                    isDragged = true;	// ドラッグフラグ管理
                    TapMoved();
                }
                    // 手を動かし続けている
                else if (isMoved == true)
                {
                    // finger stopped
                    if (Mathf.Abs(beforeFramePos.x - afterFramePos.x) < 0.001f)
                    {
                        isMoved = false;
                    }
                    TapMoved();
                }
            }
            else
            {
                // The threshold is 0.05% of screen width per frame, e.g. 0.5 pixels at 1000 pixels
                // wide.
                var speed = Input.touches[0].deltaPosition.x / Screen.width;

                // 手を動かし始めた
                if (isMoved == false && (speed > 0.0005f || speed < -0.0005f))
                {
                    isMoved = true;
                    isDragged = true;   // ドラッグフラグ管理
                    TapMoved();
                }
                    // 手を動かし続けている
                else if (isMoved == true)
                {
                    // finger stopped
                    if (speed < 0.0005f && speed > -0.0005f)
                    {
                        isMoved = false;
                    }
                    TapMoved();
                }
            }
            break;

		case GodPhase.Ended :
			tapEndedPos = GetTouchPosition();
			TapEnded();
			break;
				
		case GodPhase.Canceled :
			TapCanceled();
			break;

		case GodPhase.None :
			TapNone();
			break;

		default :
			break;
		}
    }


    private Vector2 startPos;
    private Vector2 endPos;
    private Vector3 cameraPos;
    private float swipeRange;
    private bool mouseUpFlag;

    // ----------------------------------------
    // ■タップ開始時の処理
    // ----------------------------------------
    private void TapBegan() {
        startPos = GetTouchPosition();
        mouseUpFlag = false;
    }

    // ----------------------------------------
    // ■スワイプ処理
    // ----------------------------------------
    private void TapMoved() {

        // The camera moves by minus the pointer step, so +0.3 moves it by -0.3; if the right
        // marker would pass cameraSpaceMax or the left one cameraSpaceMin, the camera snaps half
        // the marker span inside that limit instead.
        float distance = afterFramePos.x - beforeFramePos.x;
        float rightEndX = cameraRightEnd.transform.position.x;
        float leftEndX = cameraLeftEnd.transform.position.x;

        // どちらか（右か左端）に画面が着いている場合
        if( rightEndX - distance > cameraSpaceMax ){
            transform.position = new Vector3( 
                cameraSpaceMax - ( rightEndX - leftEndX ) / 2,
                transform.position.y,
                transform.position.z
            );
        } else if( leftEndX - distance < cameraSpaceMin ) {
            transform.position = new Vector3(
                cameraSpaceMin + ( rightEndX - leftEndX ) / 2,
                transform.position.y,
                transform.position.z
            );
        } else {
            transform.position = new Vector3( 
                transform.position.x - distance,
                transform.position.y,
                transform.position.z
             );
        }

        // The camera's last step, which TapNone uses as the glide speed.
        swipeRange = -( afterFramePos.x - beforeFramePos.x);
        // Rewinds afterFramePos, so the next frame's beforeFramePos is this frame's earlier sample
        // rather than the latest one.
        afterFramePos = beforeFramePos;
    }

    // ----------------------------------------
    // ■ドラッグ終了
    // ----------------------------------------
    private void TapEnded() {
        // Stays armed until TapBegan clears it at the next press.
        mouseUpFlag = true;
    }

    // ----------------------------------------
    // ■スワイプ終了
    // ----------------------------------------
    private void TapCanceled() {
    }

    // ----------------------------------------
    // ■未分類
    // ----------------------------------------
    private void TapNone() {
        // Each frame with no touch moves the camera by half of swipeRange, then shrinks swipeRange
        // by 5%: from 0.2 the steps are 0.1, 0.095, 0.09025, about 2 units in total. A step past a
        // limit snaps to it, and one leaving either marker outside ends the glide by zeroing
        // swipeRange.
        if (mouseUpFlag)
        {
            cameraPos = transform.localPosition;
            cameraPos.x += swipeRange * 0.5f;


            float rightEndX = cameraRightEnd.transform.position.x;
            float leftEndX = cameraLeftEnd.transform.position.x;

            // 左端に来た時
            if (swipeRange * 0.5f > cameraSpaceMax - rightEndX)
            {
                cameraPos.x = cameraSpaceMax - (rightEndX - leftEndX) / 2;
                transform.localPosition = cameraPos;
            }
            // 右端にきた時
            else if (swipeRange * 0.5f < cameraSpaceMin - leftEndX)
            {
                cameraPos.x = cameraSpaceMin + (rightEndX - leftEndX) / 2;
                transform.localPosition = cameraPos;
            }
            else
            {
                rightEndX += swipeRange * 0.5f;
                leftEndX += swipeRange * 0.5f;

                if (rightEndX < cameraSpaceMax && leftEndX > cameraSpaceMin)
                {
                    transform.localPosition = cameraPos;
                    swipeRange *= 0.95f;
                }
                else
                {
                    startPos = new Vector2(0f, 0f);
                    endPos = new Vector2(0f, 0f);
                    swipeRange = 0f;
                }
            }
        }
    }


    // ----------------------------------------
    // ■タッチ座標を受け取る
    // ----------------------------------------
    private Vector3 GetTouchPosition() {
        // Returns a world position through Camera.main; on device it reads Input.touches[0], so a
        // touch must exist.
        var touchPosition = new Vector3();

        if (Application.isEditor) {
			touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		} else {
			touchPosition = Camera.main.ScreenToWorldPoint(Input.touches[0].position);
		}

		return touchPosition;
	}

	// 植物と収穫物を設置・回収する際に画面端に来たときのスライド
	void PlantOrHarvestScroll(){
		// The edge zones are the outer 20% of each side, and speed rises linearly from 0 at a
		// zone's inner border to 0.1 at the screen edge: x = 50 on a 1000-pixel screen gives 0.1 ×
		// (200 - 50) / 200 = 0.075.
		float defaultCameraMove = 0.1f;
		float cameraMove = 0;
		float cameraMoveEdge = 0.2f;	// 移動する端端を画面幅 * へんすうで指定

		Vector3 touchPosition = new Vector3();

		// EditorかiOSか
		if (Application.isEditor) {
			// No button check applies in the editor, so scrolling happens whenever the cursor is
			// inside an edge zone.
			touchPosition = Input.mousePosition;
		} else {
			if (Input.touchCount == 0) {
				return;
			}
			touchPosition = Input.touches[0].position;
		}

		if (touchPosition.x < Screen.width * cameraMoveEdge) {
			cameraMove = defaultCameraMove 
				* ((( Screen.width * cameraMoveEdge ) - touchPosition.x) / ( Screen.width * cameraMoveEdge ));

			// A step past the left limit snaps the camera half the marker span inside
			// cameraSpaceMin; the right side mirrors this against cameraSpaceMax.
			if (cameraLeftEnd.transform.position.x - cameraMove < cameraSpaceMin) {
				transform.position = new Vector3( 
                    cameraSpaceMin + ( cameraRightEnd.transform.position.x - cameraLeftEnd.transform.position.x ) / 2,
                    transform.position.y,
                    transform.position.z
                );
			} else {
				transform.position = new Vector3(
					transform.position.x - cameraMove,
					transform.position.y,
					transform.position.z
                );
			}
        }
        else if (touchPosition.x > Screen.width * (1f - cameraMoveEdge)) {
			cameraMove = defaultCameraMove *
				((touchPosition.x - (Screen.width * (1f - cameraMoveEdge))) / (Screen.width * cameraMoveEdge));

			if (cameraRightEnd.transform.position.x + cameraMove > cameraSpaceMax) {
				transform.position = new Vector3(
					cameraSpaceMax - ( cameraRightEnd.transform.position.x - cameraLeftEnd.transform.position.x ) / 2,
					transform.position.y,
					transform.position.z
				);
			} else {
				transform.position = new Vector3(
					transform.position.x + cameraMove,
					transform.position.y,
					transform.position.z
				);
			}
		}
	}
}
