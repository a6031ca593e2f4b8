/*
 * Sends the login request through the scene's SceneCommon, and when the response reports success
 * it spreads the data out. News, presents, friend notices and friend requests are copied into
 * static lists. Currency amounts and the login bonus go to local save, and the popups and header
 * are told to refresh. Awake finds the popups by hierarchy path, so they must exist before a
 * response arrives. LoginCallback stores loginResponse first because every getter reads from it,
 * and each successful login replaces the static data wholesale.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmAPIManager : MonoBehaviour
{
    /// <summary>
    /// The last successful login response, from which every Get method below reads its lists.
    /// </summary>
    public static LoginAPIData.Response loginResponse;
    public static ProfileAPIData.Response profileResponse;

    static public List<MessageItemBase> messageList = new List<MessageItemBase>();
    static public List<FriendRequestBase> friendRequestList = new List<FriendRequestBase>();
    static public List<FriendNoticeBase> friendNoticeList = new List<FriendNoticeBase>();
    /// <summary>
    /// Index-aligned with friendRequestList: one empty string is added per request.
    /// </summary>
    static public List<string> RequestLastLoginDateTextList = new List<string>();
    /// <summary>
    /// Index-aligned with friendNoticeList in the same way.
    /// </summary>
    static public List<string> NoticeLastLoginDateTextList = new List<string>();
    static public List<PresentItemBase> presentList = new List<PresentItemBase>();
    static public LoginBonusClassAPIData loginBonusData = new LoginBonusClassAPIData();
    MessageBoxPopUp messageBoxPopUp;
    PresentBoxPopUp presentBoxPopUp;
    FriendRequestPopUpView friendRequestPopUpView;

    void Awake()
    {
        messageBoxPopUp = GameObject.Find("Canvas/UIManager/MessageBox").GetComponent<MessageBoxPopUp>();
        presentBoxPopUp = GameObject.Find("Canvas/UIManager/PresentBox").GetComponent<PresentBoxPopUp>();
        friendRequestPopUpView = GameObject.Find("Canvas/UIManager/FriendRequest").GetComponent<FriendRequestPopUpView>();
    }

    public void LoginAPICommunication()
    {
        LoginAPIData loginAPIData = new LoginAPIData();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().PostWebRequest<LoginAPIData.Response>(loginAPIData, LoginCallback);
    }

    private void LoginCallback(LoginAPIData.Response res)
    {
        // A failed result leaves all static data from the previous login untouched.
        if (res.bl_result)
        {
            loginResponse = res;
            GetMessage();
            GetPresent();
            GetFriendNotice();
            GetFriendRequest();
            GetKobanAmount();
            GetLoginBonus();
            // Runs last, after GetLoginBonus has saved any new bonus data locally.
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<LoginBonusManager>().CheckLoginBonus();
        }
    }

    private void GetMessage()
    {
        messageList.Clear();
        foreach (NewsClassAPIData news in loginResponse.news_list)
        {
            MessageItemBase message = new MessageItemBase();
            message.news_id = news.news_id;
            message.news_title = news.news_title;
            message.news_text = news.news_text;
            message.period_from = news.period_from;
            message.period_to = news.period_to;
            messageList.Add(message);
        }
        UpdateMessageCounter();
    }

    private void GetFriendNotice()
    {
        friendNoticeList.Clear();
        NoticeLastLoginDateTextList.Clear();
        foreach (UserClassAPIData friendNotice in loginResponse.friend_approval_wating_list)
        {
            FriendNoticeBase friendNoticeBase = new FriendNoticeBase();
            friendNoticeBase.user_name = friendNotice.user_name;
            string lastLoginDateTime = friendNotice.last_login_datetime;
            // DateTime.Parse uses the current culture and throws FormatException on a string it
            // cannot parse. The exception leaves LoginCallback, so the getters after this one do
            // not run.
            friendNoticeBase.last_login_date_time = System.DateTime.Parse(lastLoginDateTime);
            friendNoticeBase.greeting_message = friendNotice.greeting_message;
            friendNoticeBase.user_code = friendNotice.user_code;
            friendNoticeBase.icon_image = friendNotice.icon_image;
            friendNoticeList.Add(friendNoticeBase);
            // Keeps the text list the same length as friendNoticeList; both were cleared together
            // above.
            NoticeLastLoginDateTextList.Add(string.Empty);
        }
        // Both friend getters call this same refresh, so the notice counter updates twice per
        // login.
        UpdateCounter();
    }

    private void GetFriendRequest()
    {
        friendRequestList.Clear();
        RequestLastLoginDateTextList.Clear();

        foreach (UserClassAPIData friendRequest in loginResponse.friend_request_list)
        {
            FriendRequestBase friendRequestBase = new FriendRequestBase();
            friendRequestBase.user_name = friendRequest.user_name;
            string lastLoginDateTime = friendRequest.last_login_datetime;
            friendRequestBase.last_login_date_time = System.DateTime.Parse(lastLoginDateTime);
            friendRequestBase.greeting_message = friendRequest.greeting_message;
            friendRequestBase.user_code = friendRequest.user_code;
            friendRequestBase.icon_image = friendRequest.icon_image;
            friendRequestList.Add(friendRequestBase);
            RequestLastLoginDateTextList.Add(string.Empty);
        }
        UpdateCounter();
    }

    private void GetPresent()
    {
        presentList.Clear();

        foreach (PresentClassAPIData present in loginResponse.present_list)
        {
            // Keeps only presents whose limit is still ahead. A limit 12 hours away gives
            // TotalDays 0.5 and is added, while one already passed gives a negative value and is
            // dropped.
            System.DateTime receiveLimit = System.DateTime.Parse(present.receive_limit);
            System.TimeSpan diff = receiveLimit - System.DateTime.Now;
            if (diff.TotalDays > 0)
            {
                PresentItemBase info = new PresentItemBase();
                info.present_id = present.present_id;
                info.present_kind = present.present_kind;
                info.item_id = present.item_id;
                info.item_count = present.item_count;
                info.user_name = present.user_name;
                info.receive_limit = present.receive_limit;
                info.create_datetime = present.create_datetime;
                // Every present from login is marked as a non-character present.
                info.isCharacterPresent = false;
                presentList.Add(info);
            }
        }
        UpdatePresentCounter();
    }

    private void GetLoginBonus()
    {
        // A login_days of 0 counts as no bonus, so the saved bonus data is left as it was.
        if (loginResponse.login__bonus.login_days != 0 )
        {
            LocalSaveManager.GetData<LocalSavePresent>().loginBonusData = loginResponse.login__bonus;
            LocalSaveManager.Save();
        }
    }

    private void GetKobanAmount()
    {
        // Paid and free currency are stored in separate fields and saved before the header is
        // refreshed.
        LocalSaveManager.GetData<LocalSaveUser>().ChargedKoban = loginResponse.gold;
        LocalSaveManager.GetData<LocalSaveUser>().FreeKoban = loginResponse.free_gold;
        LocalSaveManager.Save();
        HeaderController.UpdateKobanAmount();
    }
    private void UpdateCounter()
    {
        friendRequestPopUpView.UpdateFriendNoticeCounter();
    }

    private void UpdateMessageCounter()
    {
        // These run in this order on each login: the messages are received, sorted by date, and
        // then counted.
        messageBoxPopUp.ReceptionServerMessage();
        messageBoxPopUp.SortDate();
        messageBoxPopUp.UpdateMessageCounter();
    }
    private void UpdatePresentCounter()
    {
        presentBoxPopUp.UpdatePresentList();
    }
}
