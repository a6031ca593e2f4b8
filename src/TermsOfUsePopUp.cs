/*
 * Shows the terms-of-use popup. The constructor maps each term kind to a Resources text path.
 * Start flags a sub window as open and loads every mapped TextAsset into the static TermText,
 * which TermsDitilPopup reads. ShowPopUp instantiates the prefab and increments the popup count.
 * Closing clears the flag before calling onClose.
 */
using UnityEngine;
using System.Collections.Generic;

public class TermsOfUsePopUp : PopUpMenu {

	/// <summary>
	/// NONE and MAX get no path in the constructor, so they never get text.
	/// </summary>
	public enum buttonKind {
		NONE = 0,
		PRIVACY_POLICY = 1,
		TRADING_LAW = 2,
		FUND_SETTLEMENT_LAW = 3,
		LICENSE = 4,
		TERMS = 5,
		MAX = 6
	}

	/// <summary>
	/// Static, so the text outlives the popup instance; each Start replaces it with a new
	/// dictionary.
	/// </summary>
	public static Dictionary<TermsOfUsePopUp.buttonKind,string> TermText;
	private Dictionary<TermsOfUsePopUp.buttonKind,string> TermPath;

	public TermsOfUsePopUp(){
		// A local with the field's name; it is stored in the field afterwards.
		Dictionary<TermsOfUsePopUp.buttonKind,string> TermPath = new Dictionary<TermsOfUsePopUp.buttonKind, string> ();
		TermPath.Add (buttonKind.PRIVACY_POLICY, "Common/Text/PrivacyPolicy");
		TermPath.Add (buttonKind.TRADING_LAW, "Common/Text/TradingLaw");
		TermPath.Add (buttonKind.FUND_SETTLEMENT_LAW, "Common/Text/FundSettlementLaw");
		TermPath.Add (buttonKind.LICENSE, "Common/Text/License");
		TermPath.Add (buttonKind.TERMS, "Common/Text/TermsOfUser");

		this.TermPath = TermPath;
	}
		

	void SetTermText(){
		TermText = new Dictionary<TermsOfUsePopUp.buttonKind, string> ();
		foreach( TermsOfUsePopUp.buttonKind kind in TermPath.Keys){
			TextAsset termPrefab = Resources.Load<TextAsset>(TermPath[kind]);
			// Keys come from TermPath, so Add never sees a duplicate; a missing resource makes
			// termPrefab null, and reading .text then throws.
			TermText.Add( kind, termPrefab.text);
		}
	}

	void Start()
	{
		//アプリ対応のバックキーを無効にする
		GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().SetSubWindowActiveFlag( true );

		//規約文章を取得する
		SetTermText ();

	}

	public static void ShowPopUp()
	{
		//画面の参照カウントをインクリメントする
		++PopUpMenu.POPUP_NUM;

		//プレファブを読み込んでインスタンス化する
		GameObject prefab = (GameObject)Instantiate(Resources.Load("Scenes/Menu/TermsOfUse/TermsOfUserPopUpView"));

		//自インスタンスを取得する
		TermsOfUsePopUp popUpGenerator = prefab.GetComponent<TermsOfUsePopUp>();

		//ポップアップ初期化の設定を行う
		PopUpConfig config = new PopUpConfig("");
		popUpGenerator.Init(config);
	}

	//メニューを閉じるボタンコールバック
	public void OnClickCloseButton(){

		//アプリ対応のバックキー(無効)を有効にする
		GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().SetSubWindowActiveFlag( false );
		//ポップアップを閉じる
		onClose();

	}

}
