/*
 * Manages the news box. It copies news from FarmAPIManager.messageList, orders it oldest first
 * into sortedMessageList, builds one MessageBar row per entry in the popup and keeps an unread
 * badge on its own Text and Image children. Read state is a list of news IDs mirrored in
 * LocalSaveMessage; most steps reload it with LoadReadStatus first, and changes go back through
 * SaveReadStatus. Rows carry their index into sortedMessageList, so OpenMessage relies on that
 * list and messageBarObject staying as they were when the popup was built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxPopUp : MonoBehaviour
{
    //サーバーから取得したお知らせ情報を格納するリスト

    private List<MessageItemBase> messageList = new List<MessageItemBase>();
    /// <summary>
    /// messageList reordered oldest first by SortDate; row indexes, the badge count and OpenMessage
    /// all refer to this list.
    /// </summary>
    private List<MessageItemBase> sortedMessageList = new List<MessageItemBase>();
    /// <summary>
    /// Working copy of the saved read IDs; LoadReadStatus replaces it from the save and
    /// SaveReadStatus writes it back whole.
    /// </summary>
    private List<int> readedIdList = new List<int>();

    /// <summary>
    /// Row objects at the same indexes as sortedMessageList, so OpenMessage can hide the unread
    /// icon of the clicked row.
    /// </summary>
    private GameObject[] messageBarObject;

    private GameObject messagePopUpView;

    private string messageBarPrefabPath = "Scenes/Farm/Message/MessageBar2";      //お知らせバープレハブのパス
    private string messageDetailPopUpViewPrefabPath = "Scenes/Farm/Message/MessageDetailPopUpView";    //お知らせ詳細ポップアップのプレハブのパス
    private string messageBarParentPath = "Mask/ContentPanel/ScrollView/Content";  //お知らせバーの親オブジェクトのパス

    private GameObject messagePopUpViewPrefab;
    private GameObject messageBarPrefab;
    private GameObject messageDetailPopUpViewPrefab;
    private GameObject m_messageListObject;

    // Use this for initialization
    void Start()
    {
        // Prefabs are loaded once here, and showPopUp needs messageBarPrefab, so it depends on
        // Start having run.
        messageBarPrefab = Resources.Load(messageBarPrefabPath) as GameObject;
        messageDetailPopUpViewPrefab = Resources.Load(messageDetailPopUpViewPrefabPath) as GameObject;
    }

    //お知らせ情報を更新する処理
    public void ResetMessage()
    {
        // The refresh runs only when the device reports some network reachability; otherwise the
        // current lists stay as they are and a message is logged.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GameObject sceneManager = GameObject.Find("SceneObjects/Managers/SceneManager");
            FarmAPIManager farmManager = sceneManager.GetComponent<FarmAPIManager>();
            // Asks FarmAPIManager to contact the server; the news copied right after comes from
            // its static messageList.
            farmManager.LoginAPICommunication();
            messageList.Clear();
            // The read list is loaded from saved data before the reload, so read news stay read.
            LoadReadStatus();
            ReceptionServerMessage();
            SortDate();
            UpdateMessageCounter();
        }
        else
        {
            Debug.Log("ネットワークに接続してください。");
        }

    }

    //お知らせポップアップを表示する
    public void showPopUp()
    {
        // Any exception while building, such as a period_from that DateTime.Parse rejects, is
        // logged and swallowed, leaving whatever rows were built so far.
        try
        {
            // No popup during the tutorial, while buttons are locked, or while another sub-window
            // is open.
            if (TutorialManager.GetIsTutorial())
            {
                return;
            }

            SceneCommon sceneCommon = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            if (sceneCommon.m_playingData.cantTapButton || sceneCommon.GetSubWindowActiveFlag()) { return; }

            // The flag is raised before building; CloseButton or OnClickMessagePopUpVewCloseButton
            // clear it.
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
            // Read IDs are reloaded and the list re-sorted so the rows show the current unread
            // state and order.
            LoadReadStatus();
            SortDate();
            messagePopUpView = MessageBoxPopUpGenerator.ShowPopUp();

            if (sortedMessageList.Count == 0)
            {
                string messege = "お知らせはありません。";
                GameObject noMessageText = messagePopUpView.transform.FindChild("Mask/ContentPanel/NoMessageText").gameObject;
                noMessageText.SetActive(true);
                Text text = noMessageText.GetComponent<Text>();
                text.text = messege;
            }

            messageBarObject = new GameObject[sortedMessageList.Count];
            // Rows are created from the newest entry at the last index down, so the newest ends up
            // as the first child of Content. Each row stores its index a rather than the message,
            // so clicks resolve through sortedMessageList.
            for (int a = sortedMessageList.Count - 1; a >= 0; a--)
            {
                // A null entry gets no row, which leaves its messageBarObject slot null.
                if (sortedMessageList[a] != null)
                {
                    GameObject messageBar = Instantiate(messageBarPrefab) as GameObject;
                    messageBar.transform.SetParent(messagePopUpView.transform.FindChild(messageBarParentPath));
                    messageBar.transform.localScale = new Vector3(1, 1, 1);
                    messageBar.transform.FindChild("Title").GetComponent<Text>().text = sortedMessageList[a].news_title;
                    messageBar.transform.FindChild("ReceivedDate").GetComponent<Text>().text = CreateDateTimeText(sortedMessageList[a].period_from);
                    //buttonNumにリストの中のどこに格納されているかを格納。
                    messageBar.GetComponent<MessageBar>().SetButtonNum(a);

                    Button button = messagePopUpView.transform.FindChild("Mask/ContentPanel/CloseButton").gameObject.GetComponent<Button>();
                    button.onClick.AddListener(CloseButton);

                    // Only IDs already in the read list hide the row's unread icon.
                    if (readedIdList.Contains(sortedMessageList[a].news_id))
                    {
                        messageBar.transform.FindChild("UnreadIcon").gameObject.SetActive(false);
                    }

                    messageBarObject[a] = messageBar;
                    UpdateMessageCounter();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("MessageBoxPopUpにてエラー:" + e);
        }

    }

    public void CloseButton()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    //お知らせを開き、詳細画面を表示する処理
    public void OpenMessage(int buttonNum)
    {
        // An index outside the lists or a missing child path is caught and only logged.
        try
        {
            // The message is marked read and saved at once, so the badge and later popups see it
            // before the detail view opens.
            ChangeReadStatus(sortedMessageList[buttonNum].news_id);
            SaveReadStatus();
            UpdateMessageCounter();
            messageBarObject[buttonNum].transform.FindChild("UnreadIcon").gameObject.SetActive(false);

            // The detail popup is a separate object; only its text is filled from the clicked
            // message.
            GameObject messageDetailPopUpView = MessageDetailPopUpGenerator.ShowPopUp();
            messageDetailPopUpView.transform.FindChild("Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText").gameObject.GetComponent<Text>().text = sortedMessageList[buttonNum].news_text;
        }
        catch
        {
            Debug.Log("メッセージの受け取りに失敗しました");
        }
    }

    //サーバーからメッセージ情報を受け取る
    public void ReceptionServerMessage()
    {
        // Both lists are cleared, then the read IDs come back from the save so they can be pruned
        // against the fresh news.
        messageList.Clear();
        readedIdList.Clear();

        foreach (MessageItemBase message in FarmAPIManager.messageList)
        {
            messageList.Add(message);
        }
        Debug.Log("サーバーからメッセージ" + FarmAPIManager.messageList.Count + "件を追加");
        LoadReadStatus();
        // Pruning before saving drops read IDs of news the server no longer sends from the save
        // too.
        CheckDeletedId();
        SaveReadStatus();
    }

    //メッセージ未読表示を更新する
    public void UpdateMessageCounter()
    {
        // Counts against the saved read list and sortedMessageList, so SortDate must have run on
        // the current news for the badge to match. Example: 5 news with 3 IDs read shows 2, and 0
        // unread hides both badge children.
        LoadReadStatus();
        int not_read_cnt = 0;
        foreach (MessageItemBase message in sortedMessageList)
        {
            if (!readedIdList.Contains(message.news_id))
            {
                not_read_cnt++;
            }
        }

        if (not_read_cnt == 0)
        {
            transform.FindChild("Text").gameObject.SetActive(false);
            transform.FindChild("Image").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Text").gameObject.SetActive(true);
            transform.FindChild("Image").gameObject.SetActive(true);
            transform.FindChild("Text").GetComponent<Text>().text = string.Empty + not_read_cnt;
        }
    }

    //既読情報をセーブ
    private void SaveReadStatus()
    {
        // The save's list is emptied and refilled from the working copy, then written with
        // LocalSaveManager.Save.
        LocalSaveManager.GetData<LocalSaveMessage>().readedIdList.Clear();
        foreach (int id in readedIdList)
        {
            LocalSaveManager.GetData<LocalSaveMessage>().readedIdList.Add(id);
        }

        LocalSaveManager.Save();
    }

    //既読情報をロード
    private void LoadReadStatus()
    {
        readedIdList.Clear();
        foreach (int id in LocalSaveManager.GetData<LocalSaveMessage>().readedIdList)
        {
            readedIdList.Add(id);
        }
    }

    //該当IDを既読にする
    private void ChangeReadStatus(int id)
    {
        // Adds the ID only once, so opening one message repeatedly keeps the list free of
        // duplicates.
        if (!readedIdList.Contains(id))
        {
            readedIdList.Add(id);
        }
    }

    //存在しないIDを既読リストから削除
    private void CheckDeletedId()
    {
        // IDs to drop are gathered first because removing from readedIdList while enumerating it
        // would throw. Example: read IDs 1, 4, 9 against news 4, 9, 12 removes 1.
        List<int> deleteIdList = new List<int>();
        foreach (int readed_id in readedIdList)
        {
            bool exist = false;
            foreach (MessageItemBase message in messageList)
            {
                if (readed_id == message.news_id)
                {
                    exist = true;
                }
            }
            if (!exist)
            {
                deleteIdList.Add(readed_id);
            }
        }
        foreach (int del_id in deleteIdList)
        {
            readedIdList.Remove(del_id);
            Debug.Log("既読リストからid:" + del_id + "を削除しました。");
        }
    }

    public bool CheckNewMessage()
    {
        return false;

    }
    public void OnClickMessagePopUpVewCloseButton()
    {
        // Destroys the list popup and clears the flag that showPopUp raised.
        Destroy(messagePopUpView);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }
    private string CreateDateTimeText(string text)
    {
        // DateTime.Parse uses the current culture and throws on text it cannot read; day and
        // minute are padded to two digits, month and hour are not.
        System.DateTime date = System.DateTime.Parse(text);
        string kDate = date.Year + "年" + date.Month + "月" + date.Day.ToString("D2") + "日  " + date.Hour + "時" + date.Minute.ToString("D2") + "分";
        return kDate;
    }
    /// <summary>
    /// お知らせを古い順に並べ替える。
    /// </summary>
    public void SortDate()
    {
        // Selection sort on a copy: each pass finds the earliest period_from among the remaining
        // entries, appends it and removes it by index, so messageList itself keeps server order.
        List<MessageItemBase> copyMessageList = new List<MessageItemBase>();
        foreach (MessageItemBase message in messageList)
        {
            copyMessageList.Add(message);
        }
        sortedMessageList.Clear();
        // Example: entries with times t2, t1, t3 give t1 on the first pass, then t2, then t3.
        for (int a = 0; a < messageList.Count; a++)
        {
            MessageItemBase maxMessage = new MessageItemBase();
            int count = 0;
            int maxMessageNum = 0;
            foreach (MessageItemBase message in copyMessageList)
            {
                if (count == 0)
                {
                    // Despite its name, maxMessage holds the earliest date seen; maxMessageNum
                    // stays 0 when the first entry is the earliest.
                    maxMessage = message;
                    count++;
                }
                else if (System.DateTime.Parse(maxMessage.period_from) >= System.DateTime.Parse(message.period_from))
                {
                    // With >=, an equal date replaces the current pick, so among ties the later
                    // entry in the copy wins.
                    maxMessage = message;
                    maxMessageNum = count;
                    count++;
                }
                else
                {
                    count++;
                }
            }
            sortedMessageList.Add(maxMessage);
            copyMessageList.RemoveAt(maxMessageNum);
        }
    }
}
