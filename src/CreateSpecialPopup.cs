/*
 * Instantiates a popup prefab at the screen centre and grows its Board child from zero to full
 * scale. TapEvent must run first, because StartPopupAnimation reads the PopupObject it stores, and
 * the caller must run the animation as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateSpecialPopup {

	public CreateSpecialPopup(){

	}

	public GameObject PopupObject{

		set;
		get;

	}
	
	public bool TapEvent(GameObject popupPrefub){
		
		try{

			PopupObject = (GameObject)GameObject.Instantiate(popupPrefub,new Vector3(Screen.width / 2 ,Screen.height / 2,0), new Quaternion()); 

			return true;
			
		}catch{
			
			Debug.LogError("CreateSpecialPopupのポップアップ作成に失敗");
			return false;
			
		}
		
	}
	
	public IEnumerator StartPopupAnimation(){

		PopupObject.transform.localScale = new Vector3(1f,1f,1f);

		float limitSize = 1f;
		float size = 0f;
		float time = 0f;
		float startTime = Time.realtimeSinceStartup;

		Transform tfBoard = PopupObject.transform.FindChild("Board");

		if(null == tfBoard){
			Debug.Log("Boardが子階層に見つかりません!");
			yield break;
		}

		tfBoard.localScale = Vector3.zero;
		
		// realtimeSinceStartup keeps the 0.2 s opening running while Time.timeScale is 0. After
		// 0.1 s the board is at half size.
		while(time < 0.2f){
			time = Time.realtimeSinceStartup - startTime;
			size = Mathf.Lerp(0f,limitSize,time / 0.2f);
			tfBoard.localScale = Vector3.one * size;
			yield return null;
		}
		
		tfBoard.localScale = Vector3.one * limitSize;

		yield break;
	}


}
