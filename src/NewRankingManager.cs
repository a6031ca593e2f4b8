/*
 * Runs the ranking popup: Start flags the sub-window as open, saves where the period banner starts
 * and ends, and posts one ranking request. Its callback builds a pool of rows shared by the top
 * and around-me lists, plus a separate pool for friends. Tab methods start the StartRanking
 * coroutine, which hides the scroll view, has SetRankingItem fill pooled rows from the chosen
 * array, then shows the view again. The response arrays, both pools, ownIndex, currentRankingType
 * and firstSetFlg are shared state, so a list can be shown only after callback has stored data.
 * Update slides the period banner, and SendGift and SetEdtiRanking act on the same pools.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewRankingManager : SceneCommon {
    /// <summary>
    /// RankingTypeChange.SetPushImage casts a button's int to this enum, so the declared order
    /// fixes the mapping: 0 top, 1 my, 2 friend, 3 edit.
    /// </summary>
    public enum RankingType{
        TOP_RANKING, MY_RANKING, FRIEND_RANKING, EDIT_RANKING
    }
    /// <summary>
    /// Read from local save data in Start and compared with each entry's user_code, both to locate
    /// the player in the around-me list and to hide the gift button on the player's own friend row.
    /// </summary>
    private string myUserCode = string.Empty;

    [SerializeField]
    private Transform rankingList;//topとmy用のランキングリスト
    [SerializeField]
    private Transform friendRankingList;//フレンド用のランキングリスト

    [SerializeField]
    private GameObject rankingPrefab;//top,my用のランキングプレハブ
    [SerializeField]
    private GameObject friendRankingPrefab;//friend用のプレハブ

    [SerializeField]
    private NewFriendProfileManager friendPopup; //プロフィール表示用のポップアップです

    private RankingClassAPIData[] topRankingData; //TOP、自分、仲間ランキングの受信データからそれぞれをセットします。
    private RankingClassAPIData[] myRankingData;
    private RankingClassAPIData[] friendRankingData;

    /// <summary>
    /// Shared by the top and around-me views, so one pool serves both; it starts as an empty array
    /// so DestroyItem and the hiding loop work before any response.
    /// </summary>
    private GameObject[] rankingItem = new GameObject[0]; //ソートに使う配列
    private GameObject[] frienRrankingItem = new GameObject[0]; //フレンドランキング用の

    [SerializeField]
    private RectTransform rankingPiriodPotition;
    [SerializeField]
    private Text rankingPiriodText;
    /// <summary>
    /// Start records the banner's world position here; Update writes it back when the scroll
    /// reaches its end.
    /// </summary>
    private Vector2 rankingPiriodInitialPos;
    /// <summary>
    /// Local x at which the banner restarts: minus half its width, so a 400-wide banner restarts
    /// once x falls to -200.
    /// </summary>
    private float rankingPiriodEndPos;

    [SerializeField]
    private Text IDText;// 自分のＩＤが表示されるところですね。

    [SerializeField]
    public ScrollRect scrollRect; //一般ランキング用のスクロールレクト
    [SerializeField]
    public ScrollRect friendScrollRect;//フレンドランキング用のスクロールレクト

    
    

    /// <summary>
    /// Index of the player inside myRankingData, reused on rankingItem because around-me rows fill
    /// the pool from index 0; if the player is not found it keeps its previous value, 0 at first.
    /// </summary>
    private int ownIndex; //自分のインデックス
    public RankingType currentRankingType = RankingType.TOP_RANKING;
    /// <summary>
    /// True from Start until SetRankingItem first runs; while true, callback opens the top list and
    /// StartRanking skips its same-type shortcut.
    /// </summary>
    private bool firstSetFlg;
    

    //ランキングポップアップを生成して開く
    public static void OpenRankingPopup()
    {
        // Unity names the instance RankingPopupView(Clone), the name RankingItemPrefab.SendGift
        // searches for.
        Instantiate(Resources.Load<GameObject>("Scenes/Menu/Ranking/RankingPopupView"));
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    //スタート関数
    #region
    void Start () {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        rankingPiriodInitialPos = rankingPiriodPotition.position;
        rankingPiriodEndPos = -(rankingPiriodPotition.sizeDelta.x / 2);

        myUserCode = LocalSaveManager.GetData<LocalSaveUser>().UserCode;

        // Makes the first response open the top list and reset the tab images, whatever
        // RankingTypeChange held before.
        firstSetFlg = true;
        // Gifts older than GiftManager's Delay are dropped, so those friends can be sent one again.
        GetComponent<GiftManager>().UpdateGiftData();
        InitRankingItem();
	}
    #endregion

    //ポップアップを閉じて削除する処理です
    public void CloseRankingPopup()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        DestroyItem();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Both arrays are filled only in callback; before the ranking response has arrived they are
    /// empty and nothing is destroyed.
    /// </summary>
    void DestroyItem() {
        //フレンドランキングのアイテムを削除
        for (int i = 0, length = frienRrankingItem.Length; i < length; i++ ) 
        {
            Destroy(frienRrankingItem[i]);
        }

        //ランキングのアイテムを削除
        for (int i = 0, length = rankingItem.Length; i < length; i++) 
        {
            Destroy(rankingItem[i]);
        }
    }


    private void InitRankingItem()
    {
        RankingAPIData requestData = new RankingAPIData();
        PostWebRequest<RankingAPIData.Response>(requestData, callback);
    }

    //ランキングデータを受け取るコールバック
    public void callback(RankingAPIData.Response response)
    {
        Debug.Log("コールバック関数！！ランキング");
        // A failed result is logged and builds no rows.
        if (!response.bl_result)//データが読み込めなかったとき
        {
            Debug.Log(response.error_cd);
            return;
        }
        //各ランキングデータをセットする
        topRankingData = response.ranking_higher;
        myRankingData = response.ranking_user_around;
        friendRankingData = response.ranking_friend;

        //ランキング用の配列の最大値を計算し、一番多い値を添え字の最大値にする
        int arrayLength = Mathf.Max(topRankingData.Length, myRankingData.Length);
        rankingItem = new GameObject[arrayLength];
        for(int i = 0; i < arrayLength;i++)
        {
            rankingItem[i] = (GameObject)Instantiate(rankingPrefab);
            rankingItem[i].transform.SetParent(rankingList);
            // SetParent keeps the world transform by default, so the local scale is forced back to
            // one after reparenting.
            rankingItem[i].transform.localScale = Vector3.one;
        }

        //フレンドランキング用のプレハブの最大値を計算し、（フレンド数）個作成する
        arrayLength = friendRankingData.Length;
        frienRrankingItem = new GameObject[arrayLength];
        for (int i = 0; i < arrayLength; i++ )
        {
            frienRrankingItem[i] = (GameObject)Instantiate(friendRankingPrefab);
            frienRrankingItem[i].transform.SetParent(friendRankingList);
            frienRrankingItem[i].transform.localScale = Vector3.one;
        }

        //自分の順位ランキングを検索して現在の順位を取得する
        RankingClassAPIData temp = null;
        for (int i = 0; i < myRankingData.Length; i++)
        {
            temp = myRankingData[i];
            if (temp.user_code == myUserCode)
            {
                ownIndex = i;
                break;
            }
        }
        // Reads the period from the first top-list entry; an empty top list shows no period.
        if (response.ranking_higher.Length > 0) {
            System.DateTime from = System.DateTime.Parse(response.ranking_higher[0].period_from);
            System.DateTime to = System.DateTime.Parse(response.ranking_higher[0].period_to);
            if(!System.DateTime.TryParse(response.ranking_higher[0].period_from, out from)  && !System.DateTime.TryParse(response.ranking_higher[0].period_from, out to) ){
                Debug.Log("開催日時の型変換に失敗しました");
            }else{
                rankingPiriodText.text = "開催期間 " + from.ToString("MM月dd日") + "～" + to.ToString("MM月dd日") + "まで";
            }
        }


        //最初にランキングを読み込んだ時は現在選んでいる項目のランキングを呼ぶ
        if (firstSetFlg) {
            SetTopRanking();
            GameObject.Find("RankingTypeButtons").GetComponent<RankingTypeChange>().SetFirstImage();
        } else {
            RankingType nowRank= GameObject.Find("RankingTypeButtons").GetComponent<RankingTypeChange>().GetNowRankType();
            switch (nowRank) {
                case RankingType.TOP_RANKING:
                    SetTopRanking();
                    break;
                case RankingType.MY_RANKING:
                    SetMyRanking();
                    break;
                case RankingType.FRIEND_RANKING:
                    SetFriendRanking();
                    break;
            
            }
        }
    }

    /**
     * ランキングデータ受け取ったあとに行うセットを行う関数
     * ※データがセットされていない状態でランキングを開こうとすると落ちます※
     */
    private void SetRankingItem(RankingType rankingType)
    {
        firstSetFlg = false;
        RankingClassAPIData[] tempList = null; //セットするランキングの配列を格納する
        switch (rankingType)
        {
            case RankingType.TOP_RANKING:
                tempList = topRankingData;
                break;
            case RankingType.MY_RANKING:
                tempList = myRankingData;
                break;
            case RankingType.FRIEND_RANKING:
                tempList = friendRankingData;
                break;
        }

        int length = tempList.Length; //添え字ランキンググループの長さ
        // Clears the red highlight left on the player's row by an earlier MY_RANKING view; an
        // empty list (as at a period's start) has no row.
        if (ownIndex < rankingItem.Length)//自分の行の色を白に戻します
        {
            rankingItem[ownIndex].transform.Find("Background").GetComponent<Image>().color = Color.white;
        }
        //ランキングアイテムのオブジェクトを非表示にする
        foreach (GameObject rank in rankingItem) {
            rank.SetActive(false);
        }

        //用意したランキンググループを表示し、データをセットする
        for (int i = 0; i < length; i++)
        {
            //ランキンググループのコンポーネント
            RankingItemPrefab rnakingItemComponent=null; 
            // Chooses the visible scroll view and the pool for each row; with an empty list the
            // loop never runs and neither view is toggled.
            if(rankingType==RankingType.FRIEND_RANKING){//フレンドランキング以外であればフレンドランキング用のスクロールビューを非表示
                scrollRect.gameObject.SetActive(false);
                friendScrollRect.gameObject.SetActive(true);
                rnakingItemComponent = frienRrankingItem[i].GetComponent<RankingItemPrefab>();
            }else{
                scrollRect.gameObject.SetActive(true);
                friendScrollRect.gameObject.SetActive(false);
                //ランキンググループを表示する
                rankingItem[i].SetActive(true);
                rnakingItemComponent = rankingItem[i].GetComponent<RankingItemPrefab>();
            }
            //ランキンデータをセットする
            rnakingItemComponent.rank.text = tempList[i].rank.ToString()+ "位";
            rnakingItemComponent.userName.text = tempList[i].user_name.ToString();
            rnakingItemComponent.score.text = tempList[i].score.ToString();
            rnakingItemComponent.userCode = tempList[i].user_code;

            // icon_image is appended to the Resources path; Resources.Load returns null for an
            // unknown name, which clears the sprite.
            rnakingItemComponent.userIcon.sprite = Resources.Load<Sprite>("Common/Image/Icon/"+tempList[i].icon_image);

            //順位に合わせたメダルをセットする
            Debug.Log(MedalList.Length);
            // Ranks 1, 2 and 3 take MedalList[0], [1] and [2], but only with a non-zero score;
            // every other row hides the medal with a clear colour instead of deactivating it.
            if (tempList[i].rank == 3 && tempList[i].score != 0)
            {
                rnakingItemComponent.Medal.sprite = MedalList[2];
                rnakingItemComponent.Medal.color = Color.white;
            }
            else if (tempList[i].rank == 2 && tempList[i].score != 0)
            {
                rnakingItemComponent.Medal.sprite = MedalList[1];
                rnakingItemComponent.Medal.color = Color.white;
            }
            else if (tempList[i].rank == 1 && tempList[i].score != 0)
            {
                rnakingItemComponent.Medal.sprite = MedalList[0];
                rnakingItemComponent.Medal.color = Color.white;
            }
            else
            {
                rnakingItemComponent.Medal.color = Color.clear;
            }

            // Zero-score rows show a dash instead of a rank, the same condition that withholds a
            // medal above.
            if (tempList[i].score == 0)
            {
                rnakingItemComponent.rank.text ="-";
            }
            if(rankingType == RankingType.FRIEND_RANKING){
                rnakingItemComponent.greetingMessage.text = tempList[i].greeting_message;
            }
            if (rankingType == RankingType.FRIEND_RANKING)
            {
                // Saved gift-list keys are compared with user codes: a match shows GiftOFF, no
                // match shows GiftON.
                List<string> theKeys = new List<string>(LocalSaveManager.GetData<LocalSaveGift>().GiftList.Keys);

                int KeyNum = theKeys.Count;
                string dataCode = string.Empty;
                dataCode = tempList[i].user_code;

                if (dataCode == myUserCode)
                {
                    frienRrankingItem[i].GetComponent<RankingItemPrefab>().transform.FindChild("Gift").gameObject.SetActive(false);
                }
                else
                {
                    // j lives outside the loop so that j == KeyNum afterwards means no key
                    // matched, which includes an empty gift list.
                    int j = 0;
                    for (; j < KeyNum; j++)
                    {
                        if (dataCode == theKeys[j])
                        {
                            frienRrankingItem[i].transform.Find("Gift").GetComponent<Image>().sprite = GiftOFF;
                            break;
                        }
                    }

                    if (j == KeyNum)
                    {
                        frienRrankingItem[i].transform.Find("Gift").GetComponent<Image>().sprite= GiftON;
                    }
                }
            }
        }

        //自分自身のランキングを赤くする
        if(rankingType == RankingType.MY_RANKING && ownIndex < rankingItem.Length){
            rankingItem[ownIndex].transform.Find("Background").GetComponent<Image>().color = Color.red;
            StartCoroutine(SetScrollRect());
        }else{
            scrollRect.verticalNormalizedPosition = 1.0f;//非表示のときは上が選択されるように
        }

    }

    //自分の順位ランキングを表示している場合、自分を真ん中あたりに持ってくる
    private IEnumerator SetScrollRect()
    {
        yield return new WaitForSeconds(0.4f);//アイテムをセットしていた最中だと行が出力されないのでしばらく遅らせる
        int rankingSize=0;//現在選択されているランキングのリストの長さを求める
        // Started only from the around-me branch; SetMyRanking sets currentRankingType right after
        // the coroutine starts, so after the wait it is MY_RANKING unless another tab was chosen
        // meanwhile.
        if(currentRankingType == RankingType.TOP_RANKING){
            rankingSize = topRankingData.Length;
        }else if(currentRankingType == RankingType.MY_RANKING){
            rankingSize=myRankingData.Length;
        }else if(currentRankingType == RankingType.FRIEND_RANKING){
            rankingSize=myRankingData.Length;
        }else{
            rankingSize=myRankingData.Length;
        }
        float ownPos = 0;
        ////自分の順位のインデックスから現在のスクロールレクトの位置を求める式 （1.0 - マイランキングのインデックス/マイランキング全体の長さ）
        if (rankingSize < 1) {//長さが0の時は1
            ownPos = 1;
        } else {
            // Maps index 0 to the top (1) and the last index to the bottom (0). Example: ownIndex
            // 5 of 11 entries gives 1 - 5/10 = 0.5, the middle.
            ownPos = 1 - ((float)ownIndex / (float)(rankingSize-1));
        }
        scrollRect.verticalNormalizedPosition =ownPos;
    }

    /**
     * StartCorutineが終了してからスクロールレクトの表示を開始しないと
     * セットランキングアイテムでセットした変更を上書きしちゃうのでしばらく遅らせます
     * また、表示を切り替えたときにスクロールレクトが一番上から始まるのでスクロールレクトのアルファ値を0にして
     * 行の変更後にアルファ値を表示するようにしています.
     */
    private IEnumerator StartRanking(RankingType type) {

        //上位ランキング->上位ランキングを押しても再度呼び出しを行わない
        //前回と選択する項目が一緒で選択したのがマイランキング以外はランキングは変わらないので処理を返す.
        //マイランキング時は前回と同じ順位を押されてもマイランキングを強調するので返さない
        //最初はfirstSetFlgにより必ずセットする
        if(!firstSetFlg&&currentRankingType == type && currentRankingType!=RankingType.MY_RANKING)
        {
            yield break;
        }

        // Alpha 0 hides the rows while SetRankingItem fills them and SetScrollRect's 0.4 s wait
        // moves the view; the 0.5 s wait below outlasts it.
        scrollRect.GetComponent<CanvasGroup>().alpha = 0;
        SetRankingItem(type);
        yield return new WaitForSeconds(0.5f);
        scrollRect.GetComponent<CanvasGroup>().alpha = 1;
    }

    
    //上位ランキングを開く
    public void SetTopRanking() {
        StartCoroutine("StartRanking",RankingType.TOP_RANKING);
        // Assigned after StartCoroutine returns; the coroutine runs synchronously up to its first
        // yield, so its same-type check compares against the previous selection.
        currentRankingType = RankingType.TOP_RANKING;
    }
    
    //自分の順位ランキングを開く
    public void SetMyRanking() {
        StartCoroutine("StartRanking",RankingType.MY_RANKING);
        currentRankingType = RankingType.MY_RANKING;
    }

    //フレンドランキングを開く
    public void SetFriendRanking() {
        StartCoroutine("StartRanking",RankingType.FRIEND_RANKING);
        currentRankingType = RankingType.FRIEND_RANKING;
    }

    //ランキングリストからプロフィールを開く時にセットするプロフィール
    public void OpenFriendPopupButton(string userCode)
    {
        NewFriendProfileManager.OpenProfilePopup(userCode);
    }
    
    //プロフィール文章のＩＤからプロフィールを開く
    public void OpenFriendPopupID()
    {
        string userCode = IDText.text;
       NewFriendProfileManager.OpenProfilePopup_Serch(userCode);

    }

    //報酬ポップアップを開く
    public void OpenReward(){
        RewardManager.ShowPopUp();
    }

    //ランキングについてを開く
    public void OpenRankinHelpPopUp()
    {
        // Reuses the generic message-detail popup and restyles its text, found by a path that must
        // match that prefab's hierarchy; the text uses rich-text bold tags.
        GameObject messageDetailPopUp = MessageDetailPopUpGenerator.ShowPopUp();
        string messageDetailTextPath = "Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText";
        Text DetailText = messageDetailPopUp.transform.FindChild(messageDetailTextPath).gameObject.GetComponent<Text>();
        DetailText.fontSize = 23;
        DetailText.lineSpacing = 1.3f;
        DetailText.text = "\n<b>ランキングについて</b>\nこのランキングは開催期間内にクリアしたステージスコアの合計順になります。\nスコアが同じ場合は最終スコアに到達した日時が早い順番に順位が決まります。\n開催期間にステージに入っているだけではスコアの加算はされませんのでご注意ください。\n\n<b>プレイヤー検索方法</b>\nプロフィールに表示されている半角英数字のIDを使用して検索できます。\nランキングの表示有無に関係なくプレイヤーの検索を行うことができます。\n\n<b>各ランキングについて</b>\n<b>全体</b>\nトップ50位までのランキングです。\n<b>自分</b>\n現在の自分の順位が確認出来ます。\n<b>仲間</b>\n友達に登録しているユーザー内ランキングです。\nいいねボタンを押すことでギフトがおくれます。";
    }
	//ギフトをほかのユーザーに送ります
	//消費したユーザーコードを引数に送ります。
	//ギフトの数をローカルデータにセットする
	public void SendGift(string userCode)
	{
        
		// Rows switch to GiftOFF only on a successful send, and every friend row holding that user
		// code is updated.
		if( GetComponent<GiftManager>().SendGift(userCode) ){
            foreach (GameObject fRank in frienRrankingItem)
            {
                if (fRank.GetComponent<RankingItemPrefab>().userCode == userCode)
                {
                    fRank.transform.Find("Gift").GetComponent<Image>().sprite = GiftOFF;
                }
            }

		}else{
			Debug.Log("ギフト失敗！！");
		}
	}

    [SerializeField]
    private Sprite GiftON;
    [SerializeField]
    private Sprite GiftOFF;
    [SerializeField]
    private GameObject[] Firefly;

    /// <summary>
    /// Indexed 0 to 2 for ranks 1 to 3, so at least three sprites are needed.
    /// </summary>
    [SerializeField]
    private Sprite[] MedalList;

	/// <summary>
	/// Destroys both pools and re-requests data; callback then reopens the tab RankingTypeChange
	/// reports, since firstSetFlg is already false after the first display.
	/// </summary>
	public void SetEdtiRanking()
	{
        DestroyItem();
        currentRankingType = RankingType.EDIT_RANKING;
        InitRankingItem();

	}

    void Update()
    {
        // Moves the banner one local unit left per frame, so its speed follows the frame rate;
        // past the end value it jumps back to the position saved in Start.
        Vector2 piriodPos = rankingPiriodPotition.localPosition;
        if ( rankingPiriodEndPos < piriodPos.x )
        {
            piriodPos.x -= 1;
            rankingPiriodPotition.localPosition = piriodPos;
        }
        else
        {
            rankingPiriodPotition.position = rankingPiriodInitialPos;
        }

    }
	
	//ローカルデータをロードする
	void Awake () {
		// Awake runs before Start, so local save data is loaded before Start reads the user code.
		LocalSaveManager.Load();
		ActionDataMaster.Init();
	}
}
