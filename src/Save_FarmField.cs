/*
 * Stages farm plot records in a list and moves them to and from the LocalSaveField dictionaries,
 * under keys built from each record's position number. Save_EachData writes every listed record to
 * baseFarmList, and also writes farm-type records that are Farm_Data to farmDataList.
 * Load_EachData clears the list, probes baseFarmList for positions 0 to 47, and swaps in the
 * farmDataList entry for farm-type records. The plant end time is kept as a string both here and
 * in LocalSaveField, and Save_PlantEndTime replaces it only with a time no earlier than the one it
 * loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

/// <summary>
/// 畑情報を管理するクラス。
/// </summary>
[SerializeField]
public class Save_FarmField {

	/// <summary>
	/// 基礎情報。
	/// </summary>
	[SerializeField]
	private List<BaseFarmObject_Data> baseFieldObj;

	/// <summary>
	/// 栽培が終わる最長時間、終わっていなければ現在時間。
	/// </summary>
	private string plantEndTime;

	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public Save_FarmField()
	{
		//畑のステータス初期化
		baseFieldObj = new List<BaseFarmObject_Data>();

		//畑の収穫可能変数初期化
		DateTime defPlantTime = new DateTime ();
		plantEndTime = defPlantTime.ToString ();
	}

	/// <summary>
	/// リストをクリアするメソッド
	/// </summary>
	public void ClearList()
	{
		try
		{
			baseFieldObj.Clear();
		}
		catch
		{
			Debug.Log("畑情報のクリア失敗");
		}
	}
    
	/// <summary>
	/// 単体情報読み込みメソッド
	/// </summary>
	/// <param name="obj">オブジェクト情報</param>
	public void Add_SingleData(BaseFarmObject_Data obj)
	{
		try
		{
			//格納
			baseFieldObj.Add(obj);
		}
		catch
		{
			Debug.Log("個別の畑情報の受け取り失敗");
		}
	}

	/// <summary>
	/// 個別をセーブするメソッド
	/// </summary>
	public void Save_EachData()
	{
		try
		{
			//セーブする情報を全て渡す
			foreach (BaseFarmObject_Data rData in baseFieldObj)
			{
                // string.Format receives an already concatenated string with no placeholders, so
                // the key is just the prefix plus the position, e.g. fieldPosID 5 gives
                // BASE_FARM_OBJECT_5. The indexer overwrites any earlier record at that key.
                LocalSaveManager.GetData<LocalSaveField>().baseFarmList[string.Format("BASE_FARM_OBJECT_" + rData.fieldPosID)] = rData;

                //特殊節のセーブ
                if(false == Save_SpecialObject(rData))
                {
                    Debug.LogError("特殊オブジェクトデータのセーブに失敗, 座標=" + rData.fieldPosID);
                }
			}
		}
		catch
		{
			// An exception in one record ends the loop, so records after it in the list are not
			// written.
			Debug.Log("畑情報のセーブ失敗");
		}
	}

	/// <summary>
	/// 特殊データ個別のリストにセーブする
	/// </summary>
	/// <param name="bData"></param>
	/// <returns></returns>
	public bool Save_SpecialObject(BaseFarmObject_Data bData)
	{
		try
		{
			switch(bData.fieldType)
			{
				case Field_Define.FIELD_TYPE.FIELD_FARM:
					// A farm-type record that is not a Farm_Data instance is skipped but still
					// counts as success.
					if (bData is Farm_Data)
					{
						Farm_Data sData = (Farm_Data)bData;
                        LocalSaveManager.GetData<LocalSaveField>().farmDataList[string.Format("FARM_DATA_" + bData.fieldPosID)] = sData;
                    }
					break;
				case Field_Define.FIELD_TYPE.FIELD_WASTE_LAND:
					break;
				default:
					break;
			}

			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// 個別ロードメソッド
	/// </summary>
	public void Load_EachData()
	{
		try
		{
			//リストをクリア
			ClearList();
			
			// Only positions 0 to 47 are probed; a record saved under any other position number is
			// not loaded.
			for (int i = 0; i < 48; i++)
			{
				BaseFarmObject_Data fd;
				// TryGetValue leaves fd null when the key is missing, so empty positions are
				// skipped.
				LocalSaveManager.GetData<LocalSaveField>().baseFarmList.TryGetValue(string.Format("BASE_FARM_OBJECT_" + i), out fd);

				if (null != fd)
				{
					//特殊データがあることが分かったら
					fd = Load_SpecialObject(i, fd);
					Add_SingleData(fd);
				}
			}
			Debug.Log("畑情報のロード完了");
		}
		catch
		{
			Debug.Log("畑情報のロード失敗");
		}
	}

	/// <summary>
	/// 畑特殊のデータをロードする
	/// </summary>
	/// <param name="num">fieldID</param>
	/// <param name="baseObj">ベースオブジェクト</param>
	/// <returns></returns>
	public BaseFarmObject_Data Load_SpecialObject(int num, BaseFarmObject_Data baseObj)
	{
		try
		{
			switch (baseObj.fieldType)
			{
				case Field_Define.FIELD_TYPE.FIELD_FARM:
					// If a farm-type record has no FARM_DATA_ entry, the indexer throws and the
					// catch returns the base record instead.
					return LocalSaveManager.GetData<LocalSaveField>().farmDataList[string.Format("FARM_DATA_" + num)];
				case Field_Define.FIELD_TYPE.FIELD_WASTE_LAND:
					break;
				default:
					break;
			}

			return baseObj;
		}
		catch
		{
			return baseObj;
		}
	}

	/// <summary>
	/// 栽培終了時間(作物の成長が「終わるまでの時間が最も長い畑が終わるまでの時間」)を保存。
	/// </summary>
	/// <param name="endDate"></param>
	public bool Save_PlantEndTime(DateTime endDate)
	{
		try
		{
			// Compares against the loaded time. With 12:00 stored, an endDate of 11:00 keeps 12:00
			// while 13:00 replaces it; an equal time rewrites the same value.
			DateTime nowPlantEnd = Load_PlantEndTime();

			//栽培終了時間を、現状の栽培終了時間(暫定値でもOK)と比較        

			if (nowPlantEnd.CompareTo(endDate) <= 0)
			{
				// Written with DateTime.ToString and read back with DateTime.TryParse, both using
				// the current culture's format.
				plantEndTime = endDate.ToString();

				// ローカルセーブ
                LocalSaveManager.GetData<LocalSaveField>().plantEndTime = plantEndTime;

				//栽培時間の確認用ログ
				Debug.Log("栽培終了時間:" + plantEndTime);
			}

			return true;
		}
		catch
		{
			Debug.Log("栽培時間のセーブ失敗");
			return false;
		}
	}

	/// <summary>
	/// 栽培終了時間(作物の成長が「終わるまでの時間が最も長い畑が終わるまでの時間」)を読み込む。
	/// </summary>
	public DateTime Load_PlantEndTime()
	{
		try
		{
			/* 仕込み */
			plantEndTime = new DateTime().ToString();

            // ローカルロード
            plantEndTime = LocalSaveManager.GetData<LocalSaveField>().plantEndTime;

			DateTime getPlantTime = new DateTime();
			// An unparsable saved string yields the current time, and that is what
			// Save_PlantEndTime then compares against.
			if (false == DateTime.TryParse(plantEndTime, out getPlantTime))
			{
				//変換出来ないなら現在時間を返す
				return DateTime.Now; 
			}

			Debug.Log("栽培時間のロード完了: " + getPlantTime);
			return getPlantTime;
		}
		catch
		{
			Debug.Log("栽培時間のロード失敗");
			return DateTime.Now; 
		}
	}

    /// <summary>
    /// 畑のロードしたデータのゲッター。
    /// </summary>
    /// <returns>ロードされたデータ。</returns>
    public List<BaseFarmObject_Data> getLoadData()
    {
        // Returns the list itself, so callers see later ClearList and Load_EachData changes.
        return baseFieldObj;
    }
}
