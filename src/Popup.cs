/*
 * Shows one modal popup board. It fills the board's text and up to three buttons from a
 * PopupStatus, scales the board in, waits for a button press or an external end request, scales it
 * out and reports the chosen button to the caller. ManagePopup drives all of this as a coroutine.
 * The PopupButton instances it creates call SetButtonResult, which ends the wait. Both animations
 * advance by an unscaled frame time that Update measures each frame, so they still play when
 * Time.timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Popup : MonoBehaviour {
    /// <summary>
    /// Marker objects under Board whose local positions place the buttons: one button uses slot 3,
    /// two buttons use slots 2 and 4, and three use slots 1, 3 and 5.
    /// </summary>
    const string BUTTON_POSITION_1 = "Board/ButtonPosition/Position1";
    const string BUTTON_POSITION_2 = "Board/ButtonPosition/Position2";
    const string BUTTON_POSITION_3 = "Board/ButtonPosition/Position3";
    const string BUTTON_POSITION_4 = "Board/ButtonPosition/Position4";
    const string BUTTON_POSITION_5 = "Board/ButtonPosition/Position5";

    public PopupDefine.POPUP_SIZE popupSize; //ポップアップの大きさ

    GameObject gmPopupManager;
    PopupDefine.POPUP_BUTTON popupButton = PopupDefine.POPUP_BUTTON.NONE;
    
    /// <summary>
    /// Unscaled seconds since the previous Update, read by both scale animations; lastRealTime
    /// keeps the realtime stamp of that Update so the next difference can be taken.
    /// </summary>
    float realDeltaTime;   //経過時間
    float lastRealTime;    //動く間隔

    bool doEndPopup; //戦闘パートなどで，ポップアップを閉じる処理に入ったら，SendMessageで真にする

    /// <summary>
    /// Setting this true ends the button wait in ManagePopup with popupButton still NONE, so NONE
    /// is the result that gets reported.
    /// </summary>
    public void SetDoEndPopup(bool doEnd) {
        doEndPopup = doEnd;
    }

    void Update() {
        CalcRealDeltaTime();
    }

    //ポップアップの管理
    public  IEnumerator ManagePopup(PopupStatus popupStatus, GameObject returnObject) {
        // Any setup failure logs and throws before the first yield, so no animation plays and no
        // result is sent. returnObject is expected to have a CoverAllPanel child that carries
        // Event_ClosePopup.
        try {
            //UIManagerへの送信先オブジェクトの確認
            if (null == returnObject) { 
                Debug.LogError("PopupManagerがアタッチされているオブジェクトが見つかりません!");
                throw new UnityException();
            }
            
            //ポップアップの情報設定
            if (!SetStatus(popupStatus)) { 
                Debug.LogError("SetStatusに失敗しました!");
                throw new UnityException();
            }
            
            //背景パネルに，このスクリプトをアタッチしたオブジェクトをセット
            Transform tfCoverPanel = returnObject.transform.FindChild("CoverAllPanel");
            GameObject gmTmpPanel = tfCoverPanel.gameObject;
            Event_ClosePopup scClosePopup = gmTmpPanel.GetComponent<Event_ClosePopup>();
            if (!scClosePopup.SetPanelType(1, this)) { 
                Debug.LogError("背景パネルの設定に失敗しました！");
                throw new UnityException();
            }
        } catch { throw; }

        yield return StartCoroutine(StartPopupAnimation());

        //ポップアップの結果を返す
        popupButton = PopupDefine.POPUP_BUTTON.NONE;   //ポップアップを閉じる前に初期化
        //ボタンが押されるまで
        while ((popupButton == PopupDefine.POPUP_BUTTON.NONE) && (!doEndPopup)) {
            yield return null;
        }

        // The result goes to returnObject's GetPopupResult by SendMessage only after the closing
        // animation has finished.
        yield return StartCoroutine(EndPopupAnimation());

        //結果を返す
        try { returnObject.SendMessage("GetPopupResult", popupButton); } 
        catch { Debug.LogError("結果を返す際にエラー発生!"); throw; }
    }

    /// <summary>
    /// Grows Board from scale 0 to 1 over 0.2 real seconds with t = time / 0.2. At 60 fps each step
    /// adds about 0.0167 s, so the growth takes roughly 12 frames.
    /// </summary>
    IEnumerator StartPopupAnimation() {
        float limitSize = 1f;
        float size = 0f;
        float time = 0f;

        Transform tfBoard = transform.FindChild("Board");
        if (null == tfBoard) {
            Debug.Log("Boardが子階層に見つかりません!");
            yield break;
        }
        tfBoard.localScale = Vector3.zero;

        while (time < 0.2f) {
            time += realDeltaTime;
            size = Mathf.Lerp(0, limitSize, (time / 0.2f));
            tfBoard.localScale = Vector3.one * size;
            yield return null;
        }

        // Pins the final scale to exactly limitSize once the loop ends.
        tfBoard.localScale = Vector3.one * limitSize;
    }

    /// <summary>
    /// Shrinks Board toward scale 0 over the same 0.2 real seconds, lerping from 1 to limitSize.
    /// </summary>
    IEnumerator EndPopupAnimation() {
        float limitSize = 0f;
        float size = 1f;
        float time = 0f;

        Transform tfBoard = transform.FindChild("Board");
        if (null == tfBoard) {
            Debug.Log("Boardが子階層に見つかりません!");
            yield break;
        }
        tfBoard.localScale = Vector3.one * limitSize;

        while (time < 0.2f) {
            time += realDeltaTime;
            size = Mathf.Lerp(1, limitSize, (time / 0.2f));
            tfBoard.localScale = Vector3.one * size;
            yield return null;
        }

        tfBoard.localScale = Vector3.one * limitSize;
    }

    //PopupManagerより，各パラメータセット
    bool SetStatus(PopupStatus popupStatus) {
        try {
            //テキスト情報
            if (!SetText(popupStatus.displayText, popupStatus.displayTextAligmentCenter)) { return false; }
            //ボタン情報
            if (!SetButton(popupStatus.popupButton)) { return false; }
        } catch { return false; }
        return true;
    }

    bool SetText(string popupText, bool text_Aligmentcenter) {
        try {
            //テキストのセット
            Text tmpText = transform.FindChild("Board/PopupText").GetComponent<Text>();
            if (null == tmpText) {
                Debug.LogError("Textがアタッチされていません!");
                return false;
            }
            // Switches to centered only when asked; otherwise the alignment set in the prefab
            // stays.
            if (text_Aligmentcenter) { tmpText.alignment = TextAnchor.MiddleCenter; }
            tmpText.text = popupText;
        } catch {
            Debug.LogError("SetTextにてエラー発生!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// A null or empty list is allowed and gives a popup with no buttons; more than three buttons
    /// fails.
    /// </summary>
    bool SetButton(System.Collections.Generic.List< PopupDefine.POPUP_BUTTON> buttonList) {
        bool result = true;

        try {
            if (null == buttonList) {
                Debug.LogWarning("ボタン無しでポップアップを作成します!");
                return true;
            }
            switch (buttonList.Count) {
                case 0: //ボタン無し
                    Debug.LogWarning("ボタン無しでポップアップを作成します!");
                    result = true;
                    break;
                case 1: //ボタン1つ(位置は中央)
                    result = putButton(buttonList[0], BUTTON_POSITION_3);
                    break;
                case 2: //ボタン2つ(左→右の順)
                    // Both buttons are placed even if the first one fails, because each result is
                    // stored before they are combined.
                    bool result1 = putButton(buttonList[0], BUTTON_POSITION_2);
                    bool result2 = putButton(buttonList[1], BUTTON_POSITION_4);
                    if (result1 && result2) {
                        result = true;
                    } else {
                        result = false;
                    }
                    break;
                case 3: //ボタン3つ(左→中央→右の順)
                    bool result3 = putButton(buttonList[0], BUTTON_POSITION_1);
                    bool result4 = putButton(buttonList[1], BUTTON_POSITION_3);
                    bool result5 = putButton(buttonList[2], BUTTON_POSITION_5);
                    if (result3 && result4 && result5) {
                        result = true;
                    } else {
                        result = false;
                    }
                    break;
                default:    //ボタン数過多
                    Debug.LogError("ポップアップにボタンが" + buttonList.Count + "つセットされています!3つ以下にしてください!");
                    result = false;
                    break;
            }
        } catch {
            Debug.LogError("SetButtonにてエラー発生!"); return false;
        }
        return result;
    }

    /// <summary>
    /// Instantiates the blue prefab for CANCEL and NO and the red one for every other kind. It
    /// parents the button under Board at scale 1, moves it to the marker's local position and hands
    /// it this popup, so taps report back here.
    /// </summary>
    bool putButton(PopupDefine.POPUP_BUTTON buttonKind, string positionObject) {
        bool result = true;
        try {
            RectTransform tmpTransform = (RectTransform)Resources.Load("Common/Popup/Button/RedButton", typeof(RectTransform));
            RectTransform tmpTransform2 = (RectTransform)Resources.Load("Common/Popup/Button/BlueButton", typeof(RectTransform));
            if (null == tmpTransform) {
                Debug.LogError("ポップアップのボタンのリソース読み込みに失敗しました!");
                return false;
            }
            RectTransform btnButton;
            if (buttonKind == PopupDefine.POPUP_BUTTON.CANCEL ||
                buttonKind == PopupDefine.POPUP_BUTTON.NO) {

                btnButton = (RectTransform)Instantiate(tmpTransform2);
            } else {
                btnButton = (RectTransform)Instantiate(tmpTransform);
            }

            btnButton.SetParent(transform.FindChild("Board"));
            btnButton.transform.localScale = new Vector3(1f, 1f, 1f);

            Transform tfPosition = transform.FindChild(positionObject);
            if (null == tfPosition) { Debug.LogError(positionObject + "が見つかりません!処理を終了します!"); return false; }
            Vector3 pos = tfPosition.localPosition;

            btnButton.localPosition = pos;

            PopupButton script = btnButton.GetComponent<PopupButton>();
            if (null == script) { Debug.LogError("PopupButtonがアタッチされていません!"); return false; }
            script.SetStatus(buttonKind, this.gameObject);
        } catch {
            Debug.LogError("putButtonにてエラー発生!"); return false;
        }
        return result;
    }

    //ボタンが押されたときに，PopupButtonからコールバックされ，
    //結果をPopupManagerに送る
    public void SetButtonResult(PopupDefine.POPUP_BUTTON popupButtonResult) {
        // Any value other than NONE ends the wait loop in ManagePopup on its next frame.
        try { popupButton = popupButtonResult; } catch { Debug.LogError("SetButtonResultにてエラー発生!"); }
    }

    //経過時間の計測
    void CalcRealDeltaTime() {
        //開始時間(lastRealTime)が初期化されていたら
        if (lastRealTime <= 0) { lastRealTime = Time.realtimeSinceStartup; }

        // Time.realtimeSinceStartup ignores Time.timeScale. On the first call lastRealTime is 0,
        // so it is set to now and realDeltaTime starts at 0.
        realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;
    }
}
