/*
 * Carries a popup request to PopupManager: frame size, up to three button kinds, the text and its
 * alignment, and the object that receives the result through IEventReciever_PopupButton.
 */
using UnityEngine; //UnityEngine.Gameobject用
using System.Collections.Generic;

//ポップアップの情報をPopupManagerに渡すためのクラス
public class PopupStatus {
    public PopupDefine.POPUP_SIZE popupSize;          //ポップアップのサイズ
    public List<PopupDefine.POPUP_BUTTON> popupButton;//使用するボタン
    public bool displayTextAligmentCenter;  //テキスト表示を中央寄せにするか
    public string displayText;              //表示するテキスト

    public GameObject returnObject;         //値をセットしてくるオブジェクト
    public string sendMessageText;          //使用する関数名(ここでポップアップの結果を返すため)

    //他のクラス等からポップアップを起動させた際に，ポップアップを閉じる方法
    public int closePopupEventType;         //ポップアップを閉じる方法
    public int popupLayoutType;             //ポップアップのレイアウト様式
}
