/*
 * Represents one farm plot. It keeps the plot's Farm_Data, creates a bean sprite when a seed is
 * planted, and moves the growth phase forward by comparing the seconds since the plant timestamp
 * with fractions of the total grow time. A tap does one of three things: an empty plot opens seed
 * selection, a finished plot asks FieldManager to harvest it, and a growing plot shows a timer
 * popup. setInitGrow or setFarmData must set the timestamp before ReduceDeltaTime or
 * updateGrowPhase read it. Every phase change starts UpdateAnimation, and Harvest counts down the
 * saved remaining harvests until EndPlant clears the plot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Farm_Action : BaseFarmObject {
	FieldManager fieldManager;

	public GameObject m_beanMotionPrefub;
	/// <summary>
	/// Harvest spawns this and runs the HarvestMotion coroutine of its BeanFly2 component. If this
	/// field or harvestBeans is null, the flying animation is skipped but the save is still
	/// updated.
	/// </summary>
	public GameObject m_beanFlyPrefub;
	private GameObject m_userDataManagerObj;
	private GameObject harvestBeans;

	// 豆畑のデータ
	private Farm_Data m_farmData = new Farm_Data( );

	// 生長段階
	public Beans_Define.GROW_PHASE growPhase = Beans_Define.GROW_PHASE.GROW_NONE;

	// 植えた時間を記録
	private System.DateTime m_timeStamp;
	/// <summary>
	/// These popup paths are looked up with GameObject.Find on every use, not cached.
	/// </summary>
	private string m_timeCounterPopupName = "Canvas/UIManager/PopupObjects/TimeCounterPopup";
	private string m_plantPopupName = "Canvas/UIManager/PlantPopup";

	// 収穫時間と収穫量.
	public double m_allPlantTime = 0;

	// それぞれの生長段階に入ったら取る値を記録して. 
	private int[] harvestValue = new int[Beans_Define.HARVEST_KIND_MAX];

	/// <summary>
	/// setInitGrow indexes this array with (int)seedToHarvest[seedKind], so the order must match
	/// that harvest-kind enum.
	/// </summary>
	private string[] m_beanPrefabPath = {
		"Scenes/Farm/Prefabs/SoyBean",
		"Scenes/Farm/Prefabs/AzukiBean",
		"Scenes/Farm/Prefabs/CoffeeBean",
		"Scenes/Farm/Prefabs/BronzeBean",
		"Scenes/Farm/Prefabs/SilverBean",
		"Scenes/Farm/Prefabs/GoldBean",
	};

	/// <summary>
	/// The fixed size of 6 matches the six paths above. Awake fills it.
	/// </summary>
	private GameObject[] m_beanPrefab = new GameObject[6];

	/// <summary>
	/// Prefabs load in Awake, which runs before any Start, so setInitGrow can instantiate them even
	/// if it is called during another object's Start.
	/// </summary>
	void Awake ( ) {
		for ( int i = 0; i < m_beanPrefabPath.Length; ++i ) {
			m_beanPrefab[i] = Resources.Load( m_beanPrefabPath[i] ) as GameObject;
		}
	}

	// Use this for initialization
	void Start ( ) {
		m_userDataManagerObj = GameObject.Find( "PreCommon/Managers/DataManager" );
		harvestBeans = GameObject.Find( "Canvas/HarvestBeans" );
		// SetTimePop and MoveCamera use fieldManager to reach the grid when the plot is in an edge
		// column.
		fieldManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>();

	}

	/// <summary>
	/// The branch order matters: an empty plot is checked first, then a finished one, and any other
	/// phase gets the timer popup.
	/// </summary>
	public override void Tapped ( ) {
		if ( m_farmData.seedKind == Beans_Define.SEED_KIND.NONE ) {
			// 植えられてない場合は種選択ポップアップ出す
			FarmManager	faManager	= GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();
					// This flag is raised before the seed popup opens, even when the isTapped
					// check below skips positioning it.
					faManager.SetIsPlanting( true );

			SceneCommon scomm = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
			scomm.PlaySE( "se_farm_bean_select_button" );

			faManager.SetSubWindowActiveFlag( true );
			ControlSeedSelect controlSeed = GameObject.Find( m_plantPopupName ).GetComponent<ControlSeedSelect>();
			// isTapped is shared across farm objects. Farm_Cat, Farm_Yatai and Hut set it when
			// they start their scene-change animations.
			if ( !isTapped )
			{
				// fieldPosID % 4 is the row. Rows 0 and 1 pass true; for example, ID 9 gives row 1
				// (true) and ID 10 gives row 2 (false).
				controlSeed.SetPopupPosition( m_farmData.fieldPosID % 4 < 2 );
				controlSeed.ChangeStatus(ControlSeedSelect.BeanSelectStatus.SELECT_BEAN);
			}
		} else if ( growPhase == Beans_Define.GROW_PHASE.GROW_FINISH ) {
			GameObject manager	= GameObject.Find( "SceneObjects/Managers/SceneManager" );
			if ( manager != null )
			{
				// fieldPosID packs the column and row as x*4+y, so ID 13 gives x=3 and y=1.
				int x = m_farmData.fieldPosID / 4;
				int y = m_farmData.fieldPosID % 4;
				manager.GetComponent<FieldManager>().HarvestProduct( x, y );
			}
		} else {
			// 時間計測中は時間が見えるポップアップ表示.
			if ( !isTapped )
				StartCoroutine( SetTimePop( ) );
		}

	}

	/// <summary>
	/// This sets cantTapButton to true and does not clear it.
	/// </summary>
	public IEnumerator SetTimePop ( ) {
		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		sceneCommon.m_playingData.cantTapButton = true;
		sceneCommon.PlaySE( "se_farm_bean_select_button" );

		// Tapped only calls this in a growing phase, but the method is public, so it checks again.
		if ( growPhase != Beans_Define.GROW_PHASE.GROW_NONE ) {
			GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>().SetTimerPosition(m_farmData.fieldPosID / 4, m_farmData.fieldPosID % 4);
			TimeCounterPopup timeCounter = GameObject.Find( m_timeCounterPopupName ).GetComponent<TimeCounterPopup>( );

			if ( timeCounter != null ) {
				string seedName = Beans_Define.seedToSeedName[ m_farmData.seedKind ];
				// MoveCamera returns after 0.15 s, while the camera tween runs for 0.3 s, so the
				// popup is placed while the camera is still moving.
				yield return MoveCamera( this.gameObject.transform.position.x );
				Vector3 popUpPos = transform.position;
				// Columns 0 and 1 anchor the popup to column 2 in the same row, and columns above
				// 9 anchor it to column 10.
				if (getFieldPosX() <= 1) {
					popUpPos = fieldManager.m_fieldData.baseFarmObjectList[2, getFieldPosY()].gameObject.transform.position;
				} else if (getFieldPosX() > 9) {
					popUpPos = fieldManager.m_fieldData.baseFarmObjectList[10, getFieldPosY()].gameObject.transform.position;
				}
				// The popup receives the plant timestamp and the total grow time, not a remaining
				// time.
				timeCounter.SetTimeCounterPopup( m_timeStamp, m_allPlantTime,popUpPos, seedName );
				yield return new WaitForSeconds( 0.15f );
				GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>( ).CheckTutorialEvent( FarmTutorialManager.TapKind.Tap_SeedField, null );
			}
		}
		yield return null;
	}
	IEnumerator MoveCamera(float x) {
		float xPos = x;
		// The camera target x is taken from column 2 for columns 0 and 1, and from column 9 for
		// columns above 9.
		if (getFieldPosX() <= 1) {
			xPos = fieldManager.m_fieldData.baseFarmObjectList[2, getFieldPosY()].gameObject.transform.position.x;
		} else if (getFieldPosX() > 9) {
			xPos = fieldManager.m_fieldData.baseFarmObjectList[9, getFieldPosY()].gameObject.transform.position.x;
		}
		GameObject camera = GameObject.Find("Main Camera");
		iTween.MoveTo(camera, iTween.Hash(
			"position", new Vector3(xPos, camera.transform.position.y, camera.transform.position.z),
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutCirc
			));
		yield return new WaitForSeconds( 0.15f );
	}

	/// <summary>
	/// 植えたものの成長プロセスを開始する.
	/// </summary>
	/// <param name="seedKind">ShopData.PurchasedData.Bean.Kind</param>
	/// <param name="plantLong">BaseBean.BASE_GROW_TIMEのインデックス</param>
	/// <param name="plantTime">System.DateTime.Now</param>
	public bool setInitGrow ( Beans_Define.SEED_KIND seedKind, Beans_Define.PLANT_LONG plantLong, System.DateTime plantTime ) {
		// Any exception is logged and reported as false, so a partly applied plant can return
		// false.
		try {
			if ( seedKind == Beans_Define.SEED_KIND.NONE )
				return false;

			m_farmData.doUpdatePhase	= true;
			m_farmData.seedKind		= seedKind;
			m_farmData.plantLong	= plantLong;

			// -1 is the "not set" value from the Farm_Data constructor. A count that was already
			// restored is kept, not reset.
			if ( m_farmData.lastHarvest == -1 )
				m_farmData.lastHarvest = Beans_Define.plantLongToHarvestCount[plantLong];

			float xScaling = 0.007f;
			float yScaling = 0.011f;

			// The prefab is chosen by the seed's harvest kind. For example, harvest kind 2 picks
			// the CoffeeBean path.
			GameObject tmp = ( GameObject ) Instantiate(
				m_beanPrefab[ ( int ) Beans_Define.seedToHarvest[seedKind] ],
				new Vector3( ),
				new Quaternion( )
			);
			// UpdateAnimation and EndPlant find this object by the path "SpriteStudioView/Bean",
			// so the name must stay.
			tmp.name = "Bean";
			tmp.transform.SetParent( transform.FindChild( "SpriteStudioView" ) );
			tmp.transform.localScale = new Vector3( xScaling, yScaling, 1 );
			tmp.transform.position = new Vector3(
				transform.position.x - 0.01f,
				transform.position.y + 0.45f,
				transform.position.z
			);

			// 時間記録
			m_timeStamp = plantTime;
			// The timestamp is saved as a string with DateTime.ToString, and setFarmData reads it
			// back with DateTime.Parse.
			m_farmData.timeStampString = m_timeStamp.ToString( );

			// 取る収穫物を記録
			m_allPlantTime = Beans_Define.GROW_TIME[(int)plantLong];
			// The harvest values are cleared here. SetHarvestResult fills them later.
			for ( int i = 0; i < Beans_Define.HARVEST_KIND_MAX; ++i )
				harvestValue[i] = 0;

			growPhase = Beans_Define.GROW_PHASE.GROW_START;

			StartCoroutine( UpdateAnimation( ) );
		} catch ( System.Exception e ) {
			Debug.Log( "" + e );
			return false;
		}
		return true;
	}

	/// <summary>
	/// Update()側から呼び出して、タイマーが動くように
	/// </summary>
	/// <returns>The delta time.</returns>
	public IEnumerator ReduceDeltaTime ( ) {
		// Calling setGrowPhase with the current phase replays its animation. During the tutorial,
		// the method stops after that.
		Debug.Log("1");
		setGrowPhase( growPhase );
		if (TutorialManager.GetIsTutorial()) {
			yield break;
		}
		// The loop ends when EndPlant clears doUpdatePhase or the phase reaches FINISH or NONE. It
		// advances at most one phase per one-second tick.
		while ( m_farmData.doUpdatePhase && ( growPhase != Beans_Define.GROW_PHASE.GROW_FINISH && growPhase != Beans_Define.GROW_PHASE.GROW_NONE ) ) {
			System.DateTime currentTime = System.DateTime.Now;
			double elapsedTime = ( currentTime - m_timeStamp ).TotalSeconds;
			// For example, with m_allPlantTime = 600 and a next-phase fraction of 0.5, the phase
			// advances once 300 seconds have passed.
			if ( m_allPlantTime * Beans_Define.GROW_PERCENT[(int)growPhase+1] <= elapsedTime )
				setGrowPhase( ( Beans_Define.GROW_PHASE ) ( ( ( int ) growPhase ) + 1 ) );

			yield return new WaitForSeconds(1f);
		}
		yield break;
	}

	/// <summary>
	/// 生きている時間を. 停止していた場合なども考慮して全てチェックして更新しなおす。再び開始に利用する.
	/// </summary>
	public void updateGrowPhase ( ) {
		// 違う端末で時間差が発生してしまうので時間を現在からの計算に変更
		double elapsedTime;
		// Elapsed time is measured from the current clock, so time spent while the game was closed
		// counts toward growth.
		System.DateTime currentTime = System.DateTime.Now;
		elapsedTime = ( currentTime - m_timeStamp ).TotalSeconds;

		// 度に進捗を確認しながら収穫を準備する
		while ( growPhase < Beans_Define.GROW_PHASE.GROW_FINISH && m_allPlantTime * Beans_Define.GROW_PERCENT[( int ) growPhase+1] <= elapsedTime ) {
			int newGrowPhaseInt = ( ( int ) growPhase )+1;

			growPhase = ( Beans_Define.GROW_PHASE ) newGrowPhaseInt;
			StartCoroutine( UpdateAnimation( ) );
		}
	}

	// 収穫物の値を設定
	public bool SetHarvestResult ( ) {
		// Every kind is cleared first, so after a call only the seed's kind is non-zero. An empty
		// plot returns false with all kinds at zero.
		try {
			// 初期化.
			for ( int i = 0; i < Beans_Define.HARVEST_KIND_MAX; ++i )
				harvestValue[i] = 0;

			if ( m_farmData.seedKind == Beans_Define.SEED_KIND.NONE )
				return false;

			Beans_Define.HARVEST_KIND kind = Beans_Define.seedToHarvest[m_farmData.seedKind];
			harvestValue[( int ) kind] = Beans_Define.plantLongToHarvestAmount[m_farmData.plantLong];

			return true;
		} catch {
			Debug.LogError( "収穫に失敗しました!" );
			return false;
		}
	}

	public bool Harvest( int harvestAmount, bool isBonus ) {
		try {
			if ( m_beanFlyPrefub != null && harvestBeans != null ) {
				Beans_Define.HARVEST_KIND harvestKind = Beans_Define.seedToHarvest[m_farmData.seedKind];

				Debug.Log("アニメーション再生");
				var beanIcon = m_beanFlyPrefub;

				// オブジェクト作成
				var beanObj = ( GameObject ) Instantiate(beanIcon, new Vector3(transform.position.x, transform.position.y, -5), new Quaternion());

				// 豆取得用スクリプト
				var beanFly		= beanObj.GetComponent<BeanFly2>();

				if ( beanFly != null ) {
					// The coroutine runs on this plot's MonoBehaviour, not on beanObj.
					StartCoroutine( beanFly.HarvestMotion( m_farmData.seedKind, transform.position ) );
				}
			}

			// 収穫後の残り数を更新
			LocalSaveManager.GetData<LocalSaveField>().farmDataList["FARM_DATA_"+m_farmData.fieldPosID.ToString()].lastHarvest--;
			Debug.Log("FARM_DATA_"+m_farmData.fieldPosID.ToString()+":  " + LocalSaveManager.GetData<LocalSaveField>().farmDataList["FARM_DATA_"+m_farmData.fieldPosID.ToString()].lastHarvest);

			// 残り量が0以下になったら生長終了
			if (LocalSaveManager.GetData<LocalSaveField>().farmDataList["FARM_DATA_"+m_farmData.fieldPosID.ToString()].lastHarvest < 1)
				EndPlant();


			//収穫時のエフェクトを再生
			HarvestEffect( harvestAmount, isBonus );

			//SE再生
			PlayHarvestSE();

			return true;
		} catch {
			Debug.LogError( "収穫に失敗しました!" );
			return false;
		}
	}

	/// <summary>
	/// 生長時間を変えるアイテムを使用した時に時間を短縮する.
	/// </summary>
	public bool ElapseTime ( ) {
		// skipTime is the total grow time multiplied by the FINISH fraction. Moving the timestamp
		// back by that amount makes the elapsed time already meet the finish threshold; if the
		// product is 600, the timestamp becomes now minus 600 seconds.
		if ( growPhase == Beans_Define.GROW_PHASE.GROW_FINISH || growPhase == Beans_Define.GROW_PHASE.GROW_NONE )
			return false;

		// 指定された時間を引く.
		double	skipTime	= m_allPlantTime * Beans_Define.GROW_PERCENT[(int)Beans_Define.GROW_PHASE.GROW_FINISH];

		// 計測開始した時間 + skipTime = 待つべき時間.
		m_timeStamp = System.DateTime.Now.AddSeconds( ( -1 ) * skipTime );
		m_farmData.timeStampString = m_timeStamp.ToString( );
		setGrowPhase( Beans_Define.GROW_PHASE.GROW_FINISH );

		//時間短縮時のエフェクトを再生
		ElapseEffect();

		//SE再生
		PlayElapseSE();

		return true;
	}

	/// <summary>
	/// 生長を終了し, 時間と種類を0でリセットする.
	/// </summary>
	public void EndPlant ( ) {
		// With seedKind set to NONE, the next tap opens seed selection. The Bean object is
		// destroyed only after one second, and lastHarvest is not touched here.
		m_farmData.seedKind = Beans_Define.SEED_KIND.NONE;
		if ( transform.FindChild("SpriteStudioView/Bean") != null ) {
			Destroy( transform.FindChild("SpriteStudioView/Bean").gameObject, 1.0f );
		}
		setGrowPhase( Beans_Define.GROW_PHASE.GROW_NONE );
		m_allPlantTime = 0;
		// Setting this to false ends the ReduceDeltaTime loop.
		m_farmData.doUpdatePhase = false;
	}

	/// <summary>
	/// Every phase change goes through here, so each change starts its own UpdateAnimation
	/// coroutine.
	/// </summary>
	private void setGrowPhase ( Beans_Define.GROW_PHASE nextPhase ) {
		growPhase = nextPhase;
		StartCoroutine( UpdateAnimation( ) );
	}

	// 終了直前の生長段階でフェイズごとのアニメーションの開始してください
	IEnumerator UpdateAnimation ( ) {

		// リザルトなどの他のシーンで作業した際の不具合防止用.  障害が出るかもしれないので. 
		while ( GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>( ).GetSceneState( ) != Scene_Define.SCENE_STATE.IDLING )
			yield return null;

		// The phase enum's integer value is used as the animation index.
		Bean_Action	beanAct = transform.FindChild( "SpriteStudioView/Bean" ).GetComponent<Bean_Action>( );
		beanAct.ChangeAnimation((int)growPhase);
		yield return null;
	}

	/// <summary>
	/// 時間短縮エフェクト再生.
	/// </summary>
	public void ElapseEffect()
	{
		Debug.Log( "REMIND : 時間短縮時のアニメーションプレハブのパスを追加する");

		string path = "Scenes/Farm/Prefabs/ElapseEffect";
		
		GameObject obj = Resources.Load( path ) as GameObject;
		// The effect is placed 1.3 units above the plot, parented to it, and destroyed after 3
		// seconds.
		Vector3 fieldPos = new Vector3( transform.position.x, transform.position.y + 1.3f, transform.position.z );
		GameObject effect = Object.Instantiate<GameObject>( obj );
		effect.transform.position = fieldPos;
		effect.transform.SetParent( this.transform );
		Destroy ( effect, 3 );
	}

	public void HarvestEffect(int harvestAmount, bool isBonus)
	{
		string path = "Scenes/Farm/Prefabs/HarvestEffect";

		GameObject obj = Resources.Load(path) as GameObject;
		GameObject effect = Instantiate(obj, this.transform.position, new Quaternion()) as GameObject;

		effect.transform.SetParent(this.transform);
		effect.transform.localScale = new Vector3 (1f, 1f, 1f);
		Destroy(effect, 3);

		// isBonus only chooses the big or normal amount prefab. The amount is shown as "+" plus
		// the value, for example "+5".
		string path2 = string.Empty;

		if (isBonus)
		{
			path2 = "Scenes/Farm/Prefabs/HarvestAmountEffect_Big";
		} else {
			path2 = "Scenes/Farm/Prefabs/HarvestAmountEffect_Nomal";
		}

		GameObject obj2 = Resources.Load<GameObject>(path2);

		GameObject effect2 = Instantiate<GameObject>(obj2);
		// The amount effect is not parented to the plot, and it is destroyed after 2 seconds.
		effect2.transform.position = this.transform.position;

		Text countText = effect2.transform.FindChild ("Text").gameObject.GetComponent<Text> ();	
		countText.text = "+" + harvestAmount;

		Destroy (effect2, 2);

	}

	//SEの生成メソッド

	public void PlayElapseSE() {
		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		sceneCommon.PlaySE( "se_farm_elapse_time" );
	}

	public void PlayHarvestSE() {
		SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		sceneCommon.PlaySE( "se_farm_harvest" );
	}

	// アクセッサ
	public Beans_Define.GROW_PHASE getGrowPhase ( ) {
		return growPhase;
	}

	/// <summary>
	/// harvestType indexes harvestValue, so it must be between 0 and HARVEST_KIND_MAX - 1.
	/// </summary>
	public void setHarvestValue ( int value, int harvestType ) {
		harvestValue[harvestType] = value;
	}

	public int getHarvestValue (int harvestType) {
		return harvestValue[harvestType];
	}

	/// <summary>
	/// The passed object replaces m_farmData itself.
	/// timeStampString must be parseable, or Parse throws.
	/// </summary>
	public void setFarmData ( Farm_Data fData ) {
		m_farmData = fData;
		// growPhase and m_allPlantTime are left unchanged, so the caller must restore them
		// separately.
		m_timeStamp = System.DateTime.Parse( fData.timeStampString );
	}

	public Farm_Data getFarmData ( ) {
		// This returns the live object, so changes made to it by the caller affect this plot.
		return m_farmData;
	}

	public bool getDoUpdate ( ) {
		return m_farmData.doUpdatePhase;
	}
}
