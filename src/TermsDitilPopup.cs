/*
 * Button controller: each click opens the terms detail popup and writes the text for this button's
 * buttonKind, taken from TermsOfUsePopUp.TermText, into the text object at a fixed path.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/**
 * メッセージ画面を開くボタンのコントローラ
 */
public class TermsDitilPopup : MonoBehaviour {

	/// <summary>
	/// The default 0 is NONE, which has no text entry.
	/// </summary>
	[SerializeField] public TermsOfUsePopUp.buttonKind buttonKind = 0;

	private GameObject messageDetailPopUp;

	void Start () {
		gameObject.GetComponent<Button>().onClick.AddListener(() => OpenHelpDetailPopUp());
	}
	
	// Generate Popup, OnClick a message
	private void OpenHelpDetailPopUp(){

		GameObject prefab = TermsDetailPopUpGenerator.ShowPopUp();

		string text_Path = "Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText";
		Text text = prefab.transform.FindChild(text_Path).gameObject.GetComponent<Text>();
		// TermText is static and is filled by TermsOfUsePopUp.Start, so that must run first; NONE
		// and MAX have no entry, and reading them throws KeyNotFoundException.
		text.text = TermsOfUsePopUp.TermText[buttonKind];
  	}
}
