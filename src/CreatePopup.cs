/*
 * Opens a standard popup from code. It builds a PopupStatus for the requested kind, attaches the
 * object that receives the result, and hands both to the PopupManager found at a fixed scene path.
 */
using UnityEngine;

public class CreatePopup{
	
	public CreatePopup(){
		
	}
	
	public void CreatePopupEvent(GameObject recieveObj,PopupDefine.POPUP_KIND popKind){
		try{
			if(recieveObj == null){
				// With no receiver given, the scene manager receives the result and its sub-window
				// flag is set to true. Event_DestroyObject sets that flag back to false.
				recieveObj = GameObject.Find("SceneObjects/Managers/SceneManager");
				recieveObj.GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
			}
			PopupManager popupcls = GameObject.Find("Canvas/UIManager/PopupManager").GetComponent<PopupManager>();
			if(popupcls != null){
				
				MakePopupData mpd = new MakePopupData();
				PopupStatus setStatus = mpd.MakeData(popKind);
				
				setStatus.returnObject = recieveObj;
				popupcls.StartPopup(setStatus);
				
			}
			else{
				Debug.Log("ポップアップマネージャクラスが見つかりません！");
			}
		}catch{
			
			Debug.LogError("ポップアップの作成に失敗");
			if(recieveObj != null){
				Debug.LogError("結果の受け渡し先:" + recieveObj + ", ポップアップの種類:" + popKind);
			}
		}
	}
	
}
