/*
 * Opens the terms detail popup. ShowPopUp instantiates the prefab, renames it, initializes it
 * through its MessageDetailPopUpGenerator component and returns the instance so the caller can
 * fill in the text. Start flags a sub window as open.
 */
using UnityEngine;

public class TermsDetailPopUpGenerator : PopUpMenu
{

	// Use this for initialization
	void Start()
	{
		//アプリ対応のバックキーを無効にする
        GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().SetSubWindowActiveFlag( true );
	}

	public static GameObject ShowPopUp()
    {
		//画面の参照カウントをインクリメントする
        ++PopUpMenu.POPUP_NUM;

		//プレファブを読み込んでインスタンス化する
        GameObject prefab = (GameObject)Instantiate(Resources.Load("Scenes/Menu/TermsOfUse/MessageTermsPopUpView"));
        // Replaces the "(Clone)" suffix Unity adds on Instantiate.
        prefab.name = "MessageTermsPopUpView";

		//自インスタンスを取得する
        MessageDetailPopUpGenerator popUpGenerator = prefab.GetComponent<MessageDetailPopUpGenerator>();

		//ポップアップ初期化の設定を行う
        PopUpConfig config = new PopUpConfig("");
        // Init is called on the prefab's MessageDetailPopUpGenerator component, so the prefab must
        // carry that component.
        popUpGenerator.Init(config);

        // Returned so TermsDitilPopup can write the term text into it.
        return prefab;
    }

	//メニューを閉じるボタンコールバック
	public void OnClickCloseButton(){

		//ポップアップを閉じる
		onClose();

	}


}  // class TermsDetailPopUpGenerator
