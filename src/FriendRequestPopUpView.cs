/*
 * Drives a friend-request window in Unity: it fades in a pop-up built from a prefab, fills a
 * scroll list with one bar per entry of the selected tab, and lets the player approve, deny or
 * cancel entries through confirmation pop-ups. The entries live in static lists on FarmAPIManager,
 * each paired with a parallel list of "last login" texts; both lists must stay the same length and
 * in the same order, because bars and handlers address them by one shared index. Tab switches and
 * every approve/deny/cancel destroy all bars and rebuild them from those lists. The index of the
 * bar last clicked is kept in buttonNum between the first click and the "yes" callback, and a
 * badge on this object shows how many notice entries remain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FriendRequestPopUpView : MonoBehaviour
{
    private GameObject friendRequestPopUpView;
    /// <summary>
    /// Bars currently shown in the pop-up. Element i displays list entry i of the active tab, so
    /// ChangeFriendTab can destroy exactly these before building new ones.
    /// </summary>
    private GameObject[] friendRequestBar;
    private GameObject friendRequestPopUpViewPrefab;
    private GameObject friendRequestBarPrefab;
    /// <summary>
    /// Starts as NONE, the enum's first member, until OpenFriendList sets it. OnClickCharaIcon and
    /// CloseFrinedProfilePopup read it to know which list an index refers to.
    /// </summary>
    private FRIEND_TAB_KIND nowTabKind;
    /// <summary>
    /// Set while a fade coroutine runs. A second PopUpAnimation started meanwhile returns at once,
    /// with no fade and no Destroy.
    /// </summary>
    private bool isPopUpAnimationCoroutin;
    private string friendRequestPopUpViewPrefabPath = "Scenes/Farm/FriendRequest/FriendRequestPopUpView";
    private string friendRequestBarPrefabPath = "Scenes/Farm/FriendRequest/FriendRequestBar";
    private string friendRequestBarParentPath = "ScrollView/Content";
    /// <summary>
    /// Index of the bar whose approve, deny or cancel button was pressed. The confirmation
    /// callbacks read it later, so it must still match the list position when "yes" is chosen.
    /// </summary>
    private int buttonNum = -1;
    /// <summary>
    /// Fade length in seconds that PopUpAnimation turns into a per-frame alpha step.
    /// </summary>
    private float popUpSecond = 0.2f;

	// Use this for initialization
	void Start ()
    {
        // Both prefabs are loaded once here. OpenFriendList and AddFriendRequestBar instantiate
        // them later without checking again, so a failed load is only logged.
        friendRequestPopUpViewPrefab = Resources.Load(friendRequestPopUpViewPrefabPath) as GameObject;
        if (friendRequestPopUpViewPrefab == null)
        {
            Debug.Log("プレハブの取得に失敗しました。");
        }


        friendRequestBarPrefab = Resources.Load(friendRequestBarPrefabPath) as GameObject;
        if (friendRequestBarPrefab == null)
        {
            Debug.Log("プレハブの取得に失敗しました。");
        }

        // Shows or hides the notice badge from the current list contents as soon as the object
        // starts.
        UpdateFriendNoticeCounter();
    }

    /// <summary>
    /// Builds a request with a fixed user code and posts it through the scene's SceneCommon. The
    /// result comes back in callback below, which only logs it.
    /// </summary>
    private void Request()
    {
        RequestApiData request = new RequestApiData();
        request.setUserCode("USERCODE00");

        var manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().PostWebRequest<RequestApiData.Response>(request, callback);

    }

    public void callback(RequestApiData.Response res)
    {
        var result = res.bl_result;

        if (result)
        {
            Debug.Log("友達申請成功");
        }
        else
        {
            Debug.Log("友達申請失敗");
        }
    }

    public void OpenFriendList ()
    {
        // Opening is refused during the tutorial, while taps are blocked, or while another
        // sub-window is active. The last check relies on the flag set at the end of this method.
        if (TutorialManager.GetIsTutorial())
        {
            return;
        }
        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        if (sceneCommon.m_playingData.cantTapButton || sceneCommon.GetSubWindowActiveFlag())
        {
            return;
        }
        // The pop-up must exist before any step below, since each of them finds children under
        // friendRequestPopUpView.
        friendRequestPopUpView = Instantiate(friendRequestPopUpViewPrefab);
        StartCoroutine(PopUpAnimation(friendRequestPopUpView, true, popUpSecond));
        SetButtonEvent();
        // The login texts are computed before the bars are built, because AddFriendRequestBar
        // copies RequestLastLoginDateTextList[i] and NoticeLastLoginDateTextList[i] into each bar.
        CreateRequestLastLoginDayText();
        CreateNoticeLastLoginDayText();
        AddFriendRequestBar(FRIEND_TAB_KIND.FRIEND_REQUEST_TAB);
        ChangeButtonState(FRIEND_TAB_KIND.FRIEND_REQUEST_TAB);
        friendRequestPopUpView.transform.FindChild("TabTitle").gameObject.GetComponent<Text>().text = "友達依頼一覧";
        nowTabKind = FRIEND_TAB_KIND.FRIEND_REQUEST_TAB;
        // Marks a sub-window as open, so a second OpenFriendList call returns early until the
        // close button clears the flag.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    //指定の数だけ子供（※FriendRequestBar）を作成①
    private void AddFriendRequestBar(FRIEND_TAB_KIND tabKind)
    {
        // Tab kinds other than the two listed (NONE) leave the count at 0. The empty message is
        // then shown, but with empty text.
        int createNum = 0;
        if (tabKind == FRIEND_TAB_KIND.FRIEND_REQUEST_TAB)
        {
            createNum = FarmAPIManager.friendRequestList.Count;
        }
        else if (tabKind == FRIEND_TAB_KIND.FRIEND_NOTICE_TAB)
        {
            createNum = FarmAPIManager.friendNoticeList.Count;
        }

        // The array is replaced every call. ChangeFriendTab must destroy the old bars first, or
        // they would stay in the scene with nothing referring to them.
        friendRequestBar = new GameObject[createNum];
        //0件ならboolで判定だすメッセージを表示
        GameObject noRequestMessage = friendRequestPopUpView.transform.FindChild("NoRequestMessage").gameObject;
        if (createNum == 0)
        {
            noRequestMessage.SetActive(true);
            string noRequestText = string.Empty;
            if (tabKind == FRIEND_TAB_KIND.FRIEND_REQUEST_TAB)
            {
                noRequestText = TextDataMaster.GetText().farm_friendRequest_NoRequest;
            }
            else if (tabKind == FRIEND_TAB_KIND.FRIEND_NOTICE_TAB)
            {
                noRequestText = TextDataMaster.GetText().farm_friendRequest_NoNotice;
            }
            Text noRequestMessageText = noRequestMessage.GetComponent<Text>();
            noRequestMessageText.text = noRequestText;


        }
        else
        {
            if (noRequestMessage.activeInHierarchy)
            {
                noRequestMessage.SetActive(false);
            }
        }

        // Bars are created from the last index down. SetParent appends each new bar as the last
        // child, so with 3 entries the children end up in order 2, 1, 0, and entry 2 comes first
        // in the content.
        for (int i = createNum - 1; i >= 0 ; i--)
        {
            //フレンドリクエストバーを
            friendRequestBar[i] = Instantiate(friendRequestBarPrefab);
            // Parenting keeps the world transform by default, which can change the local scale.
            // The next line resets it to 1 so each bar keeps its prefab size inside the scroll
            // content.
            friendRequestBar[i].transform.SetParent(friendRequestPopUpView.transform.FindChild(friendRequestBarParentPath));
            friendRequestBar[i].transform.localScale = new Vector3(1, 1, 1);

            //バーの三角ボタンの初期化
            friendRequestBar[i].GetComponent<FriendRequestBar>().buttonNum = i;
            // Request-tab bars show only the cancel button, and notice-tab bars show only approve
            // and deny.
            switch (tabKind)
            {
                case FRIEND_TAB_KIND.FRIEND_REQUEST_TAB:
                    //承認・拒否ボタンを非アクティブ
                    friendRequestBar[i].transform.FindChild("ApprovalButton").gameObject.SetActive(false);
                    friendRequestBar[i].transform.FindChild("DenialButton").gameObject.SetActive(false);
                    //取り消しボタンをアクティブ
                    friendRequestBar[i].transform.FindChild("FriendRequestCancelButton").gameObject.SetActive(true);
                    break;
                case FRIEND_TAB_KIND.FRIEND_NOTICE_TAB:
                    //承認・拒否ボタンをアクティブ
                    friendRequestBar[i].transform.FindChild("ApprovalButton").gameObject.SetActive(true);
                    friendRequestBar[i].transform.FindChild("DenialButton").gameObject.SetActive(true);
                    //取り消しボタンを非アクティブ
                    friendRequestBar[i].transform.FindChild("FriendRequestCancelButton").gameObject.SetActive(false);
                    break;
            }

            switch (tabKind)
            {
                case FRIEND_TAB_KIND.FRIEND_REQUEST_TAB:
                    //中のテキストとキャラアイコンをフレンドリクエストのテキストとキャラアイコンにセット
                    friendRequestBar[i].transform.FindChild("UserName").gameObject.GetComponent<Text>().text = FarmAPIManager.friendRequestList[i].user_name;
                    // Reads the text list with the same index as friendRequestList, so the text
                    // list needs at least createNum entries. If the counts differed,
                    // CreateRequestLastLoginDayText left its old contents in place.
                    friendRequestBar[i].transform.FindChild("LastPlayDay").gameObject.GetComponent<Text>().text = FarmAPIManager.RequestLastLoginDateTextList[i];
                    string iconPath = FarmAPIManager.friendRequestList[i].icon_image;
                    // The icon is looked up under a fixed Resources folder by the entry's
                    // icon_image name. If nothing loads there, the Image gets a null sprite.
                    Sprite iconImage = Resources.Load<Sprite>("Common/Image/Icon/" + iconPath);
                    friendRequestBar[i].transform.FindChild("IconBack/Icon").gameObject.GetComponent<Image>().sprite = iconImage;

                    break;
                case FRIEND_TAB_KIND.FRIEND_NOTICE_TAB:
                    //中のテキストとキャラアイコンをフレンド通知のテキストとキャラアイコンにセット
                    friendRequestBar[i].transform.FindChild("UserName").gameObject.GetComponent<Text>().text = FarmAPIManager.friendNoticeList[i].user_name;
                    friendRequestBar[i].transform.FindChild("LastPlayDay").gameObject.GetComponent<Text>().text = FarmAPIManager.NoticeLastLoginDateTextList[i];
                    iconPath = FarmAPIManager.friendNoticeList[i].icon_image;
                    iconImage = Resources.Load<Sprite>("Common/Image/Icon/" + iconPath);
                    friendRequestBar[i].transform.FindChild("IconBack/Icon").gameObject.GetComponent<Image>().sprite = iconImage;
                    break;
            }

        }

    }

    /// <summary>
    /// Switching tabs disables the chosen tab's button, rebuilds the bars for that tab, and updates
    /// the title and nowTabKind.
    /// </summary>
    public void OnClickFriendRequestTabButton()
    {
        ChangeButtonState(FRIEND_TAB_KIND.FRIEND_REQUEST_TAB);
        ChangeFriendTab(FRIEND_TAB_KIND.FRIEND_REQUEST_TAB);
        friendRequestPopUpView.transform.FindChild("TabTitle").gameObject.GetComponent<Text>().text = "友達依頼一覧";
        nowTabKind = FRIEND_TAB_KIND.FRIEND_REQUEST_TAB;
    }
    public void OnClickFriendNoticeTabButton()
    {
        ChangeButtonState(FRIEND_TAB_KIND.FRIEND_NOTICE_TAB);
        ChangeFriendTab(FRIEND_TAB_KIND.FRIEND_NOTICE_TAB);
        friendRequestPopUpView.transform.FindChild("TabTitle").gameObject.GetComponent<Text>().text = "友達通知一覧";
        nowTabKind = FRIEND_TAB_KIND.FRIEND_NOTICE_TAB;
    }
    /// <summary>
    /// Stores the index and asks for confirmation. "Yes" runs FriendRequestApproval and "no" only
    /// closes the confirmation pop-up.
    /// </summary>
    public void OnClickApprovalButton(int num)
    {
        buttonNum = num;
        //「この人からのフレンド要請を承認しますか」ポップアップを表示
        PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Approval);
        popUpConfig.addButton(new PopupButtonConfig("はい", FriendRequestApproval, ButtonSeKind.Yes));
        popUpConfig.addButton(new PopupButtonConfig("いいえ", OnClickMakimonoPopUpCloseButton, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);
    }
    public void OnClickDenialButton(int num)
    {
        buttonNum = num;
        //「この人からのフレンド要請を拒否しますか」ポップアップを表示
        PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Denial);
        popUpConfig.addButton(new PopupButtonConfig("はい", FriendRequestDenial, ButtonSeKind.Yes));
        popUpConfig.addButton(new PopupButtonConfig("いいえ", OnClickMakimonoPopUpCloseButton, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);
    }
    public void OnClickFriendRequestCancelButton(int num)
    {
        buttonNum = num;
        //「この人へのフレンド要請を取り消しますか」ポップアップを表示
        PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Cancel);
        popUpConfig.addButton(new PopupButtonConfig("はい", FriendRequestCancel, ButtonSeKind.Yes));
        popUpConfig.addButton(new PopupButtonConfig("いいえ", OnClickMakimonoPopUpCloseButton, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(popUpConfig);
    }

    /// <summary>
    /// num is an index into the list of the tab that is currently shown. The profile pop-up's close
    /// button is wired to CloseFrinedProfilePopup so the list is refreshed afterwards.
    /// </summary>
    public void OnClickCharaIcon(int num)
    {
        if (nowTabKind == FRIEND_TAB_KIND.FRIEND_NOTICE_TAB)
        {

            GameObject profilePopupObj = NewFriendProfileManager.OpenProfilePopup(FarmAPIManager.friendNoticeList[num].user_code);
            profilePopupObj.transform.FindChild("Close").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(CloseFrinedProfilePopup);

        }
        else if (nowTabKind == FRIEND_TAB_KIND.FRIEND_REQUEST_TAB)
        {

            GameObject profilePopupObj = NewFriendProfileManager.OpenProfilePopup(FarmAPIManager.friendRequestList[num].user_code);
            profilePopupObj.transform.FindChild("Close").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(CloseFrinedProfilePopup);

        }
    }
    public void CloseFrinedProfilePopup()
    {
        // Sets the sub-window flag back to true, since this pop-up is still open, then rebuilds
        // the bars of the tab that was shown.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        ChangeFriendTab(nowTabKind);
    }


    //終了ボタンクリック
    public void OnClickFriendRequestPopUpViewCloseButton()
    {
        // The fade-out coroutine destroys the pop-up only when it finishes. The sub-window flag is
        // cleared at once, so OpenFriendList can run again during the 0.2-second fade.
        StartCoroutine(PopUpAnimation(friendRequestPopUpView, false, popUpSecond));
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);

    }
    public void OnClickMakimonoPopUpCloseButton()
    {
        // Every "no" and "close" choice in the confirmation pop-ups routes here.
        FriendRequestDataPopUp.RemovePopUp();
    }
    //イベントリスナー系を一挙に初期化①
    private void SetButtonEvent()
    {
        // Listeners are added to the freshly instantiated pop-up. Each OpenFriendList creates a
        // new instance, so they are not registered twice on one button.
        Button button = friendRequestPopUpView.transform.FindChild("FriendRequestTabButton").gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClickFriendRequestTabButton);
        button = friendRequestPopUpView.transform.FindChild("FriendNoticeTabButton").gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClickFriendNoticeTabButton);
        button = friendRequestPopUpView.transform.FindChild("CloseButton").gameObject.GetComponent<Button>();
        button.onClick.AddListener(OnClickFriendRequestPopUpViewCloseButton);
    }

    //フレンドリクエストとフレンド通知のボタンの状態を入れ替える①
    private void ChangeButtonState(FRIEND_TAB_KIND tabKind)
    {
        // Turns off the active tab's button, so it can't be pressed again, and turns on the other
        // one.
        Button requestButton = friendRequestPopUpView.transform.FindChild("FriendRequestTabButton").gameObject.GetComponent<Button>();
        Button noticeButton = friendRequestPopUpView.transform.FindChild("FriendNoticeTabButton").gameObject.GetComponent<Button>();
        switch (tabKind)
        {
            case FRIEND_TAB_KIND.FRIEND_REQUEST_TAB:
                requestButton.interactable = false;
                noticeButton.interactable = true;
                break;
            case FRIEND_TAB_KIND.FRIEND_NOTICE_TAB:
                requestButton.interactable = true;
                noticeButton.interactable = false;
                break;
        }
    }

    //リストを作進む
    public void SaveTemplateRequest()
    {
        // Replaces the shared lists with generated entries: 10 requests and 18 notices, each with
        // an empty text placeholder so the counts match. The texts are filled in the next time the
        // pop-up opens.
        int createNum = 10;
        FriendRequestBase[] friendRequestBases = new FriendRequestBase[createNum];
        FriendNoticeBase[] friendNoticeBases = new FriendNoticeBase[createNum + 8];
        FarmAPIManager.friendRequestList.Clear();
        FarmAPIManager.friendNoticeList.Clear();
        FarmAPIManager.RequestLastLoginDateTextList.Clear();
        FarmAPIManager.NoticeLastLoginDateTextList.Clear();

        for (int i = 0; i < createNum; i++)
        {
            friendRequestBases[i] = new FriendRequestBase();
            friendRequestBases[i].user_name = "申請中のユーザー名" + i;
            friendRequestBases[i].last_login_date_time = new System.DateTime(2017, 1, 23, 11, 42, 1);
            FarmAPIManager.friendRequestList.Add(friendRequestBases[i]);
            FarmAPIManager.RequestLastLoginDateTextList.Add(string.Empty);
        }
        for (int i = 0; i < createNum + 8; i++)
        {
            friendNoticeBases[i] = new FriendNoticeBase();
            friendNoticeBases[i].user_name = "承認待ちのユーザー名" + i;
            friendNoticeBases[i].last_login_date_time = new System.DateTime(2017, 1, 23, 11, 42, 1);
            FarmAPIManager.friendNoticeList.Add(friendNoticeBases[i]);
            FarmAPIManager.NoticeLastLoginDateTextList.Add(string.Empty);
        }
        // With 18 notice entries the badge then shows "18".
        UpdateFriendNoticeCounter();

    }

    //リクエスト用の最終ログイン日テキストを生成
    private void CreateRequestLastLoginDayText()
    {
        // A count mismatch stops the whole pass, because the loop below addresses both lists with
        // the same index.
        if (FarmAPIManager.friendRequestList.Count != FarmAPIManager.RequestLastLoginDateTextList.Count)
        {
            Debug.Log("フレンドリクエストの数とテキストの数が合わないため処理を終了します");
            return;
        }

        for (int i = 0; i < FarmAPIManager.RequestLastLoginDateTextList.Count; i++)
        {
            // Null entries are skipped and keep whatever text they had.
            if (FarmAPIManager.friendRequestList[i] != null && FarmAPIManager.RequestLastLoginDateTextList[i] != null)
            {
                
                // Picks the largest whole unit. For example, 2 days 5 hours elapsed gives
                // TotalDays 2.2, so "2日前". 0.5 days gives TotalDays 0 and TotalHours 12, so
                // "12時間前". Under one second, or a future time, leaves "lastString".
                System.TimeSpan lastLogin = System.DateTime.Now - FarmAPIManager.friendRequestList[i].last_login_date_time;
                string returnString = "lastString";
                if ((int)lastLogin.TotalDays > 0)
                {
                    returnString = (int)lastLogin.TotalDays + "日前";
                }
                else if ((int)lastLogin.TotalHours > 0)
                {
                    returnString = (int)lastLogin.TotalHours + "時間前";
                }
                else if ((int)lastLogin.TotalMinutes > 0)
                {
                    returnString = (int)lastLogin.TotalMinutes + "分前";
                }
                else if ((int)lastLogin.TotalSeconds > 0)
                {
                    returnString = (int)lastLogin.TotalSeconds + "秒前";
                }
                FarmAPIManager.RequestLastLoginDateTextList[i] = returnString;
            }
        }
    }

    //通知用の最終ログイン日テキストを生成
    private void CreateNoticeLastLoginDayText()
    {
        // Same check and loop as CreateRequestLastLoginDayText, applied to the notice lists.
        if (FarmAPIManager.friendNoticeList.Count != FarmAPIManager.NoticeLastLoginDateTextList.Count)
        {
            Debug.Log("フレンド通知の数とテキストの数が合わないため処理を終了します");
            return;
        }

        for (int i = 0; i < FarmAPIManager.NoticeLastLoginDateTextList.Count; i++)
        {
            if (FarmAPIManager.friendNoticeList[i] != null && FarmAPIManager.NoticeLastLoginDateTextList[i] != null)
            {

                System.TimeSpan lastLogin = System.DateTime.Now - FarmAPIManager.friendNoticeList[i].last_login_date_time;
                string returnString = "lastString";
                if ((int)lastLogin.TotalDays > 0)
                {
                    returnString = (int)lastLogin.TotalDays + "日前";
                }
                else if ((int)lastLogin.TotalHours > 0)
                {
                    returnString = (int)lastLogin.TotalHours + "時間前";
                }
                else if ((int)lastLogin.TotalMinutes > 0)
                {
                    returnString = (int)lastLogin.TotalMinutes + "分前";
                }
                else if ((int)lastLogin.TotalSeconds > 0)
                {
                    returnString = (int)lastLogin.TotalSeconds + "秒前";
                }
                FarmAPIManager.NoticeLastLoginDateTextList[i] = returnString;
            }
        }
    }

    /// <summary>
    /// Same unit choice for a single time: 90 seconds gives TotalMinutes 1, so "1分前". Less than one
    /// second returns "lastString".
    /// </summary>
    private string GetLastLoginDatyText(System.DateTime lastLoginDay)
    {
        System.TimeSpan lastLogin = System.DateTime.Now - lastLoginDay;
        string returnString = "lastString";
        if ((int)lastLogin.TotalDays > 0)
        {
            returnString = (int)lastLogin.TotalDays + "日前";
        }
        else if ((int)lastLogin.TotalHours > 0)
        {
            returnString = (int)lastLogin.TotalHours + "時間前";
        }
        else if ((int)lastLogin.TotalMinutes > 0)
        {
            returnString = (int)lastLogin.TotalMinutes + "分前";
        }
        else if ((int)lastLogin.TotalSeconds > 0)
        {
            returnString = (int)lastLogin.TotalSeconds + "秒前";
        }
        return returnString;
    }

    /// <summary>
    /// Each bar is destroyed before the array is rebuilt, because AddFriendRequestBar replaces
    /// friendRequestBar and loses the old references. Destroy takes effect at the end of the frame,
    /// so old and new bars both exist until then.
    /// </summary>
    private void ChangeFriendTab(FRIEND_TAB_KIND tabKind)
    {
        for (int i = 0; i < friendRequestBar.Length; i++)
        {
            Destroy(friendRequestBar[i]);
        }
        AddFriendRequestBar(tabKind);
    }


    //友達要請を承認する関数
    private void FriendRequestApproval()
    {
        // CheckFriendLimit returns true, so the approval branch runs.
        if (CheckFriendLimit())
        {
            // The request is only sent if SceneCommon is found. The pop-up and the local removal
            // below still run either way.
            SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            if (sceneCommon)
            {
                ApprovalApiData request = new ApprovalApiData();
                request.setUserCode(FarmAPIManager.friendNoticeList[buttonNum].user_code);
                // The post is not awaited. The result pop-up and the list removal follow right
                // away, and approvalCallback only logs the server's answer.
                sceneCommon.PostWebRequest<ApprovalApiData.Response>(request, approvalCallback);
            }

            //承認されましたポップアップが表示
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Approvaled);
            popUpConfig.addButton(new PopupButtonConfig("とじる", OnClickMakimonoPopUpCloseButton, ButtonSeKind.Yes));
            PopUpMenu.ShowPopUp(popUpConfig);
            //対象のリストを削除
            FarmAPIManager.friendNoticeList.RemoveAt(buttonNum);
            FarmAPIManager.NoticeLastLoginDateTextList.RemoveAt(buttonNum);
            //バーの生成を行う
            ChangeFriendTab(FRIEND_TAB_KIND.FRIEND_NOTICE_TAB);
            // Refreshes the badge, since the notice list just shrank by one.
            UpdateFriendNoticeCounter();
        }
        else
        {
            //フレンド数上限ポップアップを表示
            PopUpConfig popUpConfig = new PopUpConfig("友達の数が\n上限に達しているため\n承認できません");
            popUpConfig.addButton(new PopupButtonConfig("とじる", OnClickMakimonoPopUpCloseButton, ButtonSeKind.Yes));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
    }

    //友達要請を拒否する
    private void FriendRequestDenial()
    {
        // Same sequence as approval: post without waiting, show the result pop-up, remove index
        // buttonNum from both notice lists, rebuild, and refresh the badge.
        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        if (sceneCommon)
        {
            RejectionApiData request = new RejectionApiData();
            request.setUserCode(FarmAPIManager.friendNoticeList[buttonNum].user_code);
            sceneCommon.PostWebRequest<RejectionApiData.Response>(request, rejectionCallback);
        }
        //拒否を行ったポップアップを表示
        PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Denialed);
        popUpConfig.addButton(new PopupButtonConfig("とじる", OnClickMakimonoPopUpCloseButton, ButtonSeKind.Yes));
        PopUpMenu.ShowPopUp(popUpConfig);
        //対象のリストを削除
        FarmAPIManager.friendNoticeList.RemoveAt(buttonNum);
        FarmAPIManager.NoticeLastLoginDateTextList.RemoveAt(buttonNum);
        ChangeFriendTab(FRIEND_TAB_KIND.FRIEND_NOTICE_TAB);
        UpdateFriendNoticeCounter();
    }

    //友達要請を取り消す
    private void FriendRequestCancel()
    {
        // Works on the request lists instead. The badge is not updated, since it counts only
        // notice entries.
        SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        if (sceneCommon)
        {
            RequestCancelApiData request = new RequestCancelApiData();
            request.setUserCode(FarmAPIManager.friendRequestList[buttonNum].user_code);
            sceneCommon.PostWebRequest<RequestCancelApiData.Response>(request, requestCancelCallback);
        }

        //取り消しを行ったポップアップを表示
        PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_friendRequest_Canceled);
        popUpConfig.addButton(new PopupButtonConfig("とじる", OnClickMakimonoPopUpCloseButton, ButtonSeKind.Yes));
        PopUpMenu.ShowPopUp(popUpConfig);
        //対象のリストを削除
        FarmAPIManager.friendRequestList.RemoveAt(buttonNum);
        FarmAPIManager.RequestLastLoginDateTextList.RemoveAt(buttonNum);
        ChangeFriendTab(FRIEND_TAB_KIND.FRIEND_REQUEST_TAB);
    }

    /// <summary>
    /// These three callbacks only log success or failure. The local lists were already changed when
    /// the request was sent.
    /// </summary>
    public void approvalCallback(ApprovalApiData.Response response)
    {
        var result = response.bl_result;

        if (result)
        {
            Debug.Log("承認成功");
        }
        else
        {
            Debug.Log("承認に失敗しました。");
        }
    }

    public void rejectionCallback(RejectionApiData.Response response)
    {
        var result = response.bl_result;

        if (result)
        {
            Debug.Log("拒否成功");
        }
        else
        {
            Debug.Log("拒否に失敗しました。");
        }
    }

    public void requestCancelCallback(RequestCancelApiData.Response response)
    {
        var result = response.bl_result;

        if (result)
        {
            Debug.Log("取消成功");
        }
        else
        {
            Debug.Log("取消に失敗しました。");
        }
    }

    public void UpdateFriendNoticeCounter()
    {
        // The badge reads only friendNoticeList. It expects children named "Text" and "Image"
        // under this component's own object, not under the pop-up.
        int apprNum = FarmAPIManager.friendNoticeList.Count;
        if (apprNum == 0)
        {
            transform.FindChild("Text").gameObject.SetActive(false);
            transform.FindChild("Image").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Text").gameObject.SetActive(true);
            transform.FindChild("Image").gameObject.SetActive(true);

            gameObject.transform.FindChild("Text").gameObject.GetComponent<Text>().text = FarmAPIManager.friendNoticeList.Count.ToString();
        }

    }

    private bool CheckFriendLimit()
    {
        return true;
    }

    //友達一覧ウィンドウのフェードインアニメーション
    IEnumerator PopUpAnimation(GameObject popUp, bool isOpen, float second)
    {
        if (isPopUpAnimationCoroutin)
        {
            yield break;
        }
        isPopUpAnimationCoroutin = true;

        // The step size is fixed from the first frame's deltaTime. At 0.2 s and 1/60 s per frame
        // this gives 12 frames and a step of about 0.083, so the real duration changes if later
        // frames are longer or shorter.
        float needFrame = second / Time.deltaTime;
        float changeAmount = 1.0f / needFrame;

        CanvasGroup canvasGroup = popUp.GetComponent<CanvasGroup>();
        if (isOpen)
        {
            canvasGroup.alpha = 0.0f;
            // The loop ends once alpha reaches or passes 1, advancing one step per frame.
            while (canvasGroup.alpha < 1.0f)
            {
                canvasGroup.alpha += changeAmount;
                yield return null;
            }
        }
        else
        {
            canvasGroup.alpha = 1.0f;
            while (canvasGroup.alpha > 0.0f)
            {
                canvasGroup.alpha -= changeAmount;
                yield return null;
            }
            // Only the closing fade destroys the pop-up, after alpha has reached 0.
            Destroy(popUp);
        }
        isPopUpAnimationCoroutin = false;
        yield return null;
    }

    /// <summary>
    /// NONE is the default for nowTabKind. The switches above handle only the two tab kinds, so
    /// NONE leaves bars and buttons unchanged.
    /// </summary>
    public enum FRIEND_TAB_KIND
    {
        NONE,
        FRIEND_REQUEST_TAB,
        FRIEND_NOTICE_TAB
    }
}
