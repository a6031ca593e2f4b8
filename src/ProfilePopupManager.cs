/*
 * Shows a profile popup. ShowPopUp instantiates the prefab and initializes it. Start hides it,
 * blocks other sub-windows and posts a ProfileAPIData request, and callback then either closes the
 * popup or fills the labels and makes it visible. The name and greeting editors open input popups
 * whose confirm buttons read the typed text, and the icon editor opens an icon selector. Each
 * accepted edit goes through save_All, which posts name, icon and greeting to the server and, for
 * name and icon edits, also updates the local save and the header.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePopupManager : PopUpMenu
{
    [SpaceAttribute(10)]
    [SerializeField]
    private Text userName;
    [SerializeField]
    public Image userImage;
    /// <summary>
    /// Set by callback and by RegistUserIcon. Every save resends it so the icon is kept when only
    /// the name or the greeting changes.
    /// </summary>
    private string userImageName;
    [SerializeField]
    private Text userCode;

    private static string selectUserCode;

    [SerializeField]
    private Text lastLogin;
    [SerializeField]
    private Text greetingMessage;

    [SerializeField]
    private Text reachedStage;
    /// <summary>
    /// Filled in callback, and EditUserIcon passes it to the icon selector, so it has no stage from
    /// the reply until callback has run.
    /// </summary>
    public string reachedStageID;
    [SerializeField]
    private Text totalScore;
    [SerializeField]
    private Text beforeScore;
    [SerializeField]
    private Text pointRank;

    [SerializeField]
    private Button[] profilEditButtons;

    public GameObject m_editNameObject;
    public GameObject m_editGreetingMessage;
    public GameObject m_UserIcon;

    /// <summary>
    /// Shared by ConfirmationName and RegistGreetingMessage. Each of them looks up its own field in
    /// the popup it opened.
    /// </summary>
    private InputField m_editInputField;

    /// <summary>
    /// Holds the trimmed name between ConfirmationName and RegistName, because the confirmation
    /// button's handler takes no arguments.
    /// </summary>
    private string inputName;

    //データを変更したかどうかの確認フラグ(trueは変更有り)
    private bool editFlag;

    /// <summary>
    /// ProfileManager turns the integer 3 into this enum with Enum.ToObject, which selects
    /// ACCEPTING.
    /// </summary>
    public enum FriendState
    {
        NOT_FRIEND = 0,  //まだ友達ではない
        FRIEND = 1,      //すでに友達だ
        APPLICATION = 2, //申請している
        ACCEPTING = 3    //送られてきている(承諾待ち)
    }

    /// <summary>
    /// プロフィールポップアップの生成
    /// </summary>
    public static void ShowPopUp()
    {
        // Init with an empty-message config runs right after instantiation, before Unity calls
        // Start on the new object.
        GameObject popupObject = Instantiate<GameObject>(Resources.Load<GameObject>("Scenes/Menu/Profile/ProfilePopupView"));
        ProfilePopupManager manager = popupObject.GetComponent<ProfilePopupManager>();
        PopUpConfig config = new PopUpConfig(string.Empty);
        manager.Init(config);
    }

    // Use this for initialization
    void Start()
    {
        //ポップアップメニュー表示中は、他SubWindowを開かせないようにする
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);

        //プロフィール作成処理まで非表示
        gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;

        ProfileAPIData api = new ProfileAPIData();
        Debug.Log(selectUserCode+"   "+LocalSaveManager.GetData<LocalSaveUser>().UserCode);
        // The reply goes to callback, the only place where the hidden popup is shown again or
        // closed.
        sceneCommon.PostWebRequest<ProfileAPIData.Response>(
        api,
        callback);

    }

    //コールバック
    public void callback(ProfileAPIData.Response response )
    {

        Debug.Log("コールバック！！友人プロフ");

        //ユーザーIDが存在しなかった場合
        if ( response.error_cd != string.Empty )
        {
            Debug.Log("ユーザIDが存在しません！！");
            CloseProfilePopup();
        }
        //ユーザの状態が健全"0"以外だったら、そのユーザは凍結されている(0は健全,1以上はサーバーエラー,500以上はクライアントのエラー)
        else if (response.user_info.status != 0)
        {
            Debug.Log("そのユーザは存在しません");
            CloseProfilePopup();
        }
        else
        {

            userName.text = response.user_info.user_name;

            userImage.sprite = GetMySpirite(response.user_info.icon_image);
            // The name is kept so that later saves resend the same icon.
            userImageName = response.user_info.icon_image;

            userCode.text = response.user_info.user_code;
            lastLogin.text = GetLastLoginDate(response.user_info.last_login_datetime);
            greetingMessage.text = response.user_info.greeting_message;

            reachedStage.text = ActionDataMaster.getStageName(response.user_info.challenge_stage); 
            reachedStageID = response.user_info.challenge_stage; 
            totalScore.text = response.total_score.ToString();
            beforeScore.text = response.weekly_score.ToString();
            // A weekly score of 0 shows "-" instead of the rank, even if weekly_rank holds a
            // number such as 12.
            if (response.weekly_score == 0)
            {
                pointRank.text = "-";
            }
            else 
            {
                pointRank.text = response.weekly_rank.ToString();
            }

            //ポップアップ内容配置
            gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
        }

    }


    /// <summary>
    /// ラストログインの取得
    /// </summary>
    private string GetLastLoginDate(string lastLogin)
    {

        // Uses the same thresholds as ProfileManager.GetLastLogin but without the "最終ログイン:"
        // prefix. For example, 45 days gives 45 / 30 = 1, shown as "1ヶ月前", while a parse failure
        // or a future time returns an empty string.
        System.DateTime lastlogin_time = new System.DateTime();
        string Message = string.Empty;

        //日付の型変換
        if (System.DateTime.TryParse(lastLogin, out lastlogin_time) == false)
        {
            Debug.Log("ログイン日の型変換に失敗しました");
        }
        else 
        {
            System.TimeSpan isElapsedTime = System.DateTime.Now - lastlogin_time;  //経過した時間
            double isElapsedDay = isElapsedTime.TotalDays;  //経過した日数
            if (isElapsedDay > 364)
            {
                Message = (int)isElapsedDay / 365 + "年前";
            }
            else if (isElapsedDay > 29)
            {
                Message = (int)isElapsedDay / 30 + "ヶ月前";
            }
            else if ((int)isElapsedDay > 0)
            {
                Message = (int)isElapsedDay + "日前";
            }
            else if (isElapsedDay > 0)
            {
                if ( (int)isElapsedTime.TotalHours > 0)
                {
                    Message = (int)isElapsedTime.TotalHours + "時間前";
                }else 
                {
                    Message = "たった今";
                }
            }
            else
            {
                Debug.Log("異常なログイン日データです");
            }
        }
        return Message;
    }

    private Sprite GetMySpirite(string imageName)
    {
        // Resources.Load returns null when no sprite exists at that path. Whatever is loaded,
        // including null, becomes the image and is returned.
        Sprite load_image = Resources.Load<Sprite>("Common/Image/Icon/" + imageName);


        if (load_image == null)
        {
            userImage.sprite = load_image;
        }else {
            userImage.sprite = load_image;
        }
        return load_image;
    }

    //プロフィールポップアップ処理の終わり
    public void CloseProfilePopup()
    {
        // Clears the flag that Start set so other sub-windows can open again, then calls onClose.
        sceneCommon.SetSubWindowActiveFlag(false);
        onClose();
    }


//以下、プロフィール変更するやつ------------

    public void EditUserIcon()
    {

        Debug.Log(string.Empty + m_UserIcon);

        // Passes the stage id, the current image and RegistUserIcon to the selector popup.
        m_UserIcon.GetComponent<IconSelectPopupView>().showPopUp(reachedStageID, userImage, RegistUserIcon);
    }


    public void RegistUserIcon()
    {

        GameObject bufobj = GameObject.Find("EditPopup_Icon");
        IconSelect isel = bufobj.GetComponent<IconSelect>();

        if (isel == null)
        {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }

        Image ChkImg = isel.GetCurrentIcon();
        if (ChkImg == null)
        {
            Debug.LogError("選択不可画像または何らかのエラー");
            return;
        }


        //現在のアイコンと同じだったら戻る
        if (ChkImg.sprite == userImage.sprite)
        {
            Debug.Log("同じ画像です。");
            return;
        }

        Sprite tmpsprite = isel.GetCurrentIcon().sprite;
        string tmpName = tmpsprite.name;

        // localSave is true here, so the local save and the header take tmpName before the popup
        // image changes.
        save_All(true, userName.text, tmpName, greetingMessage.text);
        userImage.sprite = tmpsprite;
        userImageName = tmpName;
    }

    public void EditUserName()
    {
        Debug.Log(string.Empty + m_editNameObject);
        PopUpConfig EditName = new PopUpConfig(m_editNameObject, null);

        //決定ボタンの作成
        EditName.addButton(new PopupButtonConfig("決定", ConfirmationName));

        //戻るボタンの作成
        EditName.addButton(new PopupButtonConfig("戻る", null));

        ShowPopUp(EditName);
    }

    public void ConfirmationName()
    {
        GameObject bufobj = GameObject.Find("EditPopup(Clone)");
        // Looks up the popup by its instantiated name and reads its child InputFieldName.
        m_editInputField = bufobj.transform.FindChild("InputFieldName").GetComponent<InputField>();
        if (m_editInputField == null)
        {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }

        inputName = m_editInputField.text.Trim();

        // Empty or whitespace-only input returns without any message or confirmation popup.
        if (inputName == string.Empty)
        {
            return;
        }

        Debug.Log("ユーザー名：" + inputName);

        PopUpConfig confirmation = new PopUpConfig("入力名「" + inputName + "」\nよろしいですか？", null);

        //決定ボタンの作成
        confirmation.addButton(new PopupButtonConfig("はい", RegistName));

        //戻るボタンの作成
        confirmation.addButton(new PopupButtonConfig("キャンセル", null));

        ShowPopUp(confirmation);
    }

    public void RegistName()
    {
        if (string.IsNullOrEmpty(inputName))
        {
            Debug.Log("ユーザ名を入力してください");
            return;
        }

        // The 10-character limit applies to the trimmed name and is checked only here, after はい is
        // pressed. An 11-character name therefore passes the confirmation dialog and is then only
        // logged.
        if (inputName.Length > 10)
        {
            Debug.Log("ユーザ名は10文字までです");
            return;
        }

        save_All(true, inputName, userImageName, greetingMessage.text);
        userName.text = inputName;
    }


    private void save_All(bool localSave, string inputName, string userImageName, string greetingMessage)
    {
        // Name and icon edits pass true, while greeting edits pass false, since SetLocalData
        // stores only the name and the icon.
        if (localSave)
        {
            //ローカルデータの更新
            SetLocalData(inputName, userImageName);
        }

        //入力情報の保存、サーバーへの通信
        PostUserData(inputName, userImageName, greetingMessage);
        // Set as soon as the request is posted, because CallbackCommunication does nothing with
        // the reply.
        editFlag = true;
    }


    public void EditGreetingMessage()
    {
        Debug.Log(string.Empty + m_editGreetingMessage);
        PopUpConfig EditName = new PopUpConfig(m_editGreetingMessage, null);

        //決定ボタンの作成
        EditName.addButton(new PopupButtonConfig("決定", RegistGreetingMessage));

        //戻るボタンの作成
        EditName.addButton(new PopupButtonConfig("戻る", null));

        ShowPopUp(EditName);
    }

    private void RegistGreetingMessage()
    {
        GameObject bufobj = GameObject.Find("EditPopupGreetingMessage(Clone)");
        m_editInputField = bufobj.transform.FindChild("InputField").GetComponent<InputField>();

        string changedGreetingMessage;

        changedGreetingMessage = m_editInputField.text.Trim();

        if (string.IsNullOrEmpty(changedGreetingMessage))
        {
            Debug.Log("一言を入力してください");
            return;
        }

        // The limit counts characters of the trimmed text: 32 passes, and 33 is logged and
        // rejected.
        if (changedGreetingMessage.Length > 32)
        {
            Debug.Log("一言は32文字までです");
            return;
        }

        save_All(false, userName.text, userImageName, changedGreetingMessage);
        // The label changes right after the post, without waiting for the server reply.
        greetingMessage.text = changedGreetingMessage;
    }


    /// <summary>
    /// ユーザ個別管理テーブルのユーザーデータをサーバーに送信して更新
    /// </summary>
    private void PostUserData(string userName, string iconName, string greetingMsg)
    {
        // All three fields are sent every time, so the server receives the whole profile even when
        // only one of them changed.
        ProfileSet profile = new ProfileSet();

        //入力情報の保存
        profile.SetRequest("user_name", userName);
        profile.SetRequest("icon_image", iconName);
        profile.SetRequest("greeting_message", greetingMsg);

        //サーバーへの送信処理
        sceneCommon.PostWebRequest<ProfileSet.Response>(profile, CallbackCommunication);
    }

    private void CallbackCommunication(ProfileSet.Response res)
    {
        //ここで特に何もしない
    }

    //情報ローカル保存
    private void SetLocalData(string userName, string iconId)
    {

        //情報を保存
        LocalSaveManager.GetData<LocalSaveUser>().UserName = userName;
        LocalSaveManager.GetData<LocalSaveUser>().IconId = iconId;
        // Save runs after both fields are set, so the name and the icon are written together.
        LocalSaveManager.Save();

        //ヘッダーのデータの書き換え
        HeaderController hc = GameObject.Find("Header").GetComponent<HeaderController>();
        hc.nameTextObject.GetComponent<Text>().text = userName;
        //tag検索でインスタンスを取得すると、プレファブタグがついたオブジェクト一覧がとれてしまうので、プレハブからではなく
        //スクリプトからアタッチされている実体のオブジェクトを取得。
        //一応、面倒になるのでペアレント変更対応しない

        Sprite sp = Resources.Load<Sprite>("Common/Image/Icon/" + iconId);
        // Uses the same Common/Image/Icon folder as GetMySpirite, so the header shows the same
        // sprite as the popup.
        hc.IconImageObject.GetComponent<Image>().sprite = sp;
    }
}
