/*
 * Runs the farm scene's touch input. Each frame Update reads the GodTouch phase and passes it to
 * the Began, Moved and Ended handlers. These use GetPosition to find the BaseFarmObject under the
 * finger and branch on its field type: plots start a plant or harvest swipe, buildings and other
 * objects act as buttons through PointerEnter, PointerExit and Tapped, and spirit characters can
 * be dragged and then moved back into range. PlantStart or InitHarvest sets isKeepSwipe, and
 * KeepSwipe then feeds raw mouse or touch input to SwipeAction, which plants or harvests each new
 * farm cell crossed until EndSwipe clears the modes. State is shared through m_farmData and the
 * flags below.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmManager : SceneCommon {
	/// <summary>
	/// Holds the mode flags, chosen seed, and current and last grid cells that the swipe methods
	/// read and write.
	/// </summary>
	FarmManagerData m_farmData = new FarmManagerData();
	Text m_debugText;	
	/// <summary>
	/// Static and public; set by InitPlant and InitHarvest, and cleared by KeepSwipe when the swipe
	/// can no longer continue.
	/// </summary>
	public static bool isKeepSwipe = false;

	// コーヒー豆を植えられているかどうか
	bool m_plantHarvestKey = false;
	bool m_isFarm = false;
	/// <summary>
	/// Recorded at touch start: true only when the pressed object is a farm plot whose growth is
	/// GROW_FINISH, so a later move can switch to harvesting.
	/// </summary>
	bool isGrowFinish;

	// 植えられるポジション最大最小範囲
	static Vector2 m_activePosMin = new Vector2(0.0f, 0.0f);
	static Vector2 m_activePosMax = new Vector2(1.0f, 1.0f);
	
	// キーの位置
	Vector2 m_keyPosition = new Vector2 (0.0f, 0.0f);
	FarmAPIManager farmAPIManager;
	/// <summary>
	/// Bean image that follows the finger while planting; set and cleared in SetSelectImage and
	/// moved by KeepFingertipBeanImage.
	/// </summary>
	GameObject fingertipBean;
	bool isFingertipBean = false;

	/// <summary>
	/// Plot accepted at touch start; TouchOperation_Ended calls Tapped on it unless the camera was
	/// dragged.
	/// </summary>
	BaseFarmObject tappedFarmObjectCls;
	/// <summary>
	/// Object under the finger when the touch began; its field type picks the branch taken by the
	/// Moved and Ended handlers.
	/// </summary>
	BaseFarmObject tappingFarmObject;
	BaseFarmObject tmpBaseFarmObject;
	bool isTappingFarmObject;
	bool isTappingSpirit;
	/// <summary>
	/// Cleared when the finger slides off a pressed object, so release on it no longer fires
	/// Tapped.
	/// </summary>
	bool isActiveFarmObject;
	/// <summary>
	/// False until the finger moves more than 0.001 world units from spiritTapStartPos; while true,
	/// release skips Tapped.
	/// </summary>
	bool dragSpirit;
	public GameObject dragSpiritObject;
	Vector3 spiritTapStartPos;
	GodPhase touchPhase;
	FarmTutorialManager farmTutorialManager;

	// 畑の画像
	string m_plantDaizuPicture = "SceneObjects/SelectingBean/Daizu";
	string m_plantAzukiPicture = "SceneObjects/SelectingBean/Azuki";
	string m_plantCoffeePicture = "SceneObjects/SelectingBean/Coffee";
	string m_plantBronzePicture = "SceneObjects/SelectingBean/Bronze";
	string m_plantSilverPicture = "SceneObjects/SelectingBean/Silver";
	string m_plantGoldPicture = "SceneObjects/SelectingBean/Gold";
	

	/// <summary>
	/// Login communication starts before scene setup; if Initialize or the manager and camera
	/// lookups throw, Start returns early and skips sound loading, LoadEnd and the tutorial.
	/// </summary>
	void Start () {
		farmAPIManager = this.gameObject.GetComponent<FarmAPIManager>();
		farmAPIManager.LoginAPICommunication();

		try {
			Initialize (Scene_Define.SCENE_NAME.FARM);

	
			m_farmData.fieldManagerCls = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<FieldManager> ();	
			
			// A missing FieldManager is only logged; setup continues and later field calls would
			// hit null.
			if (m_farmData.fieldManagerCls == null) {
				Debug.LogError ("farmManager:マネージャクラスの取得に失敗しました");
			}
	
			m_farmData.mainCam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
		} catch {
			Debug.LogError ("farmManagerの初期化に失敗");
			return;
		}

		// サウンドロード
		string[] arrayFileName = new string[] { "se_farm_bean_select_button",
												"se_farm_chara_tap",
												"se_farm_elapse_time",
												"se_farm_flying_bean",
												"se_farm_harvest",
												"se_farm_sowing",
												"se_farm_sowing_start",
												"se_farm_watering",
												"se_common_fanfare" ,
												"se_farm_release" ,
												"se_farm_hutAnimation",
                                                "se_farm_yataiAction"
        };
		// SEロード
		LoadSE (arrayFileName);

		// LoadEnd is called once the sound effects have been requested.
		LoadEnd ();

		// タップされたフラグを折る
		BaseFarmObject.isTapped = false;

		// The tutorial manager sits on the same scene object as FieldManager; TutorialAction runs
		// only after loading is done.
		farmTutorialManager = GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager> ();
		farmTutorialManager.TutorialAction ();
	}

	/**
     *  タッチされているパーツが何かを判定してTouchOperationを振り分ける.
     */
	// Update is called once per frame
	void Update () {
		// The phase is read once per frame and reused by TouchOperation and by the harvest check
		// further down.
		touchPhase = GodTouch.GetPhase ();
		TouchOperation();
		KeepFingertipBeanImage ();
		KeepSwipe();

		 // スクリーンのタッチ位置をワールドのタッチ位置に変更する
        Vector3 touchPosition = Camera.main.ScreenToWorldPoint(GodTouch.GetPosition());

        // タッチした位置のColliderを取得する
        Collider2D col = Physics2D.OverlapPoint(touchPosition);
        // A finished plot under the finger switches straight to harvest mode once a field tap has
        // been accepted.
        if (col != null && m_plantHarvestKey && touchPhase != GodPhase.None)
        {
            if(col.gameObject.GetComponent<BaseFarmObject>() != null){
			    if (col.gameObject.GetComponent<BaseFarmObject>().getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM)
				    if(!m_farmData.isPlanting)
					    if(col.gameObject.GetComponent<Farm_Action>().growPhase
						    == Beans_Define.GROW_PHASE.GROW_FINISH)
						    {
							    // Clearing the key right away makes this switch happen once per
							    // press and stops TouchOperation_Ended from treating the press as
							    // a plain plot tap.
							    InitHarvest ();
							    m_plantHarvestKey = false;
						    }
		    }
        }

    }

    /**
     *  タッチ状態によりメソッドを分ける
     */
    void TouchOperation(){
		// Moved and Stationary share one handler, so a finger held still is processed the same as
		// a moving one; None does nothing.
		switch (touchPhase) {
		    case (GodPhase.Began):
			    TouchOperation_Began ();
			    break;
		    case (GodPhase.Ended):
			    TouchOperation_Ended ();
			    break;
		    case (GodPhase.Moved):
		    case (GodPhase.Stationary):
			    TouchOperation_Moved ();
			    break;
			case (GodPhase.None):
				break;
		    }
    }

    /**
     *  タッチされたことによって処理を分ける
     */
    void TouchOperation_Began(){
		// A null result also makes the Moved and Ended handlers skip this touch, since they test
		// tappingFarmObject first.
		tappingFarmObject = GetPosition ();
		if (tappingFarmObject == null) {
			return;
		}

	// 農場畑オブジェクトのタップ処理
		switch (tappingFarmObject.getFieldType ()) {
			case Field_Define.FIELD_TYPE.FIELD_FARM :
			case Field_Define.FIELD_TYPE.FIELD_WASTE_LAND :
				// Plot taps are refused while a sub-window is open, the scene is not in MAIN, or a
				// plant or harvest swipe is already running; clearing the key keeps Ended from
				// tapping the plot.
				if (GetSubWindowActiveFlag () || GetSceneState() != Scene_Define.SCENE_PROC.MAIN ||
					m_farmData.isPlanting || m_farmData.isHarvesting) {
						m_plantHarvestKey = false;
						return;
					}

				// Hit-tests again; when nothing is found the grid cell is reset to -1, the same
				// "no cell" value SwipeAction checks.
				tappedFarmObjectCls = GetPosition ();
				if (tappedFarmObjectCls != null) {
					// The tutorial can block a plot; returning here leaves the key unset, so
					// nothing happens on release.
					if (!farmTutorialManager.CheckCanFieldTap (tappedFarmObjectCls.gameObject)) {
						return;
					}
					m_plantHarvestKey = true;

					isGrowFinish = false;
					if (tappedFarmObjectCls.getFieldType () == Field_Define.FIELD_TYPE.FIELD_FARM) {
						// Waste land leaves isGrowFinish false, so only a finished farm plot can
						// start harvesting from TouchOperation_Moved.
						isGrowFinish = (tappedFarmObjectCls).GetComponent<Farm_Action> ().getGrowPhase () == Beans_Define.GROW_PHASE.GROW_FINISH;
					}
				}else{
					m_farmData.touchFieldPos[0] = -1;
					m_farmData.touchFieldPos[1] = -1;
				}

				break;

			case Field_Define.FIELD_TYPE.FIELD_RANKING :
			case Field_Define.FIELD_TYPE.FIELD_HUT :
			case Field_Define.FIELD_TYPE.FIELD_YATAI :
			case Field_Define.FIELD_TYPE.FIELD_SNS_CHARACTER :
			case Field_Define.FIELD_TYPE.FIELD_CAT :
			case Field_Define.FIELD_TYPE.FIELD_FUKIDASHI :
				// During the tutorial these objects ignore taps entirely.
				if (TutorialManager.GetIsTutorial ()) {
					return;
				}
				if (!m_playingData.cantTapButton &&
					!GetSubWindowActiveFlag ()) {

					tmpBaseFarmObject = GetPosition ();
					if (tmpBaseFarmObject != null) {
						// Plots are excluded so only button-like objects get the PointerEnter
						// scale-up and a later Tapped in TouchOperation_Ended.
						if (tmpBaseFarmObject.getFieldType () != Field_Define.FIELD_TYPE.FIELD_FARM && 
							tmpBaseFarmObject.getFieldType () != Field_Define.FIELD_TYPE.FIELD_WASTE_LAND) {

							tappingFarmObject = tmpBaseFarmObject;
							isTappingFarmObject = true;
							// The sub-window flag stays set while the object is held and is
							// cleared on release, blocking other taps in between.
							SetSubWindowActiveFlag (true);
							Debug.Log ("PointerEnter");
							// オブジェクトが押された時
							tappingFarmObject.PointerEnter (tappingFarmObject.scaleUpRate, tappingFarmObject.scaleUpSpeed);
							isActiveFarmObject = true;
						}
					}
				}
				break;
			case Field_Define.FIELD_TYPE.FIELD_CHARACTER :
				if (!m_playingData.cantTapButton &&
					!GetSubWindowActiveFlag ()) {
					// Resets the drag state and records the world start point that
					// TouchOperation_Moved compares against.
					dragSpirit = false;
					dragSpiritObject = tappingFarmObject.gameObject;
					spiritTapStartPos = Camera.main.ScreenToWorldPoint(GodTouch.GetPosition());
					isTappingSpirit = true;
					SetSubWindowActiveFlag(true);
					tappingFarmObject.PointerEnter (tappingFarmObject.scaleUpRate, tappingFarmObject.scaleUpSpeed);
					isActiveFarmObject = true;
				}
				break;

		}
    }
	/**
     *  スワイプ中
     */
	void TouchOperation_Moved(){
		if (tappingFarmObject == null) {
			return;
		}

	// 農場畑オブジェクトのタップ処理
		switch (tappingFarmObject.getFieldType ()) {
			case Field_Define.FIELD_TYPE.FIELD_FARM :
			case Field_Define.FIELD_TYPE.FIELD_WASTE_LAND :
				// Because Stationary also routes here, a press held still on a finished plot
				// starts harvesting on the next frame, not only a slide.
				if(m_plantHarvestKey && isGrowFinish){
					InitHarvest ();
					m_plantHarvestKey = false;
				}
				break;
			case Field_Define.FIELD_TYPE.FIELD_RANKING :
			case Field_Define.FIELD_TYPE.FIELD_HUT :
			case Field_Define.FIELD_TYPE.FIELD_YATAI :
			case Field_Define.FIELD_TYPE.FIELD_SNS_CHARACTER :
			case Field_Define.FIELD_TYPE.FIELD_CAT :
			case Field_Define.FIELD_TYPE.FIELD_FUKIDASHI :
				tmpBaseFarmObject = GetPosition();
					// When the finger leaves the pressed object, PointerExit runs once and
					// isActiveFarmObject is cleared, so releasing later will not call Tapped.
					if (tmpBaseFarmObject == null 
						|| tmpBaseFarmObject != tappingFarmObject) {
						if (tappingFarmObject != null && isActiveFarmObject)
						{
							tappingFarmObject.PointerExit ();
							isActiveFarmObject = false;
						}
					}
				break;
			case Field_Define.FIELD_TYPE.FIELD_CHARACTER :
					// スクリーンのタップ位置をワールドのタップ位置に変更する
					Vector3 position = Camera.main.ScreenToWorldPoint(GodTouch.GetPosition());
					if (!dragSpirit)
					{
						// Either axis moving more than 0.001 world units starts the drag; it stays
						// on until release.
						if(Mathf.Abs(spiritTapStartPos.x - position.x) > 0.001f ||
							Mathf.Abs(spiritTapStartPos.y - position.y) > 0.001f)
						{
							dragSpirit = true;
						}
					}else{
						// On the frame the threshold is crossed only the flag is set; the spirit
						// starts following on the next frame.
						DragSpirit();
					}
				break;
		}

    }

    /**
     *  グラフィックをタップし終わった
     */
    void TouchOperation_Ended(){
		if (tappingFarmObject == null) {
			return;
		}
		// 農場畑オブジェクトのタップ処理
		switch (tappingFarmObject.getFieldType ()) {
			case Field_Define.FIELD_TYPE.FIELD_FARM :
			case Field_Define.FIELD_TYPE.FIELD_WASTE_LAND :
				// The key is still set only when no harvest started during the press; EndSwipe
				// resets the modes before the plot is tapped.
				if (m_plantHarvestKey) {
					EndSwipe ();
					m_plantHarvestKey = false;
					if (tappedFarmObjectCls != null) {
						// A camera drag during the press cancels the plot tap.
						if (!Farm_CameraController.isDragged) {
							if (tappedFarmObjectCls.getFieldType () == Field_Define.FIELD_TYPE.FIELD_FARM ||
								tappedFarmObjectCls.getFieldType () == Field_Define.FIELD_TYPE.FIELD_WASTE_LAND) {
								farmTutorialManager.CheckTutorialEvent (FarmTutorialManager.TapKind.Tap_Field, tappedFarmObjectCls.gameObject);
								tappedFarmObjectCls.Tapped ();
								tappedFarmObjectCls = null;
							}
						}
					}
				}
				break;

			case Field_Define.FIELD_TYPE.FIELD_RANKING :
			case Field_Define.FIELD_TYPE.FIELD_HUT :
			case Field_Define.FIELD_TYPE.FIELD_YATAI :
			case Field_Define.FIELD_TYPE.FIELD_SNS_CHARACTER :
			case Field_Define.FIELD_TYPE.FIELD_CAT :
			
			case Field_Define.FIELD_TYPE.FIELD_FUKIDASHI :
				if (isTappingFarmObject)
				{
					SetSubWindowActiveFlag (false);
					isTappingFarmObject = false;
					tmpBaseFarmObject = GetPosition();
					// Tapped fires only if the finger is released over the same object it pressed
					// and never slid off it.
					if (tappingFarmObject == tmpBaseFarmObject) {
						
						if (isActiveFarmObject)
						{
							tappingFarmObject.PointerExit ();
							tappingFarmObject.Tapped();
						}
					}
				}
				break;
			case Field_Define.FIELD_TYPE.FIELD_CHARACTER:
				if (isTappingSpirit)
				{
					SetSubWindowActiveFlag (false);
					isTappingSpirit = false;
					tappingFarmObject.PointerExit();
					// A drag suppresses Tapped, so moving a spirit does not also open its action.
					if (!dragSpirit)
					{
						tappingFarmObject.Tapped();
					}else{
						dragSpirit = false;
					}

					//動かした位置を戻すか判定する
					FarmCharaManager charaManager = UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmCharaManager>();
					// If CheckCharacterPosition is true, the spirit is placed at once at the
					// position from GetShootestWithinRange; otherwise iTween moves it there over
					// 0.5 seconds with easeOutQuart.
					Vector3 cornerPosition = charaManager.GetShootestWithinRange(dragSpiritObject.transform.position);
					bool isWithinRange = charaManager.CheckCharacterPosition(dragSpiritObject.transform.position);
					if (isWithinRange)
					{
						dragSpiritObject.transform.position = cornerPosition;
					}else{
						iTween.MoveTo(dragSpiritObject, iTween.Hash("position", cornerPosition, "time", 0.5f,
 				                                                   "easetype", iTween.EaseType.easeOutQuart));
					}
					dragSpiritObject = null;
				}				
				break;
		}
    }


	void DragSpirit(){
		// スクリーンのタップ位置をワールドのタップ位置に変更する
		Vector3 position = Camera.main.ScreenToWorldPoint(GodTouch.GetPosition());
		if (dragSpiritObject != null)
		{
			// Follows the finger in x and y with z fixed at -9.
			dragSpiritObject.transform.position = new Vector3(position.x, position.y, -9);
		}
	}



    /**
     * BaseFarmObjectを取ってくる
     */
    BaseFarmObject GetPosition()
    {
        BaseFarmObject baseFarmObject =  null;
        Vector3 tempPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Placeholder only; overwritten by OverlapPoint below.
        Collider2D col = new Collider2D ();
        
        // In the editor the mouse stands in for the finger; on a device at least one touch must
        // exist because touches[0] is read.
        if (Application.isEditor) {
            tempPosition = UnityEngine.Input.mousePosition;
        } else {
            tempPosition = (Vector3)UnityEngine.Input.touches[0].position;
		}

        // First pass tests the raw screen position against 2D colliders without camera conversion;
        // any collider tagged "UI" there blocks the touch and returns null.
        Collider2D[] cols = Physics2D.OverlapPointAll(tempPosition);
        foreach (Collider2D tmpCol in cols)
        {
            Debug.Log("col.gameObject.name" + tmpCol.gameObject.name);
            if(tmpCol.gameObject.tag == "UI")
            {
                return null;
            }
        }

        // Second pass in world space: a collider tagged "Fukidashi" wins over anything else at
        // that point and is returned without updating touchFieldPos.
        cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(tempPosition));
        foreach (Collider2D tmpCol in cols)
        {
            if(tmpCol.gameObject.tag == "Fukidashi")
            {
                return tmpCol.gameObject.GetComponent<BaseFarmObject>();
            }
        }

        if (Application.isEditor) {
            tempPosition = m_farmData.mainCam.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
            col = Physics2D.OverlapPoint(tempPosition);
        } else {
            tempPosition = m_farmData.mainCam.ScreenToWorldPoint((Vector3)UnityEngine.Input.touches[0].position);
            col = Physics2D.OverlapPoint(tempPosition);
        }
        // OverlapPoint returns a single collider; its BaseFarmObject supplies the grid coordinates
        // written into touchFieldPos.
        if ((bool)col) {
            GameObject colObject = col.transform.gameObject;

            // BaseFarmObjectコンポーネントを取得
            baseFarmObject = colObject.GetComponent<BaseFarmObject>();
            if (baseFarmObject == null) {
                Debug.Log("farmManager : クラス情報の受け取りに失敗しました");
                return null;
            }
            
            // タッチした位置にあるColliderを持つオブジェクトを取得
            m_farmData.touchFieldPos[0] = baseFarmObject.getFieldPosX();
            m_farmData.touchFieldPos[1] = baseFarmObject.getFieldPosY();
        }
        
        // When nothing is hit, null is returned and touchFieldPos keeps its previous value;
        // SwipeAction depends on these side effects rather than the return value.
        return baseFarmObject;
    }
	
	/**
     * スワイプ操作による豆の植え替え
     */
    void KeepSwipe()
    {
		// Runs only while a plant or harvest mode set isKeepSwipe.
		if (isKeepSwipe) {
			
			if (Application.isEditor) {
				// プレイするときの処理
				if (m_farmData.isPlanting || m_farmData.isHarvesting) {

					if (m_playingData.sceneChangeState == Scene_Define.SCENE_PROC.MAIN &&
						!GetSubWindowActiveFlag ()) {
							// In the editor, a held left mouse button is treated as
							// TouchPhase.Moved; once the button is up, EndSwipe runs and
							// isKeepSwipe is cleared.
							bool isMouseTouching = Input.GetMouseButton (0);
						
						if (isMouseTouching) {
								m_farmData.touchPhase = TouchPhase.Moved;
							
								if (UnityEngine.Input.GetMouseButtonUp (0)) {
									m_farmData.touchPhase = TouchPhase.Ended;
								}
							
								m_farmData.touchPos[0] = UnityEngine.Input.mousePosition;
								SwipeAction ();
							} else {
								EndSwipe ();
								isKeepSwipe = false;
							}
						} else {
							// Leaving MAIN or opening a sub-window clears only isKeepSwipe,
							// without calling EndSwipe.
							isKeepSwipe = false;
					}
				} else {
					isKeepSwipe = false;
				}
			} else {
				// プレイするときの処理
				if (m_farmData.isPlanting || m_farmData.isHarvesting) {
					if (m_playingData.sceneChangeState == Scene_Define.SCENE_PROC.MAIN &&
						!GetSubWindowActiveFlag ()) {
						// Exactly one touch drives the swipe with its real phase; zero or several
						// touches call EndSwipe but leave isKeepSwipe set.
						if (UnityEngine.Input.touchCount == 1) {
							m_farmData.touchPhase = UnityEngine.Input.touches [0].phase;
							m_farmData.touchPos[0] = UnityEngine.Input.touches [0].position;
							SwipeAction ();
							
						} else {
							EndSwipe ();
						}
					}
				}
			}
		}
    }

    /**
     * 豆を植えるスタート地点の処理
     */
    public void PlantStart(Beans_Define.SEED_KIND seedKind, Beans_Define.PLANT_LONG plantLong, string itemId)
    {
		// The sound plays even when an ongoing harvest makes the method return without planting.
		PlaySE ("se_farm_sowing_start");

        // もし、収穫中だったら終了
        if (m_farmData.isHarvesting)
        {
            return;
        }

        // 植えるモードに変更
        m_farmData.seedKind = seedKind;
        m_farmData.plantLong = plantLong;
		m_farmData.itemId = itemId;
        // InitPlant reads seedKind, so the fields must be set before this call.
        InitPlant();
    }

    /**
     * 植え始めの準備
     */
    void InitPlant()
    {

		// Shows the bean image that follows the finger during planting.
		SetSelectImage (m_farmData.seedKind, true);

        // タッチフィールド位置、範囲を初期化
        m_farmData.touchFieldPos[0] = -1;
        m_farmData.touchFieldPos[1] = -1;
        // Starting the last cell at -1 makes the first real cell reached differ from it, so that
        // cell is acted on.
        m_farmData.lastTouchFieldPos[0] = -1;
        m_farmData.lastTouchFieldPos[1] = -1;

        // 状態フラグを植えるモードに変更
        m_farmData.isPlanting = true;
        m_farmData.isHarvesting = false;
		// Camera scrolling is locked so the swipe does not move the view; EndSwipe restores it.
		Farm_CameraController.canCamControll = false;

		// Character colliders are turned off so hit-tests reach the plots beneath them.
		SetCharaCollider (false);

        // From the next frame on, KeepSwipe feeds input to SwipeAction.
        isKeepSwipe = true;
    }

    /**
     * 収穫のときの初期化処理
     */
    void InitHarvest()
    {
        // タッチフィールド位置、範囲を初期化
        m_farmData.touchFieldPos[0] = -1;
        m_farmData.touchFieldPos[1] = -1;
        m_farmData.lastTouchFieldPos[0] = -1;
        m_farmData.lastTouchFieldPos[1] = -1;

        // 状態フラグを収穫モードに変更
        m_farmData.isPlanting = false;
        m_farmData.isHarvesting = true;
        // Same setup as InitPlant but without a bean image.
        Farm_CameraController.canCamControll = false;
		SetCharaCollider (false);

        isKeepSwipe = true;
    }

    /**
     * スワイプに対応
     */
    void SwipeAction()
    {
		// Only Moved and Ended are handled; on a device a Stationary or Began phase does nothing
		// here.
		switch (m_farmData.touchPhase)
		{
		case TouchPhase.Moved:
			// 畑の上をスワイプしているか
						GetPosition ();
						// GetPosition is called for its side effect on touchFieldPos; its return
						// value is ignored.
						if (m_farmData.touchFieldPos [0] != -1 && m_farmData.touchFieldPos [1] != -1) {
								// 現在スワイプ中のタッチフィールド座標と、前回スワイプ中のタッチフィールド座標が異なるかどうか
								if (m_farmData.touchFieldPos [0] != m_farmData.lastTouchFieldPos [0]
										|| m_farmData.touchFieldPos [1] != m_farmData.lastTouchFieldPos [1]) {
										// The cell type comes from FieldManager's grid, and only
										// FIELD_FARM cells are planted or harvested.
										if (m_farmData.fieldManagerCls.getFieldType (m_farmData.touchFieldPos [0], m_farmData.touchFieldPos [1]) == Field_Define.FIELD_TYPE.FIELD_FARM) {
												// スワイプしている畑の状態が植えるモードだったら
												if (m_farmData.isPlanting) {
														// 畑を耕して、植える
														if (!m_farmData.fieldManagerCls.PlantProduct ( m_farmData.touchFieldPos [0],
				                                                                    			m_farmData.touchFieldPos [1],
				                                                                    			m_farmData.seedKind,
				                                                                    			m_farmData.plantLong,
																								m_farmData.itemId)) {
																Debug.Log(m_farmData.touchFieldPos [0] + ", " + m_farmData.touchFieldPos [1] + " : "
																	+m_farmData.fieldManagerCls.getFieldType (m_farmData.touchFieldPos [0],m_farmData.touchFieldPos [1]));
																// A false from PlantProduct ends the whole swipe at
																// once.
																EndSwipe ();
														}
												} else if (m_farmData.isHarvesting) {
														// スワイプしている畑の状態が収穫モードだったら
														// 畑を収穫
														if (!m_farmData.fieldManagerCls.HarvestProduct (m_farmData.touchFieldPos [0],
				                                                                m_farmData.touchFieldPos [1])) {
																// Likewise a failed harvest ends the swipe.
																EndSwipe ();
														}
												}
										}
								}
						}
						// Copied on every Moved frame whatever the cell type. Example: sliding
						// across (2,3) then (3,3) acts on each cell once, on the frame the finger
						// enters it.
						m_farmData.lastTouchFieldPos [0] = m_farmData.touchFieldPos [0];
						m_farmData.lastTouchFieldPos [1] = m_farmData.touchFieldPos [1];

						break;

				case TouchPhase.Ended:
						// スワイプが終わったら、各変数、グローバル変数を初期化
						EndSwipe ();
						break;
				}
    }

    /**
     * スワイプ終了後の初期化処理
     */
    public void EndSwipe()
    {
		
		// The bean image is hidden only when leaving plant mode, before the flags are cleared
		// below.
		if (m_farmData.isPlanting) {
			SetSelectImage (m_farmData.seedKind, false);
		}
        m_farmData.isPlanting = false;
        m_farmData.isHarvesting = false;
		Farm_CameraController.canCamControll = true;
        m_plantHarvestKey = false;
		SetCharaCollider (true);
		// The tutorial is told on every swipe end, harvest included.
		farmTutorialManager.CheckTutorialEvent (FarmTutorialManager.TapKind.Release_PlantBean, null);
	}

	public void SetSelectImage(Beans_Define.SEED_KIND seedKind, bool flag)
	{
		// Each seed kind maps to a bean kind; NONE and any unlisted kind return without changing
		// the image.
		Beans_Define.BEAN_KIND beanKind = Beans_Define.seedToBean [seedKind];
		GameObject beanObject = null;
		switch (beanKind) {
		case Beans_Define.BEAN_KIND.NONE:
			return;
		case Beans_Define.BEAN_KIND.DAIZU:
			beanObject = UnityEngine.GameObject.Find (m_plantDaizuPicture);
			break;
		case Beans_Define.BEAN_KIND.AZUKI:
			beanObject = UnityEngine.GameObject.Find (m_plantAzukiPicture);
			break;
		case Beans_Define.BEAN_KIND.COFFEE:
			beanObject = UnityEngine.GameObject.Find (m_plantCoffeePicture);
			break;
		case Beans_Define.BEAN_KIND.BRONZE:
			beanObject = UnityEngine.GameObject.Find (m_plantBronzePicture);
			break;
		case Beans_Define.BEAN_KIND.SILVER:
			beanObject = UnityEngine.GameObject.Find (m_plantSilverPicture);
			break;
		case Beans_Define.BEAN_KIND.GOLD:
			beanObject = UnityEngine.GameObject.Find (m_plantGoldPicture);
			break;

		default :
			return;
		}

		if (beanObject != null) {
			beanObject.SetActive(flag);
			if(flag){
				// Keeps the shown image so KeepFingertipBeanImage can move it each frame.
				fingertipBean = beanObject;
				isFingertipBean = true;
			}else{
				fingertipBean = null;
				isFingertipBean = false;
			}
		}
	}


	public void SetCharaCollider(bool isActive)
	{
		// FarmCharaManager is looked up on this object; if it is missing, nothing changes.
		FarmCharaManager charaMnager = this.gameObject.GetComponent<FarmCharaManager>();
		if (charaMnager != null)
		{
			charaMnager.SetCollider(isActive);
		}
	}

	void KeepFingertipBeanImage()
	{
		if (isFingertipBean) {
			Vector3 tempPosition;
			if (Application.isEditor) {
				tempPosition = m_farmData.mainCam.ScreenToWorldPoint (UnityEngine.Input.mousePosition);
			} else {
				tempPosition = m_farmData.mainCam.ScreenToWorldPoint ((Vector3)UnityEngine.Input.touches [0].position);
			}
			// Offsets the image 0.2 left and 0.2 up from the finger while keeping its own z.
			fingertipBean.transform.position = new Vector3 (tempPosition.x - 0.2f, tempPosition.y + 0.2f, fingertipBean.transform.position.z);
		}
	}

	public void SetIsPlanting(bool isPlanting)
	{
		m_farmData.isPlanting = isPlanting;
	}

	public void UseElapseTimeItem(string itemId)
	{
		// A null or empty item id closes the sub-window instead of using an item.
		if (string.IsNullOrEmpty(itemId))
		{
			SetSubWindowActiveFlag(false);
			return ;
		}
		 m_farmData.fieldManagerCls.ElapseTimeItem(itemId);
	}

	public bool GetIsPlantOrHarvest()
	{
		// True while either plant or harvest mode is active.
		return m_farmData.isPlanting || m_farmData.isHarvesting; 
	}

	/// <summary>
	/// Grid reads and writes are passed straight to FieldManager.
	/// </summary>
	public void setFieldData(int fieldNumX, int fieldNumY, Field_Define.FIELD_TYPE fieldType) {
		m_farmData.fieldManagerCls.setFieldType (fieldNumX, fieldNumY, fieldType);
	}

	public Field_Define.FIELD_TYPE getFieldData(int fieldNumX, int fieldNumY) {
		return m_farmData.fieldManagerCls.getFieldType (fieldNumX, fieldNumY);
	}
}
