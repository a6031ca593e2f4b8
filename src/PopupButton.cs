/*
 * Configures one popup button and reports its taps. SetStatus labels the button, in Japanese
 * except for OK, and picks a sound kind from the button kind. TapButton sends that kind to the
 * owning popup's SetButtonResult by SendMessage. SetStatus must run first, because TapButton does
 * nothing without the stored popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupButton : MonoBehaviour {
    GameObject gmPopupBase; //このオブジェクを表示しているポップアップのオブジェクト(ポップアップ管理クラス)
    public PopupDefine.POPUP_BUTTON popupButton; //このオブジェクトがもつボタンの種類
    AudioDefine.SE_KIND seKind; //ボタンを押した際の音

    //ボタンのステータスをセット
    public bool SetStatus(PopupDefine.POPUP_BUTTON buttonKind, GameObject returnObject) {
        // Stored before the null check, so a failed call still replaces any earlier target.
        gmPopupBase = returnObject;
        if (null == returnObject) {
            Debug.LogError("PopupBaseが見つかりません!");
            return false;
        }

        popupButton = buttonKind;

        //表示文字列情報のセット
        Text tmpText = transform.FindChild("Text").GetComponent<Text>();
        if (null == tmpText) {
            Debug.LogError("Textが見つかりません!");
            return false;
        }
        // OK, YES, BUY, RETRY and SELL get the OK sound, and NO and CANCEL get the NG sound. Any
        // other kind, such as NONE, fails.
        switch (buttonKind) {
            case PopupDefine.POPUP_BUTTON.OK:
                tmpText.text = "OK";
                seKind = AudioDefine.SE_KIND.BUTTON_OK;
                break;
            case PopupDefine.POPUP_BUTTON.YES:
                tmpText.text = "はい";
                seKind = AudioDefine.SE_KIND.BUTTON_OK;
                break;
            case PopupDefine.POPUP_BUTTON.NO:
                tmpText.text = "いいえ";
                seKind = AudioDefine.SE_KIND.BUTTON_NG;
                break;
            case PopupDefine.POPUP_BUTTON.CANCEL:
                tmpText.text = "キャンセル";
                seKind = AudioDefine.SE_KIND.BUTTON_NG;
                break;
            case PopupDefine.POPUP_BUTTON.BUY:
                tmpText.text = "購入";
                seKind = AudioDefine.SE_KIND.BUTTON_OK;
                break;
            case PopupDefine.POPUP_BUTTON.RETRY:
                tmpText.text = "リトライ";
                seKind = AudioDefine.SE_KIND.BUTTON_OK;
                break;
            case PopupDefine.POPUP_BUTTON.SELL:
                tmpText.text = "売却";
                seKind = AudioDefine.SE_KIND.BUTTON_OK;
                break;
            default:
                Debug.LogError("引数が異常か,ボタンの文言をセットしていません!PopupButton.csを確認してください!");
                return false;
        }
        return true;
    }

    /// <summary>
    /// Logs and returns when there is no target, for example when SetStatus was never called or was
    /// given null.
    /// </summary>
    public void TapButton() {
        if (null == gmPopupBase) {
            Debug.LogError("結果を渡す先のオブジェクトが見つかりません!");
            return;
        }
        gmPopupBase.SendMessage("SetButtonResult", popupButton);
    }
}
