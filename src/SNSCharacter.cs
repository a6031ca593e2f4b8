/*
 * Shows a share popup when this farm object is tapped, and grants an item reward after a
 * successful Twitter or Facebook share once the share interval has passed. Start and each tap call
 * CheckCanGetBonus, which compares the current time with lastSNSShareTime in LocalSaveField and
 * sets canGetBonus. ShowPopUp picks the title text from that flag, then SetComponent and
 * SetButtonEvent wire the four buttons of the new popup instance. Share outcomes arrive in
 * callbackResult, which closes the popup; on a success while canGetBonus is set, it stamps the
 * share time, saves, and grants a randomly chosen reward item. The scene manager's sub-window flag
 * is raised while the share popup or an info popup is open, and lowered on close or in resume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// シェア時にキャラクター。
/// </summary>
public class SNSCharacter : BaseFarmObject
{
    /// <summary>
    /// シーンマネジャーのコンポーネント。
    /// </summary>
    private SceneCommon sceneCommon;

    /// <summary>
    /// ポップアップのプレハブ。
    /// </summary>
    public GameObject SNSPopUpPrefab;

    /// <summary>
    /// SNSポップアップオブジェクト。
    /// </summary>
    private GameObject SNSPopUp;

    /// <summary>
    /// Twitterにシェアするボタンのコンポーネント。
    /// </summary>
    private Button twitterButton;

    /// <summary>
    /// Facebookにシェアするボタンのコンポーネント。
    /// </summary>
    private Button facebookButton;

    /// <summary>
    /// ポップアップを閉じるボタンのコンポーネント。
    /// </summary>
    private Button closeButton;

    /// <summary>
    /// Facebookのアカウントを解除するボタンのコンポーネント。
    /// </summary>
    private Button facebookLogoutButton;

    /// <summary>
    /// SNSでシェアすると豆が貰える状態かのフラグ。
    /// </summary>
    private bool canGetBonus = false;

    // Use this for initialization
    void Start()
    {
        setFieldType(Field_Define.FIELD_TYPE.FIELD_SNS_CHARACTER);

        //取得
        sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

        //24時間経過しているかどうかチェックする。
        CheckCanGetBonus();
    }

    /// <summary>
    /// タップされた時に呼ばれるメソッド。
    /// </summary>
    public override void Tapped()
    {
        // Returning here skips the bonus recheck as well, so no popup instance or listeners are
        // created for this tap.
        if (true == isTapped)
        {
            return;            //他のメニューを開いているときは不可
        }

        // The bonus state is rechecked on each tap, not only in Start, so a popup opened after the
        // interval has passed shows the bonus title even if the scene stayed loaded.
        CheckCanGetBonus();

        //ポップアップを表示する
        ShowPopUp();

        //ポップアップのコンポーネントを取得する。
        SetComponent();

        //ボタンイベントを設定する。
        SetButtonEvent();


    }

    /// <summary>
    /// ポップアップを表示する。
    /// </summary>
    private void ShowPopUp()
    {
        //マネージャーコンポーネントを取得
        GameObject commonManager;
        // The scene manager is looked up again by the same path as the cached sceneCommon. Raising
        // the flag here is what makes WasteLand_Action.Tapped return while this popup is open.
        SceneCommon commonCom;
        commonManager = GameObject.Find("SceneObjects/Managers/SceneManager");
        commonCom = commonManager.GetComponent<SceneCommon>();
        commonCom.SetSubWindowActiveFlag(true);

        sceneCommon.PlaySE("se_common_yes_button");

        //プレハブを復元させる。
        SNSPopUp = (GameObject)Instantiate(SNSPopUpPrefab);

        // The title Text sits under BackPanel of the fresh instance, so these child paths, and
        // those in SetComponent, must match the prefab hierarchy or GetComponent runs on a null
        // result.
        Text t = SNSPopUp.transform.FindChild("BackPanel/TitleText").GetComponent<Text>();

        // canGetBonus was computed just before in Tapped, so the title promises the reward only
        // when that interval check passed.
        if (canGetBonus == true)
        {
            t.text = "SNSでゲームをシェアして\n豆を手に入れよう！！(1日1回)";
        }
        else
        {
            t.text = "SNSでゲームをシェアする";
        }


        // Only BackPanel is scaled; the root instance keeps its own scale throughout the
        // animation.
        StartCoroutine(OpenPopUpAnimation(SNSPopUp.transform.FindChild("BackPanel").gameObject, true));
    }

    /// <summary>
    /// ポップアップのコンポーネントを獲得する
    /// </summary>
    private void SetComponent()
    {
        //ボタンのコンポーネントを取得する。
        twitterButton = SNSPopUp.transform.FindChild("BackPanel/TwitterButton").gameObject.GetComponent<Button>();
        facebookButton = SNSPopUp.transform.FindChild("BackPanel/FacebookButton").gameObject.GetComponent<Button>();
        closeButton = SNSPopUp.transform.FindChild("BackPanel/CloseButton").gameObject.GetComponent<Button>();
        facebookLogoutButton = SNSPopUp.transform.FindChild("BackPanel/FacebookLogoutButton").gameObject.GetComponent<Button>();
    }

    /// <summary>
    /// ボタンイベントを設定する
    /// </summary>
    private void SetButtonEvent()
    {
        //ポップアップのボタンにイベントを追加する
        twitterButton.onClick.AddListener(PostTwitter);
        // The listeners go onto the buttons of the instance just created in ShowPopUp, so each
        // popup instance gets its own set of listeners.
        facebookButton.onClick.AddListener(PostFacebook);
        closeButton.onClick.AddListener(SNSPopUp_CloseButton);
        facebookLogoutButton.onClick.AddListener(OnClickFacebookLogoutButton);

    }

    /// <summary>
    /// Twitterにシェアする
    /// </summary>
    private void PostTwitter()
    {
        SNSContentBase sb = new SNSContentBase();

        sb.SetTwitterContent(TextDataMaster.GetText().farm_sns_twitter_text,
                             string.Empty,
                             TextDataMaster.GetText().farm_sns_twitter_url,
                             SNSContentBase.IMAGE_KIND.TWITTER);

        // Both share methods run SNSConnector.Share as a coroutine on this component and route
        // every outcome to callbackResult.
        StartCoroutine(SNSConnector.Share(sb, new SNSConnector.SNSResult(callbackResult)));
    }

    /// <summary>
    /// Facebookにシェアする
    /// </summary>
    private void PostFacebook()
    {
        SNSContentBase sb = new SNSContentBase();

        sb.SetFacebookShareFeedContent(TextDataMaster.GetText().farm_sns_facebook_url,
                                       TextDataMaster.GetText().farm_sns_facebook_title,
                                       TextDataMaster.GetText().farm_sns_facebook_caption,
                                       TextDataMaster.GetText().farm_sns_facebook_description,
                                       TextDataMaster.GetText().farm_sns_facebook_imagePath);

        StartCoroutine(SNSConnector.Share(sb, new SNSConnector.SNSResult(callbackResult)));
    }

    /// <summary>
    /// Facebookログアウトボタンを押したときのメソッド。
    /// </summary>
    private void OnClickFacebookLogoutButton()
    {
        // This only asks for confirmation: logout runs from the Yes button's callback, and No
        // closes the popup with no action.
        PopUpConfig popUpConfig = new PopUpConfig("Facebookからログアウトしますか？\n" +
                                                  "※シェアするアカウントを変更したい場合に行ってください。" , null);
        popUpConfig.addButton(new PopupButtonConfig("はい", () => LogoutFacebook(), ButtonSeKind.Yes));
        popUpConfig.addButton(new PopupButtonConfig("いいえ", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);

    }

    /// <summary>
    /// Facebookからログアウトするメソッド。
    /// </summary>
    private void LogoutFacebook()
    {
        // The done message is shown right after this call, with no result checked.
        SNSConnector.LogoutFacebook();
        PopUpConfig popUpConfig = new PopUpConfig("Facebookからログアウトしました。", null);
        popUpConfig.addButton(new PopupButtonConfig("とじる", null, ButtonSeKind.Yes));
        PopUpMenu.ShowPopUp(popUpConfig);
    }


    /// <summary>
    /// SNSポップアップのクローズボタンを押したときのメソッド。
    /// </summary>
    private void SNSPopUp_CloseButton()
    {
        // 開くときと逆のアニメーションを処理して、オブジェクトを削除する。
        StartCoroutine(OpenPopUpAnimation(SNSPopUp.transform.FindChild("BackPanel").gameObject, false));
        // The flag is cleared as soon as the close animation starts, so other objects can take
        // taps while the panel is still shrinking. The popup itself is destroyed only at the end
        // of the coroutine.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    /// <summary>
    /// タスクが終了したときに呼ばれるメソッド。
    /// </summary>
    /// <param name="result">タスクの実行結果。</param>
    public void callbackResult(SNSConnector.SNS_RESULT result)
    {
        // Only the first matching outcome is handled. A result with none of the four flags set
        // leaves the popup open and shows nothing.
        if (result.successful)
        {
            Debug.Log("SNS投稿完了！！");

            //終わったら、ポップアップを閉じる
            SNSPopUp_CloseButton();

            // The flag comes from the last check, made at tap time. Afterwards resume recomputes
            // it from the new share time, which turns it off until the interval passes again.
            if (canGetBonus == true)
            {
                // The share time is saved before the item is granted, so the reward window
                // restarts even when ItemControll does not add the item.
                LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime = System.DateTime.Now;
                LocalSaveManager.Save();

                //シェアボーナス用アイテムIDを適当に選ぶ
                int index = UnityEngine.Random.Range(0, CommonConstants.GameConstantsIdItemSNSShareBonus.Length);

                // Random.Range with int arguments excludes its upper bound, so any array entry can
                // be chosen; with three entries, index is 0, 1 or 2.
                string item_id = CommonConstants.GameConstantsIdItemSNSShareBonus[index];
                
                // シェア情報正常な場合
                string itemName = ItemDataMaster.SearchItem(item_id).ItemName;     // 豆を取得
                int shareItemNum = CommonConstants.GameConstantsAmountItemSNSShareBonus;

                // A false return is reported as the item being at its maximum, and that message
                // omits the amount.
                if (ItemManager.ItemControll(item_id, shareItemNum) == true)
                {
                    InfomationPopUp("シェアしました！\n" + itemName + "を" + shareItemNum + "個手に入れました");
                }
                else
                {
                    InfomationPopUp("シェアしました！\n" + itemName + "が最大所持量に達しているため、これ以上増やせません。");
                }
                // This second save comes after the ItemControll call; the first one covered the
                // share time.
                LocalSaveManager.Save();
                

            }
            else
            {
                // Without the bonus, lastSNSShareTime is left unchanged, so the earlier reward
                // window keeps running.
                InfomationPopUp("シェアしました！");
            }

            

        }
        else if (result.cancelled)
        {
            // A cancelled share closes with no info popup, so the sub-window flag ends cleared.
            Debug.Log("SNS投稿キャンセル");
            SNSPopUp_CloseButton();
        }
        else if (result.noApplication)
        {
            Debug.Log("SNSアプリがインストールされていません。");
            SNSPopUp_CloseButton();
            // A missing app closes the share popup first and then shows a message; the error
            // branch below follows the same order.
            InfomationPopUp("アプリがインストールされていません。");
        }
        else if (result.error)
        {
            Debug.LogError("SNS投稿で予期せぬエラーが発生しました。");
            SNSPopUp_CloseButton();
            InfomationPopUp("シェアに失敗しました。");
        }

    }

    /// <summary>
    /// Shows a single-button message. resume serves both as the popup's own callback and as the
    /// button action.
    /// </summary>
    private void InfomationPopUp(string s)
    {
        PopUpConfig popUpConfig = new PopUpConfig(s, resume);
        popUpConfig.addButton(new PopupButtonConfig("閉じる",resume, ButtonSeKind.Yes));
        StartCoroutine(PopUpMenu.ShowPopUp2(popUpConfig));

        // The flag is raised after any preceding SNSPopUp_CloseButton has cleared it, so it stays
        // raised until resume runs.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    private void resume()
    {
        // Rechecking here turns canGetBonus off right after a reward: lastSNSShareTime was just
        // set to now, so the span is near zero minutes.
        CheckCanGetBonus();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    /// <summary>
    /// 前回のシェアから24時間以上経過しているかをチェックする
    /// </summary>
    private void CheckCanGetBonus()
    {
        DateTime now = System.DateTime.Now;
        // A LocalSaveField built by its constructor leaves this field unassigned, so it holds
        // DateTime's default of year 1 and the span easily passes the check.
        DateTime lastShare = LocalSaveManager.GetData<LocalSaveField>().lastSNSShareTime;

        // The test below uses >=, so a span exactly equal to the interval already grants the
        // bonus. A saved time later than the clock gives a negative span, which fails.
        TimeSpan span = now - lastShare;

        // The interval is a day in minutes; the check uses local time, so changing the device
        // clock moves the window.
        if (span.TotalMinutes >= CommonConstants.GameConstantsIntervalSNSCharacterShare)
        {
            Debug.Log("前回のSNSシェアからの経過時間:" + span.TotalMinutes + "分のため、ボーナスがもらえる状態になりました。");
            canGetBonus = true;
        }
        else
        {
            Debug.Log("前回のSNSシェアからの経過時間:" + span.TotalMinutes + "分のため、ボーナスはもらえません");
            canGetBonus = false;
        }
    }

    /// <summary>
    /// ポップアップを開くアニメーションを管理するメソッド。
    /// </summary>
    /// <param name="obj">対象のオブジェクト。</param>
    /// <param name="isOpen">trueなら開くアニメーション、falseなら閉じるアニメーション。</param>
    /// <returns>次のフレームまで待つ。</returns>
    IEnumerator OpenPopUpAnimation(GameObject obj, bool isOpen)
    {
        // 拡大スピード。
        float speed = 0.2f;
        // ポップアップが膨らむ大きさ。
        float bulgeRate = 1.05f;

        // RectTrnsformを取得する。
        RectTransform rect = obj.GetComponent<RectTransform>();

        // Opening grows the panel from 0 by 0.2 per frame through 0.2, 0.4, 0.6, 0.8 and about 1.0
        // to about 1.2, the first value above 1.05. It then shrinks back without going under 1 and
        // finally snaps to exactly 1.
        if (isOpen == true)
        {
            // maxからminの大きさへ。
            rect.localScale = new Vector3(0f, 0f, 0f);

            // bulgeRate倍の大きさまで膨らませる。
            while (rect.localScale.x <= bulgeRate)
            {
                // The same step is added to all three axes, so the panel keeps its proportions
                // while it grows.
                Vector3 vec = new Vector3(rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
                rect.localScale = vec;
                yield return null;
            }

            // 1倍の大きさまで戻す。
            while (rect.localScale.x >= 1f)
            {
                Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
                // The step is tested before it is assigned, so this loop never sets a scale below
                // 1.
                if (vec.x < 1f) break;
                rect.localScale = vec;
                yield return null;
            }

            // 最後の調整。
            rect.localScale = new Vector3(1f, 1f, 1f);
            yield break;
        }
        else
        {
            // minからmaxの大きさへ。
            rect.localScale = new Vector3(1f, 1f, 1f);

            // bulgeRate倍の大きさまで膨らませる。
            while (rect.localScale.x <= bulgeRate)
            {
                // Closing starts at 1, so a single step to about 1.2 already ends this loop. Then
                // 0.2 is taken off per frame through about 1.0, 0.8, 0.6, 0.4 and 0.2.
                Vector3 vec = new Vector3(rect.localScale.x + speed, rect.localScale.y + speed, rect.localScale.z + speed);
                rect.localScale = vec;
                yield return null;
            }

            // 0倍の大きさまで小さくして非表示にする。
            while (rect.localScale.x >= 0f)
            {
                Vector3 vec = new Vector3(rect.localScale.x - speed, rect.localScale.y - speed, rect.localScale.z - speed);
                // Stopping before a zero or negative step keeps the scale from going negative,
                // which would mirror the panel; the line after the loop sets it to exactly 0.
                if (vec.x <= 0f) break;
                rect.localScale = vec;
                yield return null;
            }

            // 最後の調整。
            rect.localScale = new Vector3(0f, 0f, 0f);

            // ポップアップを破棄
            Destroy(SNSPopUp);
            // The whole instance held in SNSPopUp is destroyed, not only the animated BackPanel
            // passed in as obj.
            yield break;
        }
    }

}
