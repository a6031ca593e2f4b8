/*
 * Shows a user's profile in a popup and lets the player either edit their own name, icon and
 * greeting, or change their friend relationship with another user. A static open method stores the
 * target user code and search mode, then instantiates the popup prefab. Start reads that code,
 * requests the profile from the server, and keeps the popup transparent until the callback has
 * filled the UI. Edits pass through confirmation popups into save, which posts the whole profile,
 * can update local save data and the header, and sets a flag so that closing refreshes an open
 * ranking popup. Each friend action posts one request and hands the result to a shared
 * state-change step that redraws the friend button.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Relies on SceneCommon for PostWebRequest. Start and CloseProfilePopup call
/// SetSubWindowActiveFlag on the scene's SceneCommon, which is found by path.
/// </summary>
public class NewFriendProfileManager : SceneCommon
{

    /// <summary>
    /// 友達の状態
    /// </summary>
    public enum FriendState
    {
        /// <summary>
        /// The callback maps the server's friend_kind number directly onto these values. They must
        /// therefore match the server's numbering: 0 not friends, 1 friends, 2 request sent, 3
        /// request received.
        /// </summary>
        NOT_FRIEND = 0,
        FRIEND =1,
        APPLICATION = 2,
        ACCEPTING = 3
    }

    /// <summary>
    /// Resources path of the popup prefab. Both static open methods instantiate it, and the
    /// instance runs this class's Start.
    /// </summary>
    private const string popupPath = "Scenes/Menu/Profile/FriendProfilePopupView";

    /// <summary>
    /// 呼び出し元ランキング画面
    /// </summary>
    [SerializeField]
    private GameObject rankingPopup;

    #region　各インタフェース等

    /// <summary>
    /// ユーザー名
    /// </summary>
    [SerializeField][Space(10)]
    private Text userName;

    /// <summary>
    /// ユーザーアイコン
    /// </summary>
    [SerializeField]
    public Image userImage;

    /// <summary>
    /// ユーザーアイコン画像名
    /// </summary>
    private string userImageName;

    /// <summary>
    /// ユーザーコード
    /// </summary>
    [SerializeField]
    private Text userCodeText;
    /// <summary>
    /// オープンするポップアップのユーザーコード
    /// </summary>
    private static string userCode;

    /// <summary>
    /// 最終ログイン時間
    /// </summary>
    [SerializeField]
    private Text lastLogin;

    /// <summary>
    /// 一言メッセージ
    /// </summary>
    [SerializeField]
    private Text greetingMessage;

    /// <summary>
    /// 表示中のハウスの到達状況
    /// </summary>
    [SerializeField]
    private Text reachedStage;

    /// <summary>
    /// 到達ステージから取得した、superStageId
    /// </summary>
    public string reachedStageID;

    /// <summary>
    /// 総スコア
    /// </summary>
    [SerializeField]
    private Text totalScore;

    /// <summary>
    /// 先週のポイント
    /// </summary>
    [SerializeField]
    private Text beforeScore;

    /// <summary>
    /// 先週の順位
    /// </summary>
    [SerializeField]
    private Text pointRank;

    /// <summary>
    /// 友達状態の画像impage
    /// </summary>
    [SerializeField]
    private Image friendStateImage;

    /// <summary>
    /// 友達の状態：友達 で表示するスプライト用
    /// </summary>
    [SerializeField]
    private GameObject friendStateTo;

    /// <summary>
    /// 友達の状態：友達 で表示するアイコン
    /// searchObjectの子階層なので注意
    /// </summary>
    [SerializeField]
    private Image frienfStateIcon;

    /// <summary>
    /// Set in the callback only for another user's profile, and changed after each successful
    /// friend API call. SetFriendState reads it to decide which confirmation to show.
    /// </summary>
    private FriendState friendState;
    /// <summary>
    /// SNSボタン(LINEのみ)
    /// </summary>
    [SerializeField]
    private GameObject SnsButton;

    #endregion

    /// <summary>
    /// 検索ポップアップであるか判定(false=ランキング、true=検索)
    /// </summary>
    [HideInInspector]
    public static bool isSearch = false;

    /// <summary>
    /// Decided in Start by comparing the requested code with the locally saved user code. The
    /// callback reads it to choose between the edit UI and the friend UI.
    /// </summary>
    private bool myProfile;

    /// <summary>
    /// プロフィール編集ボタン配列
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Button[] profilEditButtons;

    #region　ユーザー情報変更に必要な変数と処理

    /// <summary>
    /// プロフィール編集ウィンドウにセットするゲームオブジェクト
    /// </summary>
    public GameObject m_editNameObject;

    /// <summary>
    /// 一言メッセージ編集窓
    /// </summary>
    public GameObject m_editGreetingMessage;

    /// <summary>
    /// プロフィール編集ウィンドウにセットするゲームオブジェクト
    /// </summary>
    public GameObject m_UserIcon;

    /// <summary>
    /// ゲームオブジェクト
    /// </summary>
    private UnityEngine.UI.InputField m_editInputField;

    /// <summary>
    /// ユーザー名文字列
    /// </summary>
    private string inputName;

    /// <summary>
    /// ユーザー情報を編集したか
    /// </summary>
    private bool editFlag;
    #endregion

    /// <summary>
    /// 使用不可文字チェッククラス
    /// </summary>
    private Font_CharacterCode characterCodeCls;



    /// <summary>
    /// Used when the popup is opened from the ranking. Static fields carry the code and mode
    /// because the new instance reads them in its own Start, after Instantiate returns. An empty
    /// code returns null without creating a popup.
    /// </summary>
    public static GameObject OpenProfilePopup(string userCode)
    {
        //マイページから押下以外でコード検索ポップアップをした時に自分のユーザーコードが返ってきたときの判定
        if (userCode == string.Empty)
        {
            Debug.Log("入力して！！");
            //入力なしの場合、ポップアップを生成しない
            return null;
        }

        // Must be set before Instantiate. Start reads this static field, and a leftover value from
        // an earlier popup would otherwise be requested.
        NewFriendProfileManager.userCode = userCode;
        // Ranking mode. If the user is not found, the popup just closes and no message is shown.
        NewFriendProfileManager.isSearch = false;

        GameObject popup = GameObject.Instantiate(Resources.Load<GameObject>(NewFriendProfileManager.popupPath));
        return popup;
    }

    /// <summary>
    /// Same as OpenProfilePopup, but marks the popup as opened from code search and does not return
    /// the instance.
    /// </summary>
    public static void OpenProfilePopup_Serch(string userCode)
    {
        //マイページから押下以外でコード検索ポップアップをした時に自分のユーザーコードが返ってきたときの判定
        if (userCode == string.Empty)
        {
            Debug.Log("入力して！！");
            //入力なしの場合、ポップアップを生成しない
            return;
        }

        NewFriendProfileManager.userCode = userCode;
        // Search mode. If the server reports an error, the callback shows the player a "user ID
        // does not exist" message.
        NewFriendProfileManager.isSearch = true;
        
        GameObject popup = GameObject.Instantiate(Resources.Load<GameObject>(NewFriendProfileManager.popupPath));        
    }

    public void InfomationPopUp(string s)
    {
        // A one-button information popup. The close button has a null action, so its only effect
        // is whatever PopUpMenu does on a button press.
        PopUpConfig popUpConfig = new PopUpConfig(s);
        popUpConfig.addButton(new PopupButtonConfig("閉じる", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);
    }

    /// <summary>
    /// 初回起動処理
    /// </summary>
    void Start()
    {

        //表示する前に透明にしておく
        GetComponent<CanvasGroup>().alpha = 0f;

        //押下回数制限フラグ
        UnityEngine.GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);


        //禁止文字判定クラス
        characterCodeCls = new Font_CharacterCode();

        //ユーザー情報の編集したかどうか
        editFlag = false;

        // With no parameters, the request asks for the player's own profile. The friend_user_code
        // parameter is added only for another user.
        ProfileAPIData request = new ProfileAPIData();

        // The local user code is read from save data here and compared with the static userCode.
        // Matching codes mean the popup shows the player's own profile.
        Debug.Log(userCode + "   " + LocalSaveManager.GetData<LocalSaveUser>().UserCode);
        //マイページから押下以外＋自分があったのでフラグで判定
        if (userCode != LocalSaveManager.GetData<LocalSaveUser>().UserCode)
        {
            //初期化したリクエスト先にパラメータをセットし、ポストする
            request.SetRequest("friend_user_code", userCode);
            myProfile = false;
        }
        else
        {
            //自分のプロフィールの場合はリクエストボディ不要
            myProfile = true;
        }

        // The popup stays transparent until callback runs and sets alpha back to 1.
        this.PostWebRequest<ProfileAPIData.Response>(request, this.callback);
    }

    //プロフィール取得コールバック
    public void callback(ProfileAPIData.Response response)
    {


        // Runs when the profile request returns. It either closes the popup on error or fills
        // every field and switches the UI between own-profile and other-user modes.
        Debug.Log("コールバック！！友人プロフ");

        // A non-empty error code means the lookup failed. The popup is destroyed at once, and a
        // message is shown only in search mode.
        if (response.error_cd != string.Empty)
        {
            if (!isSearch)
            {
                Debug.Log("このユーザは存在しません！！");
            }
            else
            {
                InfomationPopUp("入力されたユーザIDは存在しません。");
                Debug.Log("入力されたユーザIDは存在しません！！");
            }

            CloseProfilePopup();
            return;
        }

        // A non-zero status is also treated as a missing user and closes the popup without a
        // message.
        if (response.user_info.status != 0)
        {
            Debug.Log("そのユーザは存在しません");
            CloseProfilePopup();
            return;
        }

        userName.text = response.user_info.user_name;
        // GetMySpirite already assigns the sprite to userImage itself. The icon name is kept
        // separately because save posts it back to the server unchanged when only the name or
        // greeting is edited.
        userImage.sprite = GetMySpirite(response.user_info.icon_image);
        userImageName = response.user_info.icon_image;

        userCodeText.text = response.user_info.user_code;

        // An unparsable or future login time gives an empty string here.
        lastLogin.text = GetLastLoginDate(response.user_info.last_login_datetime);
        greetingMessage.text = response.user_info.greeting_message;
        reachedStage.text = ActionDataMaster.getStageName(response.user_info.challenge_stage);
        // Kept for EditUserIcon, which passes it to the icon selection popup.
        reachedStageID = response.user_info.challenge_stage;//到達ステージIDを保存
        totalScore.text = response.total_score.ToString();
        beforeScore.text = response.weekly_score.ToString();

        //ranking_scoreが0ならランクは表示せずに"-"にする
        if (response.ranking_score == 0)
        {
            // A ranking_score of 0 is shown as "-" rather than as the weekly_rank value.
            pointRank.text = "-";
        }
        else
        {
            pointRank.text = response.weekly_rank.ToString();
        }

        // Another user's profile. The friend_kind integer is cast to FriendState. An unknown
        // number becomes an undefined enum value, which SetFriendImage and SetFriendState both
        // reject with a log.
        if (!myProfile)
        {
            //サーバーから返ってきた値をEnumに変換
            friendState = (FriendState)(int)Enum.ToObject(typeof(FriendState), response.friend_kind);

            //画像をセット
            SetFriendImage(friendState);

            // Editing controls and the LINE share button belong only to the player's own profile,
            // so they are hidden here.
            SnsButton.gameObject.SetActive(false);
            foreach (var profileEdit in profilEditButtons)
            {
                profileEdit.gameObject.SetActive(false);

            }
            // Disabling the icon's Button keeps EditUserIcon from being reached on someone else's
            // profile.
            userImage.gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            // Own profile: the friend state image, icon and the permit/refuse object are hidden,
            // and the edit controls are shown.
            friendStateImage.gameObject.SetActive(false);
            frienfStateIcon.gameObject.SetActive(false);
            friendStateTo.SetActive(false);
            SnsButton.gameObject.SetActive(true);

            foreach (var profileEdit in profilEditButtons)
            {
                profileEdit.gameObject.SetActive(true);

            }

            userImage.gameObject.GetComponent<Button>().interactable = true;
        }

        //表示を元に戻す
        GetComponent<CanvasGroup>().alpha = 1f;
    }

    /// <summary>
    /// int型の最終ログイン日を何年前だの、何日前だので返す
    /// </summary>
    /// <param name="lastLogin"></param>
    /// <returns></returns>
    string GetLastLoginDate(string lastLogin)
    {
        // Returns a coarse "time ago" label in whole units, checked from largest to smallest. For
        // example, 400 days gives 400/365 = "1年前", 45 days gives 45/30 = "1ヶ月前", and 5.7 days
        // gives "5日前".
        DateTime now;
        DateTime dt = new DateTime();//判定用
        string retString = string.Empty;
        // On a parse failure, retString stays empty and the label is blank.
        if (!DateTime.TryParse(lastLogin, out dt))
        {
            Debug.Log("ログイン日の型変換に失敗しました");
        }
        else
        {
            // Uses local time, so the parsed login time is compared as local time.
            now = DateTime.Now;
            TimeSpan ts = now - dt; //差

            double totalDay = ts.TotalDays;

            //364まではdouble型なので366以降はint型
            if (totalDay > 364)
            {
                retString = ((int)totalDay / 365) + "年前";
            }
            else if (totalDay > 29)
            {
                retString = ((int)totalDay / 30) + "ヶ月前";
            }
            else if ((int)totalDay > 0)
            {
                retString = ((int)totalDay) + "日前";
            }
            else if (totalDay > 0)
            {
                if((int)ts.TotalHours > 0)
                {
                    retString = ((int)ts.TotalHours) + "時間前";
                }
                else
                {
                    retString = "たった今";
                }

            }
            else
            {
                // A zero or negative difference, meaning a login time now or in the future, leaves
                // the string empty.
                Debug.Log("異常なログイン日データです");
            }
        }

        return retString;
    }


    /// <summary>
    /// 友人状態　友人、未申請　申請中　申請されている　の設定
    /// </summary>
    /// <param name="friendState"></param>
    void SetFriendImage(FriendState friendState)
    {
        // Picks the friend button sprite for the state. The name is also a label for the action
        // the button offers: request, remove, cancel, or permit.
        string imgPath = string.Empty;
        // Rejects any value outside the four enum members, such as an unknown friend_kind cast
        // from the server. It clears both sprites and leaves the current visibility as it was.
        if (friendState != FriendState.NOT_FRIEND)
        {
            if (friendState != FriendState.FRIEND)
            {
                if (friendState != FriendState.APPLICATION)
                {
                    if (friendState != FriendState.ACCEPTING)
                    {
                        friendStateImage.sprite = null;
                        frienfStateIcon.sprite = null;
                        Debug.Log("不正な友達状態です。");
                        return;
                    }
                }
            }
        }

        switch (friendState)
        { 
            case FriendState.NOT_FRIEND:
                imgPath = "RequestFriendState";//申請する
                frienfStateIcon.gameObject.SetActive(false);
                break;
            case FriendState.FRIEND:
                imgPath = "BreachFriendState";//解除する
                // The extra friend icon is shown only while the two users are friends.
                frienfStateIcon.gameObject.SetActive(true);    
                break;
            case FriendState.APPLICATION:
                imgPath = "CancelFriendState";//取り消す
                frienfStateIcon.gameObject.SetActive(false);
                break;
            case FriendState.ACCEPTING:
                imgPath = "PermitFriendState";//承認する
                frienfStateIcon.gameObject.SetActive(false);
                break;
        }

        // A received request has no single-image button. The friendStateTo object is shown
        // instead, and its buttons call PermitFriend and RefuseFriend.
        if (imgPath == "PermitFriendState") 
        {
            friendStateImage.gameObject.SetActive(false);
            friendStateTo.SetActive(true);
        }
        else
        {
            // Every other state loads its sprite from Scenes/Menu/Popup by name and hides
            // friendStateTo.
            friendStateImage.sprite = Resources.Load<Sprite>("Scenes/Menu/Popup/" + imgPath);
            friendStateImage.gameObject.SetActive(true);
            friendStateTo.SetActive(false);
        }
    }

    /// <summary>
    /// Loads the icon sprite by name from Common/Image/Icon and assigns it to userImage before
    /// returning it. SetLocalData loads header icons from the same folder.
    /// </summary>
    Sprite GetMySpirite(string imageName)
    {
        Sprite sprite = Resources.Load<Sprite>("Common/Image/Icon/" + imageName);
        userImage.sprite = sprite;
        return sprite;
    }
    


    /// <summary>
    /// プロフィールポップアップを閉じる
    /// </summary>
    public void CloseProfilePopup()
    {
        //編集していればランキングを更新する
        GameObject rankingPopup = GameObject.Find("RankingPopupView(Clone)");
        // A ranking popup is looked up by its clone name. If any profile, friend or greeting
        // change was saved while this popup was open, the ranking list is refreshed.
        if (editFlag && rankingPopup != null)
        {
            rankingPopup.GetComponent<NewRankingManager>().SetEdtiRanking();
        }

        // Only when no ranking popup remains is the sub-window flag cleared, undoing what Start
        // set. With a ranking popup still open, the flag stays on for it.
        if (rankingPopup == null)
        {
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        }

        // Destroys this popup. The error paths in callback also end here.
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// 　プロフィール編集：ユーザーアイコン編集　ボタン
    /// </summary>
    public void EditUserIcon()
    {
        //とりあえずログ
        Debug.Log(string.Empty + m_UserIcon);
        //アイコン選択ポップアップを開く
        m_UserIcon.GetComponent<IconSelectPopupView>().showPopUp(reachedStageID, userImage, RegistUserIcon);
    }

    /// <summary>
    /// Callback passed to the icon selection popup. It reads the chosen icon from the scene object
    /// "EditPopup_Icon" and saves the icon's sprite name as the new icon id.
    /// </summary>
    public void RegistUserIcon()
    {
        GameObject iconSelectGameObj = GameObject.Find("EditPopup_Icon");
        IconSelect iconSelect = iconSelectGameObj.GetComponent<IconSelect>();
        // Only the missing component is checked. The lookup of "EditPopup_Icon" above is assumed
        // to succeed.
        if (iconSelect == null) {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }

        //選択アイコン取得
        UnityEngine.UI.Image iconImage = iconSelect.GetCurrentIcon();
        
        if (iconImage == null)
        {
            Debug.LogError("選択不可画像または何らかのエラー");
            return;
        }

        // Choosing the sprite already shown does nothing, so no request is posted and editFlag
        // stays unchanged.
        if (iconImage.sprite == userImage.sprite)
        {
            Debug.Log("同じ画像です。");
            return;
        }

        //入力文字列を取得
        Sprite inputSprite = iconSelect.GetCurrentIcon().sprite;
        // The sprite's asset name becomes icon_image. SetLocalData and GetMySpirite load icons by
        // this name, so it has to match a file in Common/Image/Icon.
        string inputName = inputSprite.name;
        // Saved locally as well, so that the header icon changes. The current name and greeting
        // are sent unchanged.
        save(true, userName.text, inputName, greetingMessage.text);
        userImage.sprite = inputSprite;
        userImageName = inputName;
    }

    /// <summary>
    /// 　プロフィール編集：ユーザー名編集　ボタン
    /// </summary>
    public void EditUserName()
    {
        //とりあえずログ
        Debug.Log(string.Empty + m_editNameObject);

        //ユーザー名編集ポップアップを開く
        PopUpConfig popup = new PopUpConfig(m_editNameObject);
        // The edit popup only collects text. Pressing the confirm button leads to
        // ConfirmationName, which validates the text and asks once more before RegistName saves.
        popup.addButton(new PopupButtonConfig("決定", ConfirmationName, ButtonSeKind.Yes));
        popup.addButton(new PopupButtonConfig("戻る", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popup);
    }

    public void ConfirmationName()
    {
        // The name input is found through the instantiated edit popup's clone name and its child
        // "InputFieldName".
        GameObject inputNameGameObj = GameObject.Find("EditPopup(Clone)");
        m_editInputField = inputNameGameObj.transform.FindChild("InputFieldName").GetComponent<UnityEngine.UI.InputField>();

        //禁止文字が含まれていないかフラグ
        bool forbiddenFlag = false;

        if (m_editInputField == null)
        {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }
        else
        {
            //入力文字列を取得
            inputName = m_editInputField.text;

            //禁止文字削除
            inputName = characterCodeCls.CheckCharacterCode(inputName, out forbiddenFlag);

            //文字列が空
            if (string.IsNullOrEmpty(inputName))
            {
                InfomationPopUp("ユーザ名を入力してください。");
                return;
            }

            //ポップアップ生成
            string tMessage = string.Empty;

            //判定
            if (forbiddenFlag)
            {
                // Nothing was removed, so the confirmation shows the name without the note about
                // removed characters.
                tMessage = "ユーザー名を「" + inputName + "」に変更します。\nよろしいですか？";
            }
            else
            {
                // Characters were removed, so the message warns about it and shows the stripped
                // name that will be saved.
                tMessage = "※使用できない文字や記号、空白は取り除かれます。\n\nユーザー名を「" + inputName + "」に変更します。\nよろしいですか？";
            }
            Debug.Log("ユーザー名：" + inputName);

            //確認用ポップアップ
            PopUpConfig popup = new PopUpConfig(tMessage);
            // "はい" calls RegistName, which checks the length and then saves.
            popup.addButton(new PopupButtonConfig("はい", RegistName, ButtonSeKind.Yes));
            popup.addButton(new PopupButtonConfig("キャンセル", null, ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popup);
        }
    }

    /// <summary>
    /// 　プロフィール編集：ユーザー名編集(確定画面)　ボタン
    /// </summary>
    public void RegistName()
    {
        // ConfirmationName already rejects empty names; the 10-character limit is checked only
        // here, after the player confirms, and a too-long name is reported to the player.
        if (string.IsNullOrEmpty(inputName))
        {
            // Reached only if inputName has become empty since confirmation. Nothing is saved in
            // that case.
            Debug.Log("ユーザ名を入力してください");
        }
        else if (inputName.Length > 10)
        {
            Debug.Log("ユーザ名は10文字までです");
            InfomationPopUp("ユーザ名は10文字までです。");
        }
        else
        {
            // The name is saved locally as well as on the server, so the header name updates. The
            // current icon and greeting are sent unchanged.
            save(true, inputName, userImageName, greetingMessage.text);
            userName.text = inputName;
        }
    }

    /// <summary>
    /// Posts all three profile fields together, so callers pass the current values of the fields
    /// they are not changing. The localSave argument is true for name and icon edits, which also
    /// update the header, and false for the greeting.
    /// </summary>
    void save(bool localSave, string inputName, string userImageName, string greetingMessage)
    {
        //ローカルデータの保存
        if (localSave) {
            SetLocalData(inputName, userImageName);
        }
        // The server response is ignored, as CallbackCommunication is empty. The local data and
        // display are updated whether or not the post succeeds.
        PostUserData(inputName, userImageName, greetingMessage);
        //情報を編集したためフラグにセット
        editFlag = true;
    }

    /// <summary>
    /// 一言メッセージ編集ポップアップ押下処理
    /// </summary>
    public void EditGreetingMessage()
    {
        //とりあえずログ
        Debug.Log(string.Empty + m_editGreetingMessage);

        //一言メッセージ編集ポップアップを開く
        PopUpConfig popup = new PopUpConfig(m_editGreetingMessage);
        // The confirm button goes directly to RegistGreetingMessage, with no second confirmation
        // as for the name.
        popup.addButton(new PopupButtonConfig("決定", RegistGreetingMessage, ButtonSeKind.Yes));
        popup.addButton(new PopupButtonConfig("戻る", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popup);
    }

    /// <summary>
    /// 一言メッセージ（保存）
    /// </summary>
    void RegistGreetingMessage()
    {
        //ローカル戻り値
        string tMessage;

        // The greeting input is found through the clone name of the greeting edit popup and its
        // child "InputField".
        GameObject inputGreetingGameObj = GameObject.Find("EditPopupGreetingMessage(Clone)");
        m_editInputField = inputGreetingGameObj.transform.FindChild("InputField").GetComponent<UnityEngine.UI.InputField>();

        bool forbiddenFlag = false;

        if (m_editInputField == null)
        {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }

        // The text is stripped of forbidden characters before its length is checked. A
        // 35-character input that loses 4 characters is accepted at 31.
        tMessage = m_editInputField.text;

        //禁止文字削除
        tMessage = characterCodeCls.CheckCharacterCode(tMessage, out forbiddenFlag);

        //文字数制限
        if (tMessage.Length > 32)
        {
            InfomationPopUp("一言は最大32文字まで入力可能です。");
            return;
        }

        //禁止文字のない場合
        if (forbiddenFlag)
        {
            // The greeting is not kept in local save data, so localSave is false. The name and
            // icon are sent unchanged.
            save(false, userName.text, userImageName, tMessage);
            greetingMessage.text = tMessage;
        }
        else
        {
            InfomationPopUp("使用禁止文字が含まれています。");
        }
    }


    /// <summary>
    /// ユーザプロフィール変更　情報送信　処理。
    /// </summary>
    /// <param name="userName"></param>
    private void PostUserData(string userName, string iconName, string greetingMsg)
    {
        // Sends user_name, icon_image and greeting_message in one request. All three are required
        // by the way save calls it.
        ProfileSet Profile_request = new ProfileSet();

        Profile_request.SetRequest("user_name", userName);
        Profile_request.SetRequest("icon_image", iconName);
        Profile_request.SetRequest("greeting_message", greetingMsg);

        this.PostWebRequest<ProfileSet.Response>(Profile_request, CallbackCommunication);
    }

    /// <summary>
    /// 通信コールバック
    /// </summary>
    /// <param name="res"></param>
    void CallbackCommunication(ProfileSet.Response res)
    {
        //特になにもしない
    }

    /// <summary>
    /// ローカルにユーザーデータ保存との、ユーザー名、アイコン　名で、表示を変更する
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="iconId"></param>
    void SetLocalData(string userName, string iconId)
    {
        //ローカルの保存値の更新(初期化)
        LocalSaveManager.GetData<LocalSaveUser>().UserName = userName;
        // Both values are written to LocalSaveUser before a single Save call persists them.
        LocalSaveManager.GetData<LocalSaveUser>().IconId = iconId;
        LocalSaveManager.Save();

        //保存した値
        HeaderController header = GameObject.Find("Header").GetComponent<HeaderController>();
        //ユーザー名表示変更
        header.nameTextObject.GetComponent<Text>().text = userName;
        //アイコン表示変更
        Sprite sprite = Resources.Load<Sprite>("Common/Image/Icon/" + iconId);
        // Updates the header through the scene object "Header". The icon is loaded from the same
        // folder as in GetMySpirite.
        header.IconImageObject.GetComponent<Image>().sprite = sprite;
    }


    #region フレンド状態確認

    /// <summary>
    /// フレンドの申請状況を変更する(UI操作)
    /// </summary>
    public void SetFriendState()
    {
        // Rejects undefined enum values, such as an unknown friend_kind from the server, before
        // the switch.
        if (friendState != FriendState.NOT_FRIEND && friendState != FriendState.FRIEND && friendState != FriendState.APPLICATION && friendState != FriendState.ACCEPTING)
        {
            Debug.Log("不正な友達状態です。");
            return;
        }

        switch (friendState)
        {
            // Each case first asks for confirmation. The API call runs only when the player
            // presses "はい".
            case FriendState.NOT_FRIEND:
                //申請ポップアップ出してAPIコールバックFriendRequestへ　
                OpenYesNoPopUp("友達申請をします。\nよろしいですか？", FriendRequest, null);
                break;
            case FriendState.FRIEND:
                //友達解除ポップアップ出してAPIコールバックFriendBreachへ
                OpenYesNoPopUp("友達を解除します。\nよろしいですか？", FriendBreach, null);
                break;
            case FriendState.APPLICATION:
                //申請キャンセルポップアップ出してAPIコールバックFriendRequest_Cancelへ
                OpenYesNoPopUp("友達申請を解除します。\nよろしいですか？", FriendCancelRequest, null);
                break;
            // Nothing happens here for a received request. That state uses the separate permit and
            // refuse buttons instead.
            case FriendState.ACCEPTING:
                //Permit,Refuseボタンを使用
                break;
        }
    }

    /// <summary>
    /// フレンド申請
    /// </summary>
    public void FriendRequest()
    {
        // The target of every friend request is the user code shown in the popup, which the
        // profile callback filled from the response.
        RequestApiData request = new RequestApiData();
        request.setUserCode(userCodeText.text);
        this.PostWebRequest<RequestApiData.Response>(request, CallBackRequest);
    }

    public void CallBackRequest(RequestApiData.Response res)
    {
        // On success the state becomes "request sent", and the button switches to cancel.
        FriendStateChange(FriendState.APPLICATION, "友達申請を送りました。", res.bl_result, res.error_cd, res.ment_message);
    }

    /// <summary>
    /// 友達解除
    /// </summary>
    public void FriendBreach()
    {
        BreachAPIData request = new BreachAPIData();
        request.setUserCode(userCodeText.text);
        this.PostWebRequest<BreachAPIData.Response>(request, CallBackBreach);
    }

    public void CallBackBreach(BreachAPIData.Response res)
    {
        // On success the state becomes "not friends", and the button switches to request.
        FriendStateChange(FriendState.NOT_FRIEND, "友達状態を解除しました。", res.bl_result, res.error_cd, res.ment_message);
    }

    /// <summary>
    /// 申請キャンセル
    /// </summary>
    public void FriendCancelRequest()
    {
        RequestCancelApiData request = new RequestCancelApiData();
        request.setUserCode(userCodeText.text);
        this.PostWebRequest<RequestCancelApiData.Response>(request, CallBackCancelRequest);
    }

    public void CallBackCancelRequest(RequestCancelApiData.Response res)
    {
        // Runs before the result is checked, so the entry is removed from the request list even
        // when bl_result is false.
        UpdateFriendRequest_Cancel();
        FriendStateChange(FriendState.NOT_FRIEND, "友達申請を取り消しました。", res.bl_result, res.error_cd, res.ment_message);
    }

    /// <summary>
    /// 友達を承認
    /// </summary>
    public void PermitFriend()
    {
        // Called from a button inside friendStateTo, which is shown only for a received request.
        OpenYesNoPopUp("申請を承認します。\nよろしいですか？", PermitRequest, null);
    }

    public void PermitRequest()
    {
        ApprovalApiData request = new ApprovalApiData();
        request.setUserCode(userCodeText.text);
        this.PostWebRequest<ApprovalApiData.Response>(request, CallBackPermit);
    }

    public void CallBackPermit(ApprovalApiData.Response res)
    {
        // Runs before the result is checked, so the notice entry is removed even if the approval
        // failed.
        UpdateFriendNoticeCount();
        FriendStateChange(FriendState.FRIEND, "友達申請を承諾しました。", res.bl_result, res.error_cd, res.ment_message);
    }

    /// <summary>
    /// 申請拒否
    /// </summary>
    public void RefuseFriend()
    {
        OpenYesNoPopUp("申請を拒否します。\nよろしいですか？", RefuseRequest, null);
    }

    public void RefuseRequest()
    {
        RejectionApiData request = new RejectionApiData();
        request.setUserCode(userCodeText.text);
        this.PostWebRequest<RejectionApiData.Response>(request, CallBackRefuse);
    }

    public void CallBackRefuse(RejectionApiData.Response res)
    {
        // As in CallBackPermit, the notice list is updated regardless of bl_result.
        UpdateFriendNoticeCount();
        FriendStateChange(FriendState.NOT_FRIEND, "友達申請を拒否しました。", res.bl_result, res.error_cd, res.ment_message);
    }


    /// <summary>
    /// フレンド状態の変更（各API操作後）
    /// </summary>
    /// <param name="nextState"></param>
    private void FriendStateChange(FriendState nextState, string text, bool resist, string errCode, string mentMsg)
    {
        if (resist)
        {
            Debug.Log("フレンド状態変更：" + nextState);

            //お知らせ更新に変更を加えるため、フラグを立たせる
            editFlag = true;

            //受け取ったリストの場合のみUI操作
            friendState = nextState;
            SetFriendImage(nextState);

            //ポップアップ生成
            PopUpConfig result = null;
            result = new PopUpConfig(text);
            result.addButton(new PopupButtonConfig("閉じる", null, ButtonSeKind.Yes));
            PopUpMenu.ShowPopUp(result);
        }
        else
        {
            // A non-empty maintenance message is logged in preference to the error code.
            if (mentMsg != string.Empty)
            {
                Debug.Log("メンテナンス中です。 " + mentMsg);
            }
            else
            {
                Debug.LogError("通信に失敗しました。" + errCode);
            }
        }
    }

    /// <summary>
    /// お知らせ表示数　更新処理
    /// </summary>
    private void UpdateFriendNoticeCount()
    {
        //ポップアップ検索
        GameObject result = null;
        //リスト数保存
        int listCount = 0;

        // The notice list is changed only while the friend request popup exists at this path.
        // Otherwise the method returns without changing anything.
        result = GameObject.Find("Canvas/UIManager/FriendRequest");

        //友達お知らせが開いていない
        if (result == null)
        {
            return;
        }
        
        //お知らせリストのコピー
        List<FriendNoticeBase> tList = FarmAPIManager.friendNoticeList;
        listCount = tList.Count;

        //お知らせリストからユーザーコードから、PopUpに「お知らせ」されているものを削除
        for (int i = 0; i < listCount; i++)
        {
            // Removes only the first entry whose user code matches, at the same index in both
            // lists. The two lists are therefore kept index-aligned. Breaking right after RemoveAt
            // keeps the loop from using the shortened list.
            if (tList[i].user_code == userCodeText.text)
            {
                FarmAPIManager.friendNoticeList.RemoveAt(i);
                FarmAPIManager.NoticeLastLoginDateTextList.RemoveAt(i);
                break;
            }
        }

        // Tells the open friend request popup to redraw its counter after the removal.
        result.GetComponent<FriendRequestPopUpView>().UpdateFriendNoticeCounter();
    }

    /// <summary>
    /// 申請キャンセルした時に、申請を取り消しているから申請一覧から削除
    /// </summary>
    private void UpdateFriendRequest_Cancel()
    {
        //ポップアップ検索
        GameObject result = null;
        //リスト数保存
        int listCount = 0;

        // As in UpdateFriendNoticeCount, the list is changed only while the friend request popup
        // exists.
        result = GameObject.Find("Canvas/UIManager/FriendRequest");

        //友達お知らせが開いていない
        if (result == null)
        {
            return;
        }
        
        //お知らせリストのコピー
        List<FriendRequestBase> tList = FarmAPIManager.friendRequestList;
        listCount = tList.Count;

        //お知らせリストからユーザーコードから、PopUpに「お知らせ」されているものを削除
        for (int i = 0; i < listCount; i++)
        {
            if (tList[i].user_code == userCodeText.text)
            {
                // Removes the matching entry from the request list and its parallel login-time
                // list at the same index. No counter is refreshed here.
                FarmAPIManager.friendRequestList.RemoveAt(i);
                FarmAPIManager.RequestLastLoginDateTextList.RemoveAt(i);
                break;
            }
        }
    }

    #endregion
    
    /// <summary>
    /// LINE投稿ボタン
    /// </summary>
    public void OnClickLine()
    {
        // Sharing is skipped in the editor and reported to the player.
        if (!Application.isEditor)
        {
            Debug.Log("LINE文章投稿開始");
            SNSContentBase snsContentBase = new SNSContentBase();

            // The message is two texts from TextDataMaster around the share URL, followed by this
            // profile's user ID. The shown code is always the player's own, because the button
            // appears only on the own profile.
            string result = TextDataMaster.GetText().menu_sns_line_text01 + "\n" + TextDataMaster.GetText().menu_sns_line_url + "\n\n" + TextDataMaster.GetText().menu_sns_line_text02 + "\nユーザーID：" + userCodeText.text;
            //投稿文章＋リンク + 投稿ID　でセッティング
            snsContentBase.SetLineMessageContent(result);
            // Share runs as a coroutine on this popup and reports its outcome to callbackResult.
            StartCoroutine(SNSConnector.Share(snsContentBase, callbackResult));
        } 
        else 
        {
            InfomationPopUp("エディタでLINE投稿はできません。");
        }
    }

    /// <summary>
    /// SNS投稿結果をハンドリング
    /// </summary>
    /// <param name="result"></param>
    public void callbackResult(SNSConnector.SNS_RESULT result)
    {
        // The flags are checked in order. Only the missing-app and error outcomes show a popup to
        // the player; success and cancel are only logged.
        if (result.successful) 
        {
            Debug.Log("シェア完了！！");
        }
        else if (result.cancelled)
        {
            Debug.Log("SNS投稿キャンセル・・・");
        }
        else if (result.noApplication)
        {
            Debug.Log("SNSアプリがインストールされていません。");
            InfomationPopUp("アプリがインストルされていないため、投稿することができません。");
        }
        else if (result.error) 
        {
            Debug.LogError("SNS投稿で予期せぬエラーが発生しました。");
            //投稿できませんでした系のポップアップ
            InfomationPopUp("SNS投稿に失敗しました。");
        }
    }

    /// <summary>
    /// YESかNOのポップアップ開く
    /// </summary>
    /// <param name="yesAction"></param>
    /// <param name="noAction"></param>
    private void OpenYesNoPopUp(string mainText, UnityEngine.Events.UnityAction yesAction, UnityEngine.Events.UnityAction noAction)
    {
        // Builds a two-button confirmation. Callers here pass null for noAction, so "いいえ" only
        // does what PopUpMenu does for any button.
        PopUpConfig popUp = null;
        popUp = new PopUpConfig(mainText);
        popUp.addButton(new PopupButtonConfig("はい", yesAction, ButtonSeKind.Yes));
        popUp.addButton(new PopupButtonConfig("いいえ", noAction, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUp);
    }
}
