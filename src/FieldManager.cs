/*
 * Builds and runs a grid of farm plots. At Start it marks every cell empty, writes a template save
 * if none exists, and calls LoadField. LoadField rebuilds every plot object from that save,
 * combined with the open-line mask from GetOpenedField. Planting, harvesting, growth shortening
 * and watering each read or change a Farm_Action held in m_fieldData.baseFarmObjectList, then
 * write the grid back through SaveField and, outside tutorial checks, LocalSaveManager.Save. Each
 * growing plot runs one coroutine kept in m_corGrowPlant at index line * Row + row, and LoadField
 * stops these before rebuilding. Growth shortening acts on the cell stored by SetTimerPosition,
 * and its coin-paid variants finish only in a web request callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;

public class FieldManager : MonoBehaviour {

	/// <summary>
	/// Shared grid state: fieldTypeList holds each cell's type and baseFarmObjectList holds the
	/// live component for each cell, both indexed [line, row].
	/// </summary>
	public FieldManagerData m_fieldData = new FieldManagerData();
	//畑の実体のprefab(FarmButtonのprefab)
	private GameObject m_farmPrefab;
	//荒れ地の実態
	public GameObject m_wasteLandPrefab;

  /// <summary>
  /// 栽培成長管理用コルーチンの各格納用配列
  /// </summary>
  private Coroutine[] m_corGrowPlant = new Coroutine[FieldManagerGlobalConst.Line * FieldManagerGlobalConst.Row];

	//畑のprefabのpath
	private string m_farmPrefabPath = "Scenes/Farm/Prefabs/FarmButton0_0";

  //植え付けエフェクト
  private string plantEffectPrefabPath = "Scenes/Farm/Prefabs/PlantEffect";
  private GameObject plantEffectPrefab;
  [NonSerialized]
  public int releaseAddLine;
  private GameObject seManagerObject;
  /// <summary>
  /// Applied to the x and y scale of every tile LoadField spawns, leaving z at 1.
  /// </summary>
  private float scaleDownRate = 0.65f;

  private GameObject releaseEffectPrefab;
  private string releaseEffectPrefabPath = "Scenes/Farm/Prefabs/ReleaseEffect";
  private SceneCommon sceneCommon;
  private FarmManager farmManager;

  // Use this for initialization
  void Start () {
		// Any exception during setup is caught and only logged, so a failure here leaves later
		// fields such as sceneCommon unassigned.
		try{
			//フィールドタイプの初期化
			for( int lineCount = 0; lineCount < FieldManagerGlobalConst.Line; lineCount++ )
			{
				for( int rowCount = 0; rowCount < FieldManagerGlobalConst.Row; rowCount++ )
				{
					// Reset before loading so cells that LoadField never reaches keep a defined
					// type.
					m_fieldData.fieldTypeList[lineCount,rowCount] = Field_Define.FIELD_TYPE.FIELD_EMPTY;
        }
			}

			//畑のprefabのロード
			m_farmPrefab = (GameObject)Resources.Load(m_farmPrefabPath);

			Save_FarmField savedata = new Save_FarmField();
			savedata.Load_EachData();
			List<BaseFarmObject_Data> savedData_List = savedata.getLoadData();

      // With no saved plots, a template is written first so the LoadField call below always has
      // one entry per cell to rebuild from.
      if ( savedData_List == null || savedData_List.Count == 0 ) 
      {
				SaveTemplateField();
			}

			// Both components are looked up on the same scene object; PlantProduct and
			// ReleaseEffect depend on these references being set here.
			sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
			farmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmManager>();

			//植え付けエフェクトの読み込み
			plantEffectPrefab = Resources.Load<GameObject>(plantEffectPrefabPath);
			// The effect prefabs are loaded before LoadField, so they are ready by the time the
			// player can plant or open lines.
			releaseEffectPrefab = Resources.Load<GameObject>(releaseEffectPrefabPath);

			//畑のデータのセーブから畑の生成を行う
			LoadField();
		}
		catch{
			Debug.LogError("フィールドマネージャの初期化に失敗しました");
		}
	}

	/// <summary>
	/// 畑データを保存
	/// </summary>
	public void SaveField()
	{
		// Builds a fresh save with one entry per cell, walked line by line; each entry keeps its
		// own fieldPosID, so the order of adds does not change where a plot reloads.
		Save_FarmField savedata = new Save_FarmField();

		for( int lineCount = 0; lineCount < FieldManagerGlobalConst.Line; lineCount++ )
		{
			for( int rowCount = 0; rowCount < FieldManagerGlobalConst.Row; rowCount++ )
			{
				// Farm cells save their full Farm_Data, including seed and timestamp, so growth
				// can resume on reload; other cells save only the base data.
				if( m_fieldData.baseFarmObjectList[lineCount,rowCount] != null 
				   && m_fieldData.baseFarmObjectList[lineCount,rowCount].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM){
					//畑ならセーブ
					Farm_Action savefarm;
					savefarm = (Farm_Action)m_fieldData.baseFarmObjectList[lineCount,rowCount];
					savedata.Add_SingleData(savefarm.getFarmData());
				}else{
					//畑意外の場合は、考えなければならない。(今はないからok)
					savedata.Add_SingleData(m_fieldData.baseFarmObjectList[lineCount,rowCount].getBaseData());
				}
			}
		}

		// Nothing is written until every cell has been added.
		savedata.Save_EachData();
	}

	/// <summary>
	/// 畑のテンプレートをセーブデータに保存する
	/// </summary>
	public void SaveTemplateField(){

		// Writes a default grid in which cell indices alternate by parity; GetOpenedField still
		// decides at load time which cells actually become farms.
		Save_FarmField savedata = new Save_FarmField();
		Farm_Data savefarmdata = new Farm_Data();
		BaseFarmObject_Data savewastedata = new BaseFarmObject_Data ();

		for( int fieldCount = 0; fieldCount < FieldManagerGlobalConst.Line * FieldManagerGlobalConst.Row; fieldCount++ )
		{
				// Index 0 becomes waste land and index 1 a farm, continuing alternately across the
				// flattened grid.
				if(fieldCount % 2 == 0){
					//偶数の時(荒れ地)
					savewastedata = new BaseFarmObject_Data();
					savewastedata.fieldPosID = fieldCount;
					savewastedata.fieldType = Field_Define.FIELD_TYPE.FIELD_WASTE_LAND;
					savedata.Add_SingleData(savewastedata);
				}else{
					//奇数の時(畑)
					DateTime timeingtime;
							
					// A default DateTime, the minimum value, serves as the timestamp for an
					// unplanted farm; it is stored as text because the save keeps timestamps as
					// strings.
					timeingtime = new DateTime();
					savefarmdata = new Farm_Data();
					savefarmdata.fieldPosID = fieldCount;

					savefarmdata.timeStampString = timeingtime.ToString();
					savefarmdata.seedKind = Beans_Define.SEED_KIND.NONE;
					savefarmdata.fieldType = Field_Define.FIELD_TYPE.FIELD_FARM;

					savedata.Add_SingleData(savefarmdata);
				}
		}
		savedata.Save_EachData();

	}

	/// <summary>
	/// セーブされたデータを畑を生成する0
  /// recreate fields generate past field.
	/// </summary>
	public void LoadField()
	{
    //OPTIMIZE:この関数は差分を探して実行するようにすべきだが、
    //現在は汎化のために、全探索を行う実装にしている。
		Save_FarmField savedata = new Save_FarmField();
		// The rebuild discards every existing plot and recreates the whole grid from the save, so
		// the in-memory state always matches what was last saved.
		GameObject farmParent = GameObject.Find("SceneObjects/FarmField");

		GameObject[,] farmButtonArray = new GameObject[FieldManagerGlobalConst.Line,FieldManagerGlobalConst.Row];

		//フィールドのタイプ情報の初期化
		//畝ごとに考える
		//行(横)
		//ここから本来作るべきではないのに作るべきものは削除し
		//すべきものは作る処理になる
		for(int count = 0;count < FieldManagerGlobalConst.Line * FieldManagerGlobalConst.Row;count++){
			m_fieldData.baseFarmObjectList[count/FieldManagerGlobalConst.Row,count%FieldManagerGlobalConst.Row] = null;

			// Coroutines are stopped before the plot objects are destroyed, so none keeps running
			// against a plot that is being replaced.
			if(m_corGrowPlant[count] != null){
				//作物を生産管理しているコルーチンを止める
				StopCoroutine(m_corGrowPlant[count]);
				m_corGrowPlant[count] = null;
			}
		}
		//畑の親の下の子供を削除
		foreach (Transform child in farmParent.transform) {
			// Destroy only takes effect at the end of the frame, but the references were already
			// cleared above, so the rebuilt grid never points at the old objects.
			Destroy(child.gameObject);
		}

		savedata.Load_EachData();

    List<BaseFarmObject_Data> savedData_List = savedata.getLoadData();

		// The open mask takes precedence over the saved type, and the four branches below resolve
		// every combination of the two.
		Field_Define.FIELD_TYPE[,] fieldTypeOpenList = GetOpenedField();
		foreach(BaseFarmObject_Data data in savedData_List){
			//畑毎の処理(下は列に開いている列数のマスが前提の実装だが,
			//行で別のマス数になった時に変更をする
			//行
			int line = data.fieldPosID / FieldManagerGlobalConst.Row;
			//列
			int row = data.fieldPosID % FieldManagerGlobalConst.Row;

			//ステージ開拓状況の反映
			if(data.fieldType == Field_Define.FIELD_TYPE.FIELD_WASTE_LAND && fieldTypeOpenList[line,row] == Field_Define.FIELD_TYPE.FIELD_WASTE_LAND){
				//セーブは荒れ地
				BaseFarmObject_Data savedBaseFarmObject_Data = data;

				//荒れ地のInstantiateを行う
				farmButtonArray[line,row] = (GameObject)Instantiate(m_wasteLandPrefab,new Vector3(Field_Define.FIELD_BASE_POSITION.x - 0.8f*line - 0.3f*row- 0.2f * line,
					Field_Define.FIELD_BASE_POSITION.y-0.7f*row,
					Field_Define.FIELD_BASE_POSITION.z-0.7f*row),
					new Quaternion());
				farmButtonArray[line,row].name = "WasteLand"+line+"_"+row;
				farmButtonArray[line,row].transform.SetParent(farmParent.transform);
				farmButtonArray[line,row].transform.localScale = new Vector3(scaleDownRate,scaleDownRate,1.0f); //2021/03/16 畑のサイズ変更依頼のための畑スケールダウン.

				WasteLand_Action setwastedata;
				setwastedata = farmButtonArray[line,row].GetComponent<WasteLand_Action>();
				setwastedata.setBaseData(savedBaseFarmObject_Data);
					
				m_fieldData.fieldTypeList[line,row] = Field_Define.FIELD_TYPE.FIELD_WASTE_LAND;
				//フィールドのボタンのデータを代入
				m_fieldData.baseFarmObjectList[line,row] = setwastedata;
			}else if(data is Farm_Data
			         && data.fieldType == Field_Define.FIELD_TYPE.FIELD_FARM
			         && fieldTypeOpenList[line,row] == Field_Define.FIELD_TYPE.FIELD_FARM){
				Farm_Data savedFarm_Data = (Farm_Data)data;
				//畑へのInstantiateを行う
				farmButtonArray[line,row] = (GameObject)Instantiate(m_farmPrefab,new Vector3(Field_Define.FIELD_BASE_POSITION.x - 0.8f*line - 0.3f*row- 0.2f * line,
					Field_Define.FIELD_BASE_POSITION.y-0.7f*row,
					Field_Define.FIELD_BASE_POSITION.z-0.7f*row),
					new Quaternion());
				farmButtonArray[line,row].name = "FarmButton"+line+"_"+row;
				farmButtonArray[line,row].transform.SetParent(farmParent.transform);

				farmButtonArray[line,row].transform.localScale = new Vector3(scaleDownRate,scaleDownRate,1.0f); //2021/03/16 畑のサイズ変更依頼のための畑スケールダウン.

				Farm_Action setfarmdata;
				setfarmdata = farmButtonArray[line,row].GetComponent<Farm_Action>();
        setfarmdata.setBaseData(savedFarm_Data);
        setfarmdata.setFarmData(savedFarm_Data);
				//畑にまかれている種をセット
				if(savedFarm_Data.seedKind != Beans_Define.SEED_KIND.NONE)
				{
					//畑にまかれている種をセット
					if( !setfarmdata.setInitGrow(savedFarm_Data.seedKind, savedFarm_Data.plantLong, DateTime.Parse(savedFarm_Data.timeStampString)))
					{
						Debug.Log("畑の情報受け取りに失敗!");
					}
					//畑の画像の変更
					setfarmdata.updateGrowPhase();
					//種の更新をコルーチンで走らせる
					m_corGrowPlant[line * FieldManagerGlobalConst.Row + row] = StartCoroutine(setfarmdata.ReduceDeltaTime());
				}

				//フィールド情報へデータの割り当て
				m_fieldData.baseFarmObjectList[line,row] = setfarmdata;
				m_fieldData.fieldTypeList[line,row] = Field_Define.FIELD_TYPE.FIELD_FARM;
				
			}else if(fieldTypeOpenList[line,row] == Field_Define.FIELD_TYPE.FIELD_FARM)
			{
				//開拓済み畑
				Farm_Data savedFarm_Data = new Farm_Data();
				//畑へのInstantiateを行う
				DateTime initDay;
				
				initDay = new DateTime();
				
				savedFarm_Data.fieldPosID = data.fieldPosID;
				savedFarm_Data.fieldType = Field_Define.FIELD_TYPE.FIELD_FARM;
				savedFarm_Data.seedKind = Beans_Define.SEED_KIND.NONE;
				savedFarm_Data.timeStampString = initDay.ToString();

				farmButtonArray[line,row] = (GameObject)Instantiate(m_farmPrefab, new Vector3(Field_Define.FIELD_BASE_POSITION.x - 0.8f*line - 0.3f*row- 0.2f * line,
					Field_Define.FIELD_BASE_POSITION.y-0.7f*row,
					Field_Define.FIELD_BASE_POSITION.z-0.7f*row),
					new Quaternion());
				farmButtonArray[line,row].name = "FarmButton"+line+"_"+row;
				farmButtonArray[line,row].transform.SetParent(farmParent.transform);

				farmButtonArray[line,row].transform.localScale = new Vector3(scaleDownRate,scaleDownRate,1.0f); //2021/03/16 畑のサイズ変更依頼のための畑スケールダウン.

				Farm_Action setfarmdata;
				setfarmdata = farmButtonArray[line,row].GetComponent<Farm_Action>();
				setfarmdata.setBaseData(savedFarm_Data);
				setfarmdata.setFarmData(savedFarm_Data);
				//フィールド情報へデータの割り当て
				m_fieldData.baseFarmObjectList[line,row] = setfarmdata;
				m_fieldData.fieldTypeList[line,row] = Field_Define.FIELD_TYPE.FIELD_FARM;

			}else{
				//荒地にする
				BaseFarmObject_Data wasteLandData = new BaseFarmObject_Data();
				wasteLandData.fieldPosID = data.fieldPosID;
				wasteLandData.fieldType = Field_Define.FIELD_TYPE.FIELD_WASTE_LAND;
				
				farmButtonArray[line,row] = (GameObject)Instantiate(m_wasteLandPrefab,new Vector3(Field_Define.FIELD_BASE_POSITION.x - 0.8f*line - 0.3f*row- 0.2f * line,
					Field_Define.FIELD_BASE_POSITION.y-0.7f*row,
					Field_Define.FIELD_BASE_POSITION.z-0.7f*row),
					new Quaternion());
				farmButtonArray[line,row].name = "WasteLand"+line+"_"+row;
				farmButtonArray[line,row].transform.SetParent(farmParent.transform);

				farmButtonArray[line,row].transform.localScale = new Vector3(scaleDownRate,scaleDownRate,1.0f); //2021/03/16 畑のサイズ変更依頼のための畑スケールダウン.

				WasteLand_Action setwastedata;
				setwastedata = farmButtonArray[line,row].GetComponent<WasteLand_Action>();
				setwastedata.setBaseData(wasteLandData);
				m_fieldData.fieldTypeList[line,row] = Field_Define.FIELD_TYPE.FIELD_WASTE_LAND;

				//フィールドのボタンのデータを代入
				m_fieldData.baseFarmObjectList[line,row] = setwastedata;
			}
		}
	}

	/// <summary>
	/// 現在開催されている畑を返す
	/// </summary>
	/// <returns></returns>
	public Field_Define.FIELD_TYPE[,] GetOpenedField()
	{
		// Returns a mask in which a centered band of nowLine lines is FIELD_FARM and every other
		// line is FIELD_WASTE_LAND; each row within a line shares the same type.
		Field_Define.FIELD_TYPE[,] fieldTypeOpenList = new Field_Define.FIELD_TYPE[FieldManagerGlobalConst.Line, FieldManagerGlobalConst.Row];

		//到達ステージ数による畑の開拓
    Debug.Log("REMIND:到達ステージ数を通信またはセーブデータから取得する");
    // With stage fixed at 0, the term ((0 / 100) - 1) / 2 is -1 / 2, which C# integer division
    // truncates to 0, so nowLine is just minLine + releaseAddLine.
    int stage = 0;
    int minLine = Field_Define.defaultReleaseLine;
    releaseAddLine = LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine;
    // 移植前と同じ動きにしようとしたら、このような計算になった。
    int nowLine = minLine + releaseAddLine + 2 * (((stage / 100) - 1) / 2);
    int leftLine = ( FieldManagerGlobalConst.Line - nowLine ) / 2;
    if( leftLine < 0 ) leftLine = 0; 
    for( int lineCount = 0; lineCount < FieldManagerGlobalConst.Line; lineCount++ )
    {
      for( int rowCount=0; rowCount < FieldManagerGlobalConst.Row; rowCount++ )
      {
        if( lineCount < leftLine || lineCount >= leftLine + nowLine ) {
          fieldTypeOpenList[lineCount,rowCount] = Field_Define.FIELD_TYPE.FIELD_WASTE_LAND;
        } else {
          fieldTypeOpenList[lineCount,rowCount] = Field_Define.FIELD_TYPE.FIELD_FARM;
        }
      }
    }

    return fieldTypeOpenList;
  }



  /// <summary>
  /// 畑がタップされた時の情報をFarmButtonScriptから渡され、対応するスクリプトがカレンダータップ時の処理を行う
  /// </summary>
  /// <param name="x">Position x.</param>
  /// <param name="y">Position y.</param>
  public Field_Define.PROCESS_TYPE TappedFarm(int x, int y){

    // Only a finished crop yields a harvest request; empty plots, plots still growing and non-farm
    // cells all return NONE_PROCESS.
    Field_Define.PROCESS_TYPE processType;

    //タップされたのが畑ではないなら
    if(m_fieldData.baseFarmObjectList[x,y].getFieldType() != Field_Define.FIELD_TYPE.FIELD_FARM){
      //処理を行わない	
      return Field_Define.PROCESS_TYPE.NONE_PROCESS;
    }

    Farm_Action farm;

    farm = (Farm_Action)m_fieldData.baseFarmObjectList[x,y];

    switch(farm.getGrowPhase()){
      case Beans_Define.GROW_PHASE.GROW_NONE:
        {
          processType = Field_Define.PROCESS_TYPE.NONE_PROCESS;
          break;
        }

      case Beans_Define.GROW_PHASE.GROW_FINISH:
        {
          //収穫出来ます
          processType = Field_Define.PROCESS_TYPE.HARVEST_PROCESS;                                
          break;
        }
      default: 
        {
          //植えつけ後脱却状態です!
          processType = Field_Define.PROCESS_TYPE.NONE_PROCESS;                                
          break;
        }
      }       

    return processType;
  }

	public void SetTimerPosition(int x,int y){
		// Stores the target cell for a later single-plot shortening; CheckElapseSingle and
		// ElapseSingle read these coordinates, so this call must come first.
		m_fieldData.timerPositionX = x;
		m_fieldData.timerPositionY = y;
	}

	/// <summary>
	/// 畑で農作物の生産を開始させる
	/// </summary>
	/// <returns><c>true</c>, if product was planted, <c>false</c> otherwise.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public bool PlantProduct(int x,int y,Beans_Define.SEED_KIND seedKind,Beans_Define.PLANT_LONG plantLong,string itemId)
	{
		//畑の場合
		if(m_fieldData.baseFarmObjectList[x,y].getFieldType() != Field_Define.FIELD_TYPE.FIELD_FARM){
			// Returns false for non-farm cells, while a plot that is already growing returns true
			// below without consuming anything.
			return false;
		}
		
		Farm_Action farm;
		
		farm = (Farm_Action)m_fieldData.baseFarmObjectList[x,y];

		//収穫中の場合
		if(farm.getGrowPhase() != Beans_Define.GROW_PHASE.GROW_NONE){
			//既に植えられています!
			return true;
		}

		//植え付け
		if( itemId == "ISE00010" || itemId == "ISE00011" || itemId == "ISE00012"  )
		{
			// Only the three listed seed item ids are counted and consumed; the indexer assumes
			// the id is already a key in ItemAmount.
			int itemCount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[itemId];
			Debug.Log("種の種類：" + itemId + " 種の数:" + itemCount );

			if( itemCount <= 0 )
			{
				PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_noSeed,SetSubWindowDisactive);
				popUpConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive ));
				PopUpMenu.ShowPopUp(popUpConfig);
				// Raising the sub-window flag keeps other input blocked until
				// SetSubWindowDisactive runs from the popup button.
				GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);

				return false;
			}
			else if( farm.setInitGrow(seedKind, plantLong, DateTime.Now ) == false ||
			    ItemManager.ItemControll( itemId , -1 ) == false  )
			{
				farm.EndPlant();
				Debug.Log("作物を植えるのに失敗しました.");
				return false;
			}

		}else if(farm.setInitGrow(seedKind,plantLong,DateTime.Now) == false ){
			farm.EndPlant();
			Debug.Log("作物を植えるのに失敗しました.");
		}

    GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Plant_Bean, null);
    sceneCommon.PlaySE( "se_farm_sowing" );
    
    // 植え付けエフェクト表示
		GameObject effect = (GameObject)Instantiate(plantEffectPrefab);
		// The planting effect spawns 0.5 units above the plot and is destroyed after 3 seconds.
		Vector3 vec = new Vector3(this.m_fieldData.baseFarmObjectList[x,y].gameObject.transform.position.x,this.m_fieldData.baseFarmObjectList[x,y].gameObject.transform.position.y + 0.5f,this.m_fieldData.baseFarmObjectList[x,y].gameObject.transform.position.z);
		effect.transform.position = vec;
		Destroy(effect,3);

		Save_FarmField savedata = new Save_FarmField();
		// The recorded end time is now plus the grow time for this plantLong, taken from
		// Beans_Define.GROW_TIME indexed by the enum value.
		savedata.Save_PlantEndTime(DateTime.Now.AddSeconds(Beans_Define.GROW_TIME[(int)plantLong]));

		//成長するコルーチンを始める
		m_corGrowPlant[x * FieldManagerGlobalConst.Row + y] = StartCoroutine(farm.ReduceDeltaTime());
		SaveField();
		//チュートリアルプレイ中にセーブしないように
		if( ! TutorialManager.GetIsTutorial() )
		{
			LocalSaveManager.Save();
		}
		
		return true;
	}

	/// <summary>
	/// 農作物の収穫を行う
	/// </summary>
	/// <returns><c>true</c>, if product was harvested, <c>false</c> otherwise.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public bool HarvestProduct(int x,int y)
	{
		// Exceptions anywhere in the harvest are logged and reported as false.
		try{
			//畑ではない場合
			if(m_fieldData.baseFarmObjectList[x,y].getFieldType() != Field_Define.FIELD_TYPE.FIELD_FARM){
				//畑ではないので処理を行わない.
				return false;
			}
			
			Farm_Action farm;
			
			farm = (Farm_Action)m_fieldData.baseFarmObjectList[x,y];
			
			//畑の状態を見る
			Beans_Define.GROW_PHASE growPhase = farm.getGrowPhase();
      switch(growPhase){

				case Beans_Define.GROW_PHASE.GROW_FINISH:
					{  
						// SetHarvestResult has to run before getHarvestValue so that the values
						// read below are filled in.
						if( ! farm.SetHarvestResult() ) {
							return false;
						}

            int maxHarvestNum = 0;
						int harvestValue = 0;
						string harvestItemId = string.Empty;

            // maxHarvestNum sums the amounts of every kind, but harvestItemId keeps only the last
            // kind with a positive amount in enum order, so the whole total goes to that single
            // item.
            for(int harvestNumKind =0; harvestNumKind < Beans_Define.HARVEST_KIND_MAX; harvestNumKind++){
							//畑で取得する収穫物情報をもとに計算
							harvestValue = farm.getHarvestValue(harvestNumKind);

							//収穫量の合計
							maxHarvestNum += harvestValue;

							//何か収穫できるなら
							if(harvestValue > 0){
								switch( (Beans_Define.HARVEST_KIND)harvestNumKind )
								{
									case Beans_Define.HARVEST_KIND.DAIZU:
										harvestItemId = "IBE00001";
										break;
									case Beans_Define.HARVEST_KIND.AZUKI:
										harvestItemId = "IBE00002";
										break;
									case Beans_Define.HARVEST_KIND.COFFEE:
										harvestItemId = "IBE00003";
										break;
									case Beans_Define.HARVEST_KIND.BRONZE:
										harvestItemId = "IPU00001";
										break;
									case Beans_Define.HARVEST_KIND.SILVER:
										harvestItemId = "IPU00002";
										break;
									case Beans_Define.HARVEST_KIND.GOLD:
										harvestItemId = "IPU00003";
										break;
									default:
										break;
								}
							}
						}

            //収穫できたアイテムの種類のレベルが大豆、小豆、コーヒーのいずれかのときのみ、収穫量UPのチェックを行う
            bool byChance;
            // Non-bean items come back as 1 or a multiple of 1, so the amount passed on can differ
            // from the summed total.
            maxHarvestNum = CheckSpiritEffectAmount(harvestItemId,maxHarvestNum, out byChance);

            // 倉庫がカンストしていたらポップアップを表示して処理を中断する
            if( ItemManager.ItemControll( harvestItemId , maxHarvestNum ) == false){

							PopUpConfig popUpWindowConfig = new PopUpConfig(TextDataMaster.GetText().farm_maxItem, new UnityEngine.Events.UnityAction(SetSubWindowDisactive));
							popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", new UnityEngine.Events.UnityAction(SetSubWindowDisactive) , ButtonSeKind.None ));
							PopUpMenu.ShowPopUp(popUpWindowConfig);
							GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
							return false;
						}

						//在庫に空きがあるので値を畑の情報から収穫を行う
						farm.Harvest(maxHarvestNum, byChance);

						//畑のセーブ
						//チュートリアルプレイ中にセーブしないように
						if( ! TutorialManager.GetIsTutorial() )
						{
							SaveField();
							LocalSaveManager.Save();
						}			
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FarmTutorialManager>().CheckTutorialEvent(FarmTutorialManager.TapKind.Harvest, null);
            return true;
					}
				default:
					{
						//収穫可能出無い状態で実行!!
						return true;
					}
			}
		}catch(Exception e){
			//エラー
			Debug.Log("収穫に失敗しました:"+e+"\nメッセージ:"+e.Message);
			return false;
		}
	}

  /// <summary>
  /// 精霊効果レベルを参照して、(大豆・小豆・コーヒー豆)の収穫量にレベルアップによる倍率を掛け合わせた値を返却する。
  /// 本処理が呼ばれた時点で precondition として値は取得成功していること
  /// </summary>
  /// <returns>The spirit effect amount.</returns>
  /// <param name="itemId">Item identifier.精霊のidではない、アイテムのid</param>
  /// <param name="harvestAmount">Harvest amount.</param>
  private int CheckSpiritEffectAmount(string itemId,int harvestAmount, out bool result ){

    // Bean items keep the passed amount and use one spirit's bean tables; any other item starts
    // from 1 and uses a second spirit's tables.
    int spiritLv = 0;
    int harvestOutputValue = harvestAmount;
    bool isBeansIdItem = false;
    int rate = 0;
    float increaseRate = 0;

    string spiritId = string.Empty;

    if (itemId == "IBE00001" || itemId == "IBE00002" || itemId == "IBE00003" ){
      spiritId = "CSP00002";  //「豆○○タイチ」
      isBeansIdItem = true;
    } else {
      harvestOutputValue = 1;
      spiritId = "CSP00010";  //「ぴよすけ」
      isBeansIdItem = false;
    }

    if(LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.ContainsKey(spiritId))
    {
      // Level L reads index L - 1 of the tables, so this relies on spirit levels starting at 1.
      spiritLv = LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[spiritId].SpiritLevel;
      if( isBeansIdItem ) {
        rate = CommonConstants.GameConstantsRateHarvesSpiritBonus_NomalBean[spiritLv-1];
        increaseRate = CommonConstants.GameConstantsAmountHarvestSpiritBonus_NomalBean[spiritLv-1];
      } else {
        rate = CommonConstants.GameConstantsRateHarvesSpiritBonus_StrengthBean[spiritLv-1];
        increaseRate = CommonConstants.GameConstantsAmountHarvestSpiritBonus_StrengthBean[spiritLv-1];
      }

      Debug.Log("rate:"+ rate + "increaseRate:" + increaseRate);

    }else {
      //既読でない場合は、初期の確率・数値を返却
      result =  false; //既読でない.レベルは普通のまま
      return harvestOutputValue;
    }
    
    //精霊効果により確率に応じて数値を勝手に増やす
    int randomValue = UnityEngine.Random.Range(0, 100 );
    if(randomValue <=  rate)
    {
      // With an amount of 4 and an increaseRate of 1.5, the result is Round(6.0) = 6.
      harvestOutputValue = (int)Mathf.Round(harvestOutputValue * increaseRate);
      Debug.Log("収穫量アップ発生。　精霊ID:"+ spiritId + " 精霊レベル：" + spiritLv + " 収穫量：" + harvestOutputValue);
      result = true;
      return harvestOutputValue ;
    }else {
      Debug.Log("収穫量アップ未発生");
      result = false;
      return harvestOutputValue ;
    }
  } // CheckSpiritEffectAmount end

  /// <summary>
  /// 農作物を時短させる
  /// </summary>
  /// <returns>The process.</returns>
  public void ElapseTimeItem(string itemId)
  {
    // Ticket ids consume an item locally; the other two ids pay through a server request and
    // finish in a callback.
    switch(itemId){

    case "IGU00001":
      {
        CheckElapseSingle("IGU00001");
        break;
      }
    case "IdItemGrowUpSingleKoban":
      {
        CheckElapseSingle("IdItemGrowUpSingleKoban");
        break;
      }

    case "IGU00002":
      {
        CheckElapseAll("IGU00002");
        break;
      }

    case "IdItemGrowUpAllKoban":
      {
        CheckElapseAll("IdItemGrowUpAllKoban");
        break;
      }
    default:
      {
        break;
      }
    }
    // This save runs right away, before a server callback has applied any shortening; the callback
    // path saves again through ElapseSingle or ElapseAll.
    SaveField();
    //チュートリアルプレイ中にセーブしないように
    if( ! TutorialManager.GetIsTutorial() )
    {
      LocalSaveManager.Save();
    }
  }

  /// <summary>
  /// 短縮チケット１個会消費OR短縮コバン5枚消費。
  /// </summary>
  /// <param name="itemId">Item identifier.</param>
  private void CheckElapseSingle(string itemId){
    int amount = 1;

    if(itemId == "IdItemGrowUpSingleKoban"){
      amount = 1;
    }

    Debug.Log("時間短縮１マス");
    // Uses the cell stored by SetTimerPosition; a null or non-farm cell shows no popup and does
    // nothing.
    if( m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY] != null &&
      m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM){
        Farm_Action farm;
        farm = (Farm_Action)m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY];

        // Only plots that are still growing qualify; empty plots and finished crops get the "not
        // needed" popup.
        if( farm.getGrowPhase() != Beans_Define.GROW_PHASE.GROW_NONE &&
          farm.getGrowPhase() != Beans_Define.GROW_PHASE.GROW_FINISH){
            //短縮コバンを使用してみる
            if(itemId == "IdItemGrowUpSingleKoban")
            {
              UpdateKobanAmount(CommonConstants.effectIdGrowUpSingle,CallbackElapseSingle);
            }
            else
            {

            int itemCount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00001"];
            // The ticket is consumed first, and time is shortened only if consumption succeeds.
            if(ItemManager.ItemControll("IGU00001", -1))
            {
              ElapseSingle();
            }else{
              PopUpConfig popUpWindowConfig = new PopUpConfig("アイテムの消費に失敗しました!", SetSubWindowDisactive);
              popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.Yes ));
              PopUpMenu.ShowPopUp(popUpWindowConfig);
            }
            }
          }else{
            PopUpConfig popUpWindowConfig = new PopUpConfig("使用する必要がありません", SetSubWindowDisactive);
            popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive , ButtonSeKind.Yes ));
            PopUpMenu.ShowPopUp(popUpWindowConfig);
        }
      }
  }

  private void CheckElapseAll(string itemId){
    int amount = 1;

    if(itemId == "IdItemGrowUpAllKoban"){
      amount = 3;
    }

    Debug.Log("時間短縮全マス");
    bool blTimer = false;
    // The scan stops at the first growing plot, since one is enough to justify using the item.
    for(int line=0;line < FieldManagerGlobalConst.Line && !blTimer;line++){	
      for(int row=0; row < FieldManagerGlobalConst.Row && !blTimer; row++){
        if( m_fieldData.baseFarmObjectList[line,row] != null &&
          m_fieldData.baseFarmObjectList[line,row].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM) {
          Farm_Action farm;
          farm = (Farm_Action)m_fieldData.baseFarmObjectList[line,row];

          if( farm.getGrowPhase() != Beans_Define.GROW_PHASE.GROW_NONE &&
            farm.getGrowPhase() != Beans_Define.GROW_PHASE.GROW_FINISH) {

              blTimer = true;
          }
        }
      }
    }

    if(blTimer){
      //短縮コバンを使用してみる
      if(itemId == "IdItemGrowUpAllKoban")
      {
        UpdateKobanAmount(CommonConstants.effectIdGrowUpAll,CallbackElapseAll);
      }
      else
      {

        int itemCount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IGU00002"];

        // Same order as the single case: consume the ticket, then shorten every growing plot.
        if(ItemManager.ItemControll("IGU00002",-1))
        {
          ElapseAll();
        }
        else
        {
          PopUpConfig popUpWindowConfig = new PopUpConfig("アイテムの消費に失敗しました!", SetSubWindowDisactive);
          popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.None));
          PopUpMenu.ShowPopUp(popUpWindowConfig);
        }
      }
    }else {
      PopUpConfig popUpWindowConfig = new PopUpConfig("使用する必要がありません", SetSubWindowDisactive);
      popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.None));
      PopUpMenu.ShowPopUp(popUpWindowConfig);
    }
  }

  void UpdateKobanAmount(int effect_id ,UnityAction<UpdateKobanAPIData.Response> callback)
  {
    UpdateKobanAPIData updateKobanAPI = new UpdateKobanAPIData();
    // Sends the effect id to the server; the callback receives the response and applies the
    // shortening only if it reports success.
    updateKobanAPI.SetRequest("effect_id" , effect_id);
    GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PostWebRequest<UpdateKobanAPIData.Response>(updateKobanAPI ,callback);

  }

  public void CallbackElapseSingle(UpdateKobanAPIData.Response res)
  {
    // On success, both coin balances come from the server response and are saved before time is
    // shortened, so the header and the save show the new balance.
    bool success = res.bl_result;

    if( !success )
    {
      PopUpConfig popUpWindowConfig = new PopUpConfig("通信に失敗しました!", SetSubWindowDisactive);
      popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.None));
      PopUpMenu.ShowPopUp(popUpWindowConfig);
    }
    else
    {
      LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = res.free_gold;
      LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = res.gold;
      LocalSaveManager.Save();
      HeaderController.UpdateKobanAmount();
      ElapseSingle();
    }
  }

  public void CallbackElapseAll(UpdateKobanAPIData.Response res)
  {
    bool success = res.bl_result;
    // Same flow as CallbackElapseSingle, but finishes with ElapseAll.
    if( !success )
    {
      PopUpConfig popUpWindowConfig = new PopUpConfig("通信に失敗しました!", SetSubWindowDisactive);
      popUpWindowConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.None));
      PopUpMenu.ShowPopUp(popUpWindowConfig);
    }
    else
    {
      LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = res.free_gold;
      LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = res.gold;
      LocalSaveManager.Save();
      HeaderController.UpdateKobanAmount();
      ElapseAll();
    }
  }

  /// <summary>
  /// 畑１つだけの短縮
  /// </summary>
  private void ElapseSingle(){
    
    // Checks the stored cell again, because the grid may have changed while a web request was
    // pending.
    if( m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY] != null &&
      m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM){

        Farm_Action farm;
        farm = (Farm_Action)m_fieldData.baseFarmObjectList[m_fieldData.timerPositionX,m_fieldData.timerPositionY];

        //状態が収穫前でない場合、収穫まで短縮
        if( ! farm.ElapseTime()){
          Debug.LogError("更新する必要のない畑を更新しています!!");
        }

        SaveField();
        if( ! TutorialManager.GetIsTutorial() ) LocalSaveManager.Save();
      }

      // Closes the sub window whether or not a plot was shortened.
      SetSubWindowDisactive();
  }

  /// <summary>
  /// 露地全ての短縮
  /// </summary>
  private void ElapseAll(){
    bool blSave = false;
    for(int line=0;line < FieldManagerGlobalConst.Line;line++){	
      for(int row=0; row < FieldManagerGlobalConst.Row; row++){
        if( m_fieldData.baseFarmObjectList[line,row] != null &&
          m_fieldData.baseFarmObjectList[line,row].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM) {
            Farm_Action farm;
            farm = (Farm_Action)m_fieldData.baseFarmObjectList[line,row];
            //状態が収穫前でない場合、収穫まで短縮
            if(farm.getDoUpdate() && farm.ElapseTime()){
              blSave = true;
            }
        }
      }
    }

    if( ! blSave){
      Debug.LogError("更新する必要のない畑を更新しています!!");
    }

    SaveField();
    if( ! TutorialManager.GetIsTutorial() ) LocalSaveManager.Save();
    SetSubWindowDisactive();
  }

  public void SetSubWindowDisactive(){
    // Clears the flag that other code uses to block input while a popup is open.
    GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
  }

  public void StartReleaseEffect(){
    // Wraps the coroutine so it can be started from a method with no return value, such as a
    // button event.
    StartCoroutine(ReleaseEffect());
  }

  /// <summary>
  /// 開拓エフェクト演出
  /// </summary>
  /// <returns>The effect.</returns>
  public IEnumerator ReleaseEffect(){
    // Taps stay blocked for the whole sequence, until closePopUp releases them.
    sceneCommon.m_playingData.cantTapButton = true;

    int releaseLine = LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine;

    int lineNum = -1;

    // Maps the count of opened lines to the line just opened: an even count 2 gives 6 + 1 = 7, and
    // an odd count 3 gives 4 - 1 = 3.
    if(releaseLine % 2 == 0){
      lineNum = 6 + releaseLine / 2;
    }else {
      lineNum = 4 - releaseLine / 2 ;
    }

    GameObject camera = GameObject.Find("Main Camera");

    int moveLineNum = 0;

    // Clamps the camera target so it stays two lines in from either edge; any other line is used
    // as it is.
    if(lineNum == 11){
      moveLineNum = FieldManagerGlobalConst.Line - 2;
    }else if(lineNum == 0 || lineNum == 1){
      moveLineNum = 2;
    }else {
      moveLineNum = lineNum;
    }

    // Moves the camera to the x of column 0 in the target line, keeping its y and z; the tween
    // time of 0.5 matches the wait that follows.
    iTween.MoveTo(camera,iTween.Hash("position",new Vector3(this.m_fieldData.baseFarmObjectList[moveLineNum,0].transform.position.x,camera.transform.position.y,camera.transform.position.z),"time",0.5f,
      "easetype",iTween.EaseType.easeOutQuart,"ignoretimescale" ,true,
      "oncomplete","callBack","oncompletetarget", gameObject));

    yield return new WaitForSeconds(0.5f);

    //畑読み込み
    LoadField();

    // One release effect per row of the opened line, each destroyed after 3 seconds.
    for(int row = 0;row<FieldManagerGlobalConst.Row;row++){
      GameObject farm = this.m_fieldData.baseFarmObjectList[lineNum,row].gameObject;

      GameObject effect = (GameObject)Instantiate(releaseEffectPrefab);
      Vector3 vec = new Vector3(farm.transform.position.x,farm.transform.position.y,farm.transform.position.z);
      effect.transform.position = vec;
      Destroy(effect,3);
    }

    farmManager.PlaySE("se_farm_release");

    yield return new WaitForSeconds(2.0f);

    //ポップアップ
    GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    PopUpConfig popupConfig = new PopUpConfig(TextDataMaster.GetText().farm_usedKuwa ,closePopUp);
    popupConfig.addButton(new PopupButtonConfig("閉じる", closePopUp, ButtonSeKind.No ));
    PopUpMenu.ShowPopUp(popupConfig);
    farmManager.bgmManager.PauseBGM();
    farmManager.PlaySE("se_common_fanfare");

    yield return null;
  }

  public void closePopUp()
  {
    // Reverses every step ReleaseEffect took: sub-window flag, tap lock, paused BGM and the
    // fanfare.
    GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    sceneCommon.m_playingData.cantTapButton = false;
    farmManager.bgmManager.ReplayBGM();
    farmManager.seManager.Stop("se_common_fanfare");
  }

  public void setFieldType(int fieldNumX,int fieldNumY,Field_Define.FIELD_TYPE fieldType){
		
		// Changes only the type grid; the plot object in baseFarmObjectList is left as it is.
		m_fieldData.fieldTypeList[fieldNumX,fieldNumY] = fieldType;
	}

  public Field_Define.FIELD_TYPE getFieldType(int fieldNumX,int fieldNumY){
		return m_fieldData.fieldTypeList[fieldNumX,fieldNumY];
	}

  public Beans_Define.GROW_PHASE getGrowPhase(int fieldNumX,int fieldNumY){
		
		// Returns GROW_NONE for non-farm cells; the cell's object must not be null, because
		// getFieldType is called on it first.
		if(m_fieldData.baseFarmObjectList[fieldNumX,fieldNumY].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM){

      Farm_Action farm;

			farm = (Farm_Action)m_fieldData.baseFarmObjectList[fieldNumX,fieldNumY];
			
			if(farm != null){
				return farm.getGrowPhase();
			}
		}
		return Beans_Define.GROW_PHASE.GROW_NONE;
	}

  public Farm_Data getFarmData(int fieldNumX,int fieldNumY){

		// Returns null for non-farm cells, so callers must check before use.
		if(m_fieldData.baseFarmObjectList[fieldNumX,fieldNumY].getFieldType() == Field_Define.FIELD_TYPE.FIELD_FARM){
			Farm_Action farm;

			farm = (Farm_Action)m_fieldData.baseFarmObjectList[fieldNumX,fieldNumY];
			
			if(farm != null){
				return farm.getFarmData();
			}
		}
		return null;
	}

	/// <summary>
  /// 畑に生えたものを指定時間成長させる
  /// </summary>
  /// <param name="second">second.</param>
  public void WateringEffect(int second){

	  string WaterGrowUpEffectPath = "Scenes/Farm/Prefabs/WaterGrowUpEffect";
		
	  // The prefab is loaded on every call, not cached like the planting and release effects.
	  GameObject WaterGrowUpEffect = Resources.Load<GameObject>(WaterGrowUpEffectPath);

	  // Dimension 0 is Line and dimension 1 is Row, so here the loop variable named row walks
	  // lines and column walks rows.
	  for(int row = 0;row < m_fieldData.baseFarmObjectList.GetLength(0);row++){
		  for(int column = 0;column < m_fieldData.baseFarmObjectList.GetLength(1);column++){
        Field_Define.FIELD_TYPE type = m_fieldData.baseFarmObjectList[row,column].getFieldType();

        //畑指定とその畑に何かあるか
        if(type == Field_Define.FIELD_TYPE.FIELD_FARM){
          Farm_Action farm = m_fieldData.baseFarmObjectList[row,column].gameObject.GetComponent<Farm_Action>();

          //収穫可能状態に漬ければ発芽し、生っている時だけ減らす
          if(farm.getFarmData().seedKind != Beans_Define.SEED_KIND.NONE &&
          	farm.growPhase != Beans_Define.GROW_PHASE.GROW_FINISH &&
          	farm.growPhase != Beans_Define.GROW_PHASE.GROW_NONE)
          {
            //時間を減らす
            string timeStamp = farm.getFarmData().timeStampString;

            DateTime date = DateTime.Parse(timeStamp);
            // Moving the planting timestamp back by second seconds makes the stored elapsed time
            // longer by that amount, and m_allPlantTime is reduced by the same amount to match.
            date = date.AddSeconds(-second);

            farm.getFarmData().timeStampString = date.ToString();
            farm.m_allPlantTime -= second;

            GameObject WaterGrowUpEffectTmp = Instantiate(WaterGrowUpEffect) as GameObject;
            WaterGrowUpEffectTmp.transform.position = farm.gameObject.transform.position;

            Destroy(WaterGrowUpEffectTmp,5);
          }
        }
		  }
	  }

	  // Always writes both saves, with no tutorial check, unlike the other actions in this class.
	  SaveField();
	  LocalSaveManager.Save();
	  Debug.Log("精霊効果で成熟までの時間が"+second+"秒早まった");
  }
}

/// <summary>
/// 畑のマス数（ライン×列）
/// </summary>
public static class FieldManagerGlobalConst {
	/// <summary>
	/// Line is the first index and Row the second in every grid array, so a flat id is line * Row +
	/// row and decodes back with / Row and % Row.
	/// </summary>
	public const int Line = Field_Define.FIELD_MAX_X;
	public const int Row = Field_Define.FIELD_MAX_Y;
}
