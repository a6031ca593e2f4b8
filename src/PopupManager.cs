/*
 * Opens at most one popup at a time and relays its result. StartPopup checks a busy flag and
 * starts DisplayPopup. DisplayPopup loads the frame prefab for the requested size, instantiates it
 * under this object, hides the user board's mail button and runs the Popup's ManagePopup coroutine
 * with this object as the receiver. The Popup sends the pressed button back through
 * GetPopupResult. After the popup is destroyed and the flag is cleared, the stored button goes to
 * the caller's returnObject through IEventReciever_PopupButton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupManager : MonoBehaviour {
    PopupDefine.POPUP_BUTTON popupButton = PopupDefine.POPUP_BUTTON.NONE;
    GameObject gmUserInfoBoard;

    // ポップアップが表示中かどうか判定するフラグ
    bool displayPopupFlg = false;

    //ポップアップを閉じる
    public void ClosePopup() {
    }

    //ポップアップを表示
    public void StartPopup(PopupStatus popupStatus) {
        try {
            // The flag is raised inside DisplayPopup before its first yield, so a second call in
            // the same frame is already refused.
            if (displayPopupFlg) {
                Debug.Log("既にポップアップを表示中のため、何もせず終了します");
                return;
            }

            //ポップアップ情報の設定
            if (null == popupStatus) {
                Debug.LogError("popupClassがnullです!処理を終了します!"); return;
            }
            //ポップアップの表示
            StartCoroutine(DisplayPopup(popupStatus));
            
        } catch {
            Debug.LogError("StartPopupにてエラー発生!");
        }
    }

    IEnumerator DisplayPopup(PopupStatus popupStatus) {
        //空のポップアップ情報が送られてきた場合
        RectTransform tfPopup = null;
        if (null == popupStatus) {
            Debug.LogError("popupClassがnullです!処理を終了します!"); 
            yield break;
        }
        //ベースとなるポップアップの読み込み
        RectTransform tfPopupResource = LoadPopupBase(popupStatus.popupSize);
        if (null == tfPopupResource) { Debug.LogError("ポップアップのベース読み込みに失敗!終了します!"); yield break; }
        // Raised only after the frame prefab loads, so a failed load still allows later popups.
        displayPopupFlg = true;
        tfPopup = (RectTransform)Instantiate(tfPopupResource);
        // Passing false keeps the prefab's local layout instead of preserving its world position.
        tfPopup.SetParent(transform, false);
        tfPopup.transform.localScale = new Vector3(1f, 1f, 1f);
        //ポップアップの呼び出しと結果の受取
        Popup scPopup = tfPopup.GetComponent<Popup>();
        if (null == scPopup) { Debug.LogError("tfPopupにPopupがアタッチされていません!"); yield break; }
        // Looked up by name on each popup; when it is absent, both mail button calls are skipped.
        gmUserInfoBoard = GameObject.Find("UserInfoBoard");
        if (null != gmUserInfoBoard) {
            gmUserInfoBoard.SendMessage("VanishMailButton");
        }
        yield return StartCoroutine(scPopup.ManagePopup(popupStatus, this.gameObject));
        if (null != gmUserInfoBoard) {
            gmUserInfoBoard.SendMessage("AppearMailButton");
        }

        //ポップアップの消去
        if (tfPopup != null) { Destroy(tfPopup.gameObject); }
        displayPopupFlg = false;

        //指定したオブジェクトに，ポップアップの結果を返す
        if (popupStatus.returnObject != null && popupStatus.sendMessageText != string.Empty) {
            ExecuteEvents.Execute<IEventReciever_PopupButton>(popupStatus.returnObject, null, (reciever, eventData) => {
                reciever.PopupButtonResult(popupButton);
            });
        } else {
            Debug.Log("returnObject = null");
        }
    }

    /// <summary>
    /// Maps SMALL, MIDDIUM and BIG to their frame prefabs under Resources; any other value returns
    /// null, which makes DisplayPopup stop.
    /// </summary>
    RectTransform LoadPopupBase(PopupDefine.POPUP_SIZE popupSize) {
        RectTransform resultRectTfm = null;
        try {
            switch(popupSize) {
                case PopupDefine.POPUP_SIZE.SMALL:
                    resultRectTfm = (RectTransform)Resources.Load("Common/Popup/Frame/Popup_Small", typeof(RectTransform));
                    break;
                case PopupDefine.POPUP_SIZE.MIDDIUM:
                    resultRectTfm = (RectTransform)Resources.Load("Common/Popup/Frame/Popup_Middle", typeof(RectTransform));
                    break;
                case PopupDefine.POPUP_SIZE.BIG:
                    resultRectTfm = (RectTransform)Resources.Load("Common/Popup/Frame/Popup_Big", typeof(RectTransform));
                    break;
                default:
                    Debug.LogError("LoadPopupBaseの引数の値が異常です!nullを返します!");
                    resultRectTfm = null;
                    break;
            }
        }catch {
            Debug.LogError("LoadPopupBaseにてエラー発生!"); return null; 
        }
        return resultRectTfm;
    }

    //ポップアップの結果を返す(Popup.csからのコールバックで送られてくる情報を保持するだけ)
    public void GetPopupResult(PopupDefine.POPUP_BUTTON popupResult) {
        try { popupButton = popupResult; } 
        catch { Debug.LogError("GetPopupResultにてエラー発生!"); popupButton = PopupDefine.POPUP_BUTTON.NONE; }
    }
}
