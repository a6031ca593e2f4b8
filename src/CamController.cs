/*
 * Scrolls the camera sideways from mouse input in the editor or from the first touch on device. It
 * offers dragging, a decaying glide after release, and small steps near a screen edge during
 * planting or harvesting. Update runs AutoScroll before CameraUpdate, so AutoScroll acts on the
 * touch phase that CameraUpdate stored on the previous frame; nothing runs while cantTapButton is
 * set. CameraUpdate starts a drag once CheckTouchObject approves the pressed point, then feeds it
 * through UpdateCameraScroll, NormalCamControl and UpdateDrag. Touch state is shared through
 * m_camData, and horizontal limits come from scene markers read in Start.
 */
using UnityEngine;

public class CamController : MonoBehaviour {

    /// <summary>
    /// Touch phase, current and previous world positions, and the isTouching/isDragged flags; only
    /// slot 0 of each array is used here.
    /// </summary>
    private Camera_BaseData m_camData = new Camera_BaseData();
    /// <summary>
    /// World x limits for the edge markers, read from the CameraSpaceMax and CameraSpaceMin objects
    /// in Start.
    /// </summary>
    private float cameraSpaceMax;
    private float cameraSpaceMin;
    /// <summary>
    /// In edge-step mode the camera x only moves while it stays strictly between -3.4 and 3.4.
    /// </summary>
    private float cameraSpace = 3.4f;

    /// <summary>
    /// Glide state: startPos and endPos are consecutive pointer samples, and swipeRange is their x
    /// difference, reused after release as a per-frame speed.
    /// </summary>
    private Vector2 startPos;
    private Vector2 endPos;
    private Vector3 cameraPos;
    private float swipeRange;
    private bool mouseUpFlag;
    private Vector2 touchPos = new Vector2(0, 0);

    private static Vector2 m_activePosMin = new Vector2(0.0f, 0.1f);
    private static Vector2 m_activePosMax = new Vector2(1.0f, 0.9f);

    /// <summary>
    /// Counts held frames since the last Began; zero means the press ended without one, which
    /// blocks the glide.
    /// </summary>
    private int frameCount;

    /// <summary>
    /// Children of the camera, so their world x follows it and every bound check reads their
    /// current positions.
    /// </summary>
    private GameObject cameraRightEnd;
    private GameObject cameraLeftEnd;

    private SceneCommon sceneCommon;

    // Use this for initialization
    void Start()
    {
        m_camData.mainCam = this.transform.GetComponent<Camera>();
        if (m_camData.mainCam == null) { Debug.Log("メインカメラのカメラクラスの取得に失敗しました"); }

        m_camData.farmManagerObj = GameObject.Find("SceneObjects/Managers/SceneManager");
        if (m_camData.farmManagerObj != null)
        {
            m_camData.farmManagerCls = m_camData.farmManagerObj.GetComponent<FarmManager>();
            if (m_camData.farmManagerCls == null)
            {
                Debug.Log("gameManager:マネージャクラスの取得に失敗しました");
            }
        }
        else
        {
            Debug.Log("gameManager:オブジェクト情報の受け取りに失敗しました");
        }

        // Both objects must exist, since the result of Find is dereferenced directly.
        cameraSpaceMax = GameObject.Find("CameraSpaceMax").transform.position.x;
        cameraSpaceMin = GameObject.Find("CameraSpaceMin").transform.position.x;

        float aspectW = this.gameObject.GetComponent<Camera>().aspect;
        cameraRightEnd = this.gameObject.transform.FindChild("CameraRightEnd").gameObject;
        cameraLeftEnd = this.gameObject.transform.FindChild("CameraLeftEnd").gameObject;
        // Places the markers at x = ±aspect × 5; aspect 1.5 gives -7.5 and 7.5, a span of 15 whose
        // half is used when snapping to a limit.
        cameraRightEnd.transform.position = new Vector3(
            aspectW * 5f,
            cameraRightEnd.transform.position.y,
            cameraRightEnd.transform.position.z
            );
        cameraLeftEnd.transform.position = new Vector3(
            -aspectW * 5f,
            cameraLeftEnd.transform.position.y,
            cameraLeftEnd.transform.position.z
            );

        // Update dereferences sceneCommon every frame, so SceneManager must carry a SceneCommon
        // component.
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

    }
	
	// Update is called once per frame
	void Update () {
        // While taps are blocked nothing scrolls, and zeroing swipeRange stops a glide in
        // progress.
        if (!sceneCommon.m_playingData.cantTapButton)
        {
            AutoScroll();
            CameraUpdate();
        }
        else
        {
            swipeRange = 0f;
            m_camData.touchPos[0].x = 0f;
            m_camData.lastTouchPos[0].x = 0f;
        }
	}

    void CameraUpdate()
    {
        // When this static of Farm_CameraController is false, this controller only performs edge
        // steps during planting or harvesting.
        if (!Farm_CameraController.canCamControll)
        {
            EndNormalCamControl();
            if (m_camData.farmManagerCls.GetIsPlantOrHarvest())
            {
                if (IsTouching())
                {
                    if (Application.isEditor)
                    {
                        // エディタ上からのタッチ検知
                        touchPos = Input.mousePosition;
                    }
                    else
                    {
                        // 本番環境(iOS)のタッチ検知
                        touchPos = Input.touches[0].position;
                    }

                    // Steps 0.05 per frame while the pointer is in the outer tenth of the screen,
                    // e.g. x below 100 or above 900 at 1000 pixels wide; a step that would reach
                    // ±cameraSpace is skipped, not clamped.
                    float moveDist = 0.05f;

                    // 左端の場合
                    if (touchPos.x < Screen.width * 0.1f)
                    {
                        //ｘの最小値はか
                        if (transform.position.x - moveDist > -cameraSpace)
                        {
                            transform.position = new Vector3(transform.position.x - moveDist, transform.position.y, transform.position.z);
                        }
                    }

                    // 右端の場合
                    if (touchPos.x > Screen.width * 0.9f)
                    {
                        if (transform.position.x + moveDist < cameraSpace)
                        {
                            transform.position = new Vector3(transform.position.x + moveDist, transform.position.y, transform.position.z);
                        }
                    }
                }

            }
            else
            {
                EndNormalCamControl();
                return;
            }
        }
        else
        {
            if (m_camData.isTouching && !m_camData.farmManagerCls.GetSubWindowActiveFlag())
            {
                UpdateCameraScroll();
            }
            else
            {
                EndNormalCamControl();

                // In the editor any frame with the button held can start a drag; on device only a
                // touch in its Began phase can.
                if (Application.isEditor)
                {
                    // エディタ上からのタッチ検知
                    if (!IsTouching())
                    {
                        return;
                    }

                    // CheckTouchObject also stores the current world position in touchPos[0]; a
                    // false result leaves the drag unstarted.
                    if (CheckTouchObject())
                    {
                        m_camData.isTouching = true;
                        m_camData.touchPhase[0] = TouchPhase.Began;
                        m_camData.touchPos[0] = GetTouchPos();
                        m_camData.lastTouchPos[0] = m_camData.touchPos[0];
                        NormalCamControl();
                    }
                }
                else
                {
                    // 本番環境(iOS)のタッチ検知
                    if (!IsTouching())
                    {
                        return;
                    }

                    if (Input.touches[0].phase == TouchPhase.Began && CheckTouchObject())
                    {
                        m_camData.isTouching = true;
                        m_camData.touchPhase[0] = Input.touches[0].phase;
                        // This screen-space value is replaced at once, because the Began case of
                        // NormalCamControl rewrites both positions in world coordinates.
                        m_camData.lastTouchPos[0] = Input.touches[0].position;
                        NormalCamControl();
                    }
                }
            }
        }
    }

    void UpdateCameraScroll()
    {
        // 画面タッチの有無チェック
        if (IsTouching())
        {
            m_camData.touchPos[0] = GetTouchPos();

            // The first frame after a press syncs the previous position to the current one, so
            // movement is measured from zero.
            if (m_camData.touchPhase[0] == TouchPhase.Began)
            {
                m_camData.lastTouchPos[0] = m_camData.touchPos[0];
            }

            // The editor has no touch phases, so one is inferred: an unchanged x counts as
            // Stationary, any change as Moved; releases go through the branch below instead.
            if (Application.isEditor)
            {
                //カメラスクロール(タッチフェイズの更新が特殊なため下記のような仕様とした)
                if (m_camData.touchPos[0].x == m_camData.lastTouchPos[0].x)
                {
                    m_camData.touchPhase[0] = TouchPhase.Stationary;
                }
                else
                {
                    m_camData.touchPhase[0] = TouchPhase.Moved;
                }
            }
            else
            {
                //本番
                m_camData.touchPhase[0] = Input.touches[0].phase;
            }

            NormalCamControl();
        }
        else if (m_camData.isTouching)
        {
            EndNormalCamControl();
        }
    }

    //通常時の画面内のスライド処理
    void NormalCamControl()
    {
        float speed = 0.0f;
        switch (m_camData.touchPhase[0])
        {
            case TouchPhase.Began:
                //カメラスクロール
                m_camData.isTouching = true;
                m_camData.touchPos[0] = GetTouchPos();
                m_camData.lastTouchPos[0] = m_camData.touchPos[0];
                break;

            case TouchPhase.Stationary:
                break;

            case TouchPhase.Moved:
                if (Application.isEditor)
                {
                    m_camData.isDragged = true;
                    UpdateDrag();
                }
                else
                {
                    // Needs a horizontal delta above 0.05% of screen width per frame: at 1000
                    // pixels wide, 1 pixel gives 0.001 and drags, while 0.4 pixels is ignored.
                    speed = Input.touches[0].deltaPosition.x / Screen.width;
                    if (speed > 0.0005f || speed < -0.0005f)
                    {
                        m_camData.isDragged = true;
                        UpdateDrag();
                    }
                }
                break;

            case TouchPhase.Ended:
                if (!m_camData.isDragged)
                {
                    Tap();
                }
                EndNormalCamControl();
                break;

            default:
                break;
        }
    }

    //タップ時の画面内のスライド処理(なし)
    void Tap()
    {
    }

    //ドラッグ処理
    void UpdateDrag()
    {
        Debug.Log("UpdateDrag");
        // The camera moves opposite to the pointer's world movement, so a pointer step of +0.2
        // moves it by -0.2.
        float distance = m_camData.touchPos[0].x - m_camData.lastTouchPos[0].x;
        // The step is applied only if both markers stay inside the limits; otherwise the frame's
        // movement is dropped, not clamped.
        if (cameraRightEnd.transform.position.x - distance < cameraSpaceMax)
        {
            if (cameraLeftEnd.transform.position.x - distance > cameraSpaceMin)
            {
                transform.position = new Vector3(
                    transform.position.x - distance,
                    transform.position.y,
                    transform.position.z
                    );
            }
        }

        // Resampled after the move, so the next distance is measured from the point under the
        // pointer in the new camera placement.
        m_camData.lastTouchPos[0] = GetTouchPos();
    }

    //カメラスクロール終了処理
    void EndNormalCamControl()
    {
        // CameraUpdate calls this on every frame without an active drag, so the phase stays Ended
        // between presses and AutoScroll's glide keeps running.
        m_camData.isTouching = false;
        m_camData.isDragged = false;
        m_camData.touchPhase[0] = TouchPhase.Ended;
    }

    // タップしたオブジェクトの取得
    private GameObject GetTouchObject(Vector2 inputPos)
    {
        // When any 2D collider covers the world point, this returns the object hit by a downward
        // ray from that point; otherwise it returns null.
        Vector3 touchPosFar = new Vector3(inputPos.x, inputPos.y);

        Collider2D col = Physics2D.OverlapPoint((Vector2)touchPosFar);
        if (col != null)
        {
            return Physics2D.Raycast((Vector2)touchPosFar, -Vector2.up).collider.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Allows a drag when nothing or a non-farm object is under the pointer, and refuses it only
    /// for a FIELD_FARM object whose Farm_Action reports GROW_FINISH; such objects must carry
    /// Farm_Action. It also overwrites touchPos[0].
    /// </summary>
    public bool CheckTouchObject()
    {
        m_camData.touchPos[0] = GetTouchPos();
        GameObject touchObject = GetTouchObject(m_camData.touchPos[0]);

        if (touchObject != null)
        {
            //オブジェクト取得してnullじゃないならtrue
            BaseFarmObject farmObj = touchObject.GetComponent<BaseFarmObject>();
            if (farmObj != null)
            {
                //種系の成長中orfadeか判定
                if (farmObj.getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM)
                {
                    Farm_Action farmAct = touchObject.GetComponent<Farm_Action>();
                    if (farmAct.getGrowPhase() == Beans_Define.GROW_PHASE.GROW_FINISH) 
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        else
        {
            return true;
        }
    }

    void AutoScroll()
    {
        //タッチの判定
        //スタート地点を入力
        if (m_camData.touchPhase[0] == TouchPhase.Began)
        {
            startPos = Camera.main.ScreenToWorldPoint(GetTouchPos());
            endPos = startPos;
            mouseUpFlag = false;
            frameCount = 0;
        }

        //スワイプ中ならカメラを移動
        if (m_camData.touchPhase[0] == TouchPhase.Moved || m_camData.touchPhase[0] == TouchPhase.Stationary)
        {
            startPos = endPos;
            Vector2 nextPos = Camera.main.ScreenToWorldPoint(GetTouchPos());
            endPos = nextPos;
            swipeRange = endPos.x - startPos.x;
            frameCount++;
        }
        else if (m_camData.touchPhase[0] == TouchPhase.Ended && !mouseUpFlag && frameCount != 0)
        {
            mouseUpFlag = true;
        }

        // Each frame moves the camera by half of swipeRange, then shrinks swipeRange by 5%: from
        // 0.4 the steps are 0.2, 0.19, 0.1805 and so on, about 4 units in total unless a limit
        // intervenes.
        if (m_camData.touchPhase[0] == TouchPhase.Ended && mouseUpFlag)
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

                // If the moved markers would not both fit inside the limits, the glide ends by
                // zeroing swipeRange.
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

    Vector2 GetTouchPos()
    {
        // Returns world coordinates; on device it reads Input.touches[0], so a touch must exist.
        if (Application.isEditor)
        {
            // エディタ上からのタッチ検知
            return new Vector2(
                m_camData.mainCam.ScreenToWorldPoint(Input.mousePosition).x,
                m_camData.mainCam.ScreenToWorldPoint(Input.mousePosition).y
                );
        }
        else
        {
            // 本番環境(iOS)のタッチ検知
            return new Vector2(
                m_camData.mainCam.ScreenToWorldPoint(Input.touches[0].position).x,
                m_camData.mainCam.ScreenToWorldPoint(Input.touches[0].position).y
                );
        }
    }

    bool IsTouching()
    {
        if (Application.isEditor)
        {
            return Input.GetMouseButton(0);
        }
        else
        {
            return Input.touchCount > 0;
        }
    }
}
