/*
 * Ranking popup built from locally generated rows. Start fills twenty hard-coded entries, builds
 * the list once through UpdateRankingData and SetRankingList, then wires the close, reward and
 * help buttons. Each player row's name label points an Event_ChangeState at this object, which
 * implements the ChangeState receiver. SetRankingStatus destroys the built list and rebuilds it,
 * since SetRankingList does nothing while a list object exists. The reward and help buttons spawn
 * prefabs from Resources and register them with MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RankingManager : MonoBehaviour,IEventReciever_ChangeState
{
    public enum RANKING_STATUS {
        TOP_RANKING,SELF_RANKING,FRIEND_RANKING
    }
    public GameObject m_rankingPlayerPrefub; //プレイヤーの要素プレハブ
    public GameObject m_rankingListPrefub;//子要素としてプレイヤー要素を持つ親要素プレハブ

    private GameObject m_rankingListObject;

    private string m_rewardButtonPath = "RewardButton";
    private string m_rewardPopupPrefab = "Scenes/Menu/Prefabs/RewardPopup";
    private string m_infoButtonPath = "HelpButton";
    private string m_infoPopupPrefab = "Scenes/Menu/Prefabs/RankingInfoPopup"; 
     
    private List<RankingDataBase> m_rankingDataList = new List<RankingDataBase>(); //ランキングデータ表示用
   
    public void Start() {
        // Any exception during setup, such as a missing child making FindChild return null, is
        // caught and only logged, and the steps after it are skipped.
        try
        {
            //テストコードここから
            for (int i = 0; i < 20; ++i)
            {
                RankingDataBase rankingData = new RankingDataBase();
                rankingData.playerId = 103424 + i;
                rankingData.playerName = "豆田丸" + i;
                rankingData.rank = 384+i;
                rankingData.weeklyPoint = 63425-i;
                m_rankingDataList.Add(rankingData);
            }
            // Runs before the buttons are wired, so an exception here also leaves every button
            // without its listener.
            UpdateRankingData(RANKING_STATUS.SELF_RANKING);
            //テストコードここまで
            Button outButton = transform.FindChild("OutsidePanel").GetComponent<Button>();
            outButton.onClick.AddListener(ClosePopup);

            Button rewardButton = transform.FindChild(m_rewardButtonPath).GetComponent<Button>();
            rewardButton.onClick.AddListener(CreateRewardPopup);

            Button infoButton = transform.FindChild(m_infoButtonPath).GetComponent<Button>();
            infoButton.onClick.AddListener(CreateInfomationPopup);

        }
        catch
        {
            Debug.LogError("RankingManagerの初期化に失敗");
        }
    }


    //ランキングリストポップアップ
    private void SetRankingList()
    {
        // Builds only while no list exists and both prefabs are set; SetRankingStatus destroys and
        // clears the list to allow a rebuild.
        if (m_rankingListObject == null && m_rankingListPrefub != null && m_rankingPlayerPrefub != null)
        {
            //リスト要素を生成しスケールを初期状態へ
            m_rankingListObject = (GameObject)Instantiate(m_rankingListPrefub,new Vector3(),new Quaternion());
            if (m_rankingListObject == null) return;
            m_rankingListObject.transform.SetParent(transform);
            m_rankingListObject.transform.localScale = new Vector3(1, 1, 1);
            m_rankingListObject.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);

            //プレイヤー要素の生成
            foreach (RankingDataBase rankingData in m_rankingDataList)
            {
                // Null entries are skipped, so fewer rows than list items can appear.
                if (rankingData == null) continue;
                GameObject playerObject = (GameObject)Instantiate(m_rankingPlayerPrefub,new Vector3(), new Quaternion());
                playerObject.transform.SetParent(m_rankingListObject.transform.FindChild("List")); //リストの子要素として()
                playerObject.transform.localScale = new Vector3(1, 1, 1); //スケールを初期状態にする
                playerObject.transform.FindChild("Score").GetComponent<Text>().text = rankingData.weeklyPoint+"pt "; //ランキングのポイント表示
                // Example: 63425 points and rank 384 render as "63425pt " and "384位".
                playerObject.transform.FindChild("Rank").GetComponent<Text>().text = rankingData.rank+"位"; //ランキングの順位表示

                Transform playerNameTransform = playerObject.transform.FindChild("PlayerName");
                playerNameTransform.GetComponent<Text>().text = "" + rankingData.playerName;
                // The name label carries an Event_ChangeState pointing at this object, with the
                // player id as its state number, the value ChangeState receives.
                Event_ChangeState event_ChangeState = playerNameTransform.gameObject.AddComponent<Event_ChangeState>();
                event_ChangeState.recieveObj = gameObject; //呼び出し先のオブジェクト元を指定
                event_ChangeState.m_stateNumber = rankingData.playerId; //プレイヤーIDを状態番号に入れる
            }
        }
    }

    /// <summary>
    /// The int is cast directly to RANKING_STATUS: 0 top, 1 self, 2 friend.
    /// </summary>
    public void SetRankingStatus(int stateNum) {
        if (m_rankingListObject != null) {
            Destroy(m_rankingListObject);
            m_rankingListObject = null;
        }
        UpdateRankingData((RANKING_STATUS)stateNum);
    }


    public void UpdateRankingData(RANKING_STATUS stateNum) {
        switch (stateNum)
        {
            case RANKING_STATUS.TOP_RANKING :
                break;
            case RANKING_STATUS.SELF_RANKING:
                break;
            case RANKING_STATUS.FRIEND_RANKING:
                break;
        }
        SetRankingList();
    }


    /// <summary>
    /// プレイヤーIDを受け取りプロフィールを開く処理 stateNum = プレイヤーID
    /// </summary>
    /// <param name="stateNum"></param>
    public void ChangeState(int stateNum)
    {
        int playerID = stateNum;
        Debug.Log("受け取ったプレイヤーIDから表示するプロフィールデータを読み込む処理を追加してください");
    }


    
    public void GetPlayerPlofile(int playerNum) {
        }


    public void CreateRewardPopup()
    {
        Debug.Log("CreateReward");
        GameObject popupPrefab = (GameObject)Resources.Load(m_rewardPopupPrefab);
        GameObject popupInstance = (GameObject)Instantiate(popupPrefab, new Vector3(Screen.width / 2, Screen.height / 2, 0), new Quaternion());
        //ポップアップをUIマネージャ配下に
        GameObject.Find("Canvas/Header/MenuManager").GetComponent<MenuManager>().AddPopupList(popupInstance);
        popupInstance.transform.SetParent(GameObject.Find("Canvas/UIManager/PopupManager").transform);
        // SetParent keeps the world transform, so the local scale is reset to one after the popup
        // moves under PopupManager.
        popupInstance.transform.localScale = new Vector3(1, 1, 1);
    }


    public void CreateInfomationPopup()
    {
        Debug.Log("CreateInfomation");
        // Same steps as CreateRewardPopup, with the help prefab path.
        GameObject popupPrefab = (GameObject)Resources.Load(m_infoPopupPrefab);
        GameObject popupInstance = (GameObject)Instantiate(popupPrefab, new Vector3(Screen.width / 2, Screen.height / 2, 0), new Quaternion());
        //ポップアップをUIマネージャ配下に
        GameObject.Find("Canvas/Header/MenuManager").GetComponent<MenuManager>().AddPopupList(popupInstance);
        popupInstance.transform.SetParent(GameObject.Find("Canvas/UIManager/PopupManager").transform);
        popupInstance.transform.localScale = new Vector3(1, 1, 1);
    }

    //ランキングポップアップを閉じる
    public void ClosePopup() {
        // Destroy takes effect at the end of the frame, so the flag below is still cleared.
        Destroy(gameObject);
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }
}
