/*
 * Keeps a list of gifts and stores it in numbered slots through SaveData, skipping expired gifts
 * when loading. Save_FromServer replaces the list with gifts built from API entries and saves them
 * right away.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[SerializeField]
public class Save_PresentList{
	
	//プレゼントリストの実態
	[SerializeField]
	private List<PresentItemBase> m_presentList;
	
	// コンストラクタ
	public Save_PresentList(){
		m_presentList = new List<PresentItemBase>();
	}	
	
	//　プレゼントリストの初期化
	public void ClearList(){
		try{
			m_presentList.Clear();}
		catch{
			Debug.Log("プレゼント情報のクリア失敗");}
	}
	
	
	//　プレゼント情報の追加
	public void Add_SingleData(PresentItemBase singleData){
		try{
		m_presentList.Add(singleData);}
		catch{
			Debug.Log("個別のプレゼント情報の受け取り失敗");}
	}
	
	//　プレゼント情報の保存
	public void Save_EachData(){
		try{
			//現在のプレゼント情報の内最大20件をセーブする
			int counter = 0;
			// Each gift goes to the next numbered slot, starting at zero.
			foreach(PresentItemBase singleData in m_presentList) {
				SaveData.SetClass<PresentItemBase>("PRESENT_DATA_"+counter,singleData);
				counter++;
			}
			//			残りの部分はnullで埋めて情報を初期化する
			for(;counter<20;counter++){
				SaveData.SetClass<PresentItemBase>("PRESENT_DATA_"+counter,null);
			}
			SaveData.Save();}
		catch{
			Debug.Log("プレゼント情報のセーブ失敗");}
	}
	
	//　プレゼント情報の読み込み
	public void Load_EachData(){
		try{
			//プレゼントリストの初期化
			ClearList();
			//保存されたプレゼント情報の内最大20件をロードする
			for(int i=0;i<20;i++){
				PresentItemBase tmpSingleData = SaveData.GetClass<PresentItemBase>("PRESENT_DATA_"+i,null);
				if(tmpSingleData!=null){
					//受取期限を過ぎていたらList格納しない
					DateTime dt_limit = new DateTime();
					// A slot whose limit won't parse, or whose limit is no longer ahead, is
					// skipped.
					if(DateTime.TryParse(tmpSingleData.receive_limit,out dt_limit)){
						TimeSpan diff_time = dt_limit - DateTime.Now;
						if(diff_time.TotalDays > 0)
						{
							Add_SingleData(tmpSingleData);
						}	
					}
				}
			}
		}
		catch{
			Debug.Log("プレゼント情報のロード失敗");}
	}
	
	
	//　サーバからプレゼント情報を自クラスに移す
	public void Save_FromServer(PresentClassAPIData[] apiList){
		try{
		
			//プレゼントリストの初期化
			ClearList();
		
			// Only count, limit, user_name and create_datetime are copied from each API entry.
			foreach(var api in apiList){
				var Presents = new PresentItemBase();
				Presents.item_count = api.item_count;
				Presents.receive_limit = api.receive_limit.ToString();
				Presents.user_name = api.user_name;
				Presents.create_datetime = api.create_datetime.ToString();
				
				Add_SingleData(Presents);
			}
			
			//受け取ったプレゼント情報を保存
			Save_EachData();
		
		}catch{
			Debug.Log("サーバーからのプレゼント情報セーブ失敗");}
	}
	
	//　プレゼント保存用Listの返し
	public List<PresentItemBase> getLoadData(){
		return m_presentList;
	}
}
