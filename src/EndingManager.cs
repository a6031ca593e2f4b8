/*
 * Plays the ending scene. It records in the local save that the ending was reached, then scrolls
 * the ending text from top to bottom over 40 seconds. After another 44 seconds, or when the skip
 * button is pressed, it fades the canvas out over 2 seconds. It then shows a thank-you popup whose
 * button returns to the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingManager : SceneCommon
{
    public CanvasGroup EndingCanvas;
    public ScrollRect EndingTextView;
    public Text LastText;

    /// <summary>
    /// Guards EndingSkip so that the skip button and the timer start the fade and the popup only
    /// once.
    /// </summary>
    bool endSkipFlg = false;

    // Use this for initialization
    void Start()
    {

        //初期化
        Initialize(Scene_Define.SCENE_NAME.ENDING);

        //Buttonイベント設定
        this.gameObject.GetComponent<NotificationController>().Initialize();

        LocalSaveManager.GetData<LocalSaveUser>().endingFlg = 1;//エンディングのフラグを立てる
        LocalSaveManager.Save();

        LoadEnd();

        float totalEndingTime = 40.0f;
        float showTheEnd = 44.0f;

        //エンディングを読ませる
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", totalEndingTime, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "EndingRoll"));
        // The nested waits add up, so the automatic skip fires 84 seconds after start: 40 seconds
        // of scrolling plus 44 more.
        CallWaitForSeconds(totalEndingTime, () =>
        {
            CallWaitForSeconds(showTheEnd, () =>
            {
                EndingSkip();
            });
        });


    }

    public void EndingRoll(float value)
    {
        // In a ScrollRect, 1 is the top and 0 the bottom, so the tween from 1 to 0 scrolls down.
        EndingTextView.verticalNormalizedPosition = value;
    }

    //スキップボタン
    public void EndingSkip()
    {
        if (!endSkipFlg)
        {
            endSkipFlg = true;
            EndingCanvas.transform.FindChild("SkipButton").gameObject.SetActive(false);//スキップボタンを消す
            float fadeOutTime = 2f;
            //フェードアウト
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", fadeOutTime, "easeType", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "EndingFadeout"));
            CallWaitForSeconds(fadeOutTime, () =>
            {
                InfomationPopUp("ゲームクリアおめでとうございます！\n最後まで遊んでいただきまことにありがとうございます。\n引き続きまめまめ大行進をお楽しみください。", SceneEnd);
            });
        }
    }
    //フェードアウト処理用
    public void EndingFadeout(float value)
    {
        EndingCanvas.alpha = value;
    }

    //ポップアップ呼び出し
    public void InfomationPopUp(string s, UnityEngine.Events.UnityAction callBack)
    {
        PopUpConfig popupConfig = new PopUpConfig(s, callBack);
        // Both the popup's own callback and its single button lead to SceneEnd.
        popupConfig.addButton(new PopupButtonConfig("終わり", callBack, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popupConfig);
    }

    void SceneEnd()
    {
        EndingCanvas.gameObject.SetActive(false);
        SceneChange(Scene_Define.SCENE_NAME.TITLE);
    }
}
