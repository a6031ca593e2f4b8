/*
 * Adds a preset item to the present box on tap. The item takes its display name from
 * ItemDataMaster and is appended to the box's lists, and then the box's counter and local save are
 * refreshed.
 */
using UnityEngine;

public class Event_AddPresent : EventBase{

	private PresentItemBase m_addItem;

	// Use this for initialization
	void Start () {
		//ボタンイベント初期化
		Initialize();
	}

	public void SetAddItem(PresentItemBase item){
		m_addItem = item;
	}
	
	//親クラスのオーバーライド
	public override void TapEvent(){
		try{
			if(m_addItem == null){
				Debug.Log("プレゼントに追加するアイテムが設定されていません");
				return;

			}
			m_addItem.item_name = ItemDataMaster.SearchItem(m_addItem.item_id).ItemName;
			PresentBoxPopUp popupCls = GameObject.Find("Canvas/UIManager/PresentBox").GetComponent<PresentBoxPopUp>();
			popupCls.localPresentList.Add(m_addItem);
			popupCls.sortedAllPresentList.Add(m_addItem);
			// The null keeps limitTextList the same length as the two present lists extended
			// beside it.
			popupCls.limitTextList.Add(null);

			popupCls.UpdatePresentCounter();
			popupCls.SaveLocalPresent();
		}catch{
			Debug.Log("プレゼント情報の追加に失敗");
		}
	}

}
