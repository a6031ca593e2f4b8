/*
 * Runs the reward popup. ShowPopUp instantiates the prefab, increments the popup count and calls
 * Init. Start keeps the view invisible, flags a sub window as open and posts a RewardAPIData
 * request. CallBack then fills the score and rank texts, builds the player's reward icons and the
 * next-reward lists grouped by rank range, and finally makes the view visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RewardManager : PopUpMenu {

	//value of Text Object
	[SerializeField] private Text myScoreText;
	[SerializeField] private Text topRankText;
	[SerializeField] private Text friendRankText;

	//value of Prefab
	[SerializeField] private GameObject rewardPrefab_Mine;
	[SerializeField] private GameObject rewardListPrefab_List;
	[SerializeField] private GameObject rewardListPrefab_Item;

	//value of APIGetData
    private RewardClassAPIData[] rewardItem_Mine;
    private RewardClassAPIData[] rewardItem_Next;

	//value of uiObject
	[SerializeField] private Transform uiRewardList_Mine;
	[SerializeField] private Transform uiRewardList_Next;
	[SerializeField] private Transform uiRewardList_List;

	//value of API
	private RankingClassAPIData ranking_Top;
	private RankingClassAPIData ranking_Friend;

	private string userCode;

	[SerializeField] private Text uiNotJoin_Text;

	//自インスタンスを作り初期化する
	public static new void ShowPopUp() {

		//画面の参照カウントをインクリメントする
		++PopUpMenu.POPUP_NUM;

		//プレファブを読み込んでインスタンス化する
		GameObject prefab = (GameObject)Instantiate( Resources.Load( "Scenes/Menu/Reward/RewardPopupView" ) );

		//自インスタンスを取得する
		RewardManager popUpGenerator = prefab.GetComponent<RewardManager>();

		//ポップアップ初期化の設定を行う
		PopUpConfig config = new PopUpConfig( "" );
		// ShowPopUp is declared with new, so it hides PopUpMenu's static method; a call made
		// through PopUpMenu runs the base version instead.
		popUpGenerator.Init( config );
	}

	//メニューを閉じるボタンコールバック
	public void OnClickCloseButton(){

		//ポップアップを閉じる
		onClose();

	}

	void Start () {

		//キャンバスに配置されている場合は、消さないとUIが描画されない。
		gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;

		//アプリ対応のバックキーを無効にする
		GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag( true );

		//API通信開始
		RewardAPIData api = new RewardAPIData ();
		// The view stays at alpha 0 from here until CallBack finishes building it.
		GameObject.Find ("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon> ().PostWebRequest<RewardAPIData.Response> (api, CallBack);
	}

	public void CallBack(RewardAPIData.Response res){
		//エラー時にエラーコード返却
		if (!res.bl_result) {
			// A failed result is only logged; the fields of the response are still read below.
			Debug.Log( "エラーコード：" + res.error_cd );
		} 

		//取得したAPI情報をRewardClassに格納
		rewardItem_Mine = res.reward_user;
		rewardItem_Next = res.reward_next;
		ranking_Top = res.ranking_top;
		ranking_Friend = res.ranking_friend;

		//自分の順位の詳細(スコアとランキング)を格納する
		//0以下の時は報酬なしと言う形にする。
		if (ranking_Top.score > 0) {
			// A score of 0 or less hides the score and rank rows by deactivating their parents.
			myScoreText.text = ranking_Top.score.ToString ();
			topRankText.text = ranking_Top.rank.ToString ();
		} else {
			myScoreText.transform.parent.gameObject.SetActive (false);
			topRankText.transform.parent.gameObject.SetActive (false);
		}

		if (ranking_Friend.score > 0) {
			friendRankText.text = ranking_Friend.rank.ToString ();
		} else {
			friendRankText.transform.parent.gameObject.SetActive (false);
		}

		//取得できたデータを元に報酬リストを作成
		if (rewardItem_Mine.Length > 0) {
			foreach (RewardClassAPIData reward_mine in rewardItem_Mine) {
				// Rewards whose item id has no master data are skipped and produce no icon.
				ItemData data = ItemDataMaster.SearchItem (reward_mine.item_id.ToString ());
				if (data != null) {
					GameObject rewardMine = (GameObject)Instantiate (rewardPrefab_Mine);
					rewardMine.transform.SetParent (this.uiRewardList_Mine);
					rewardMine.transform.FindChild ("Reward").gameObject.GetComponent<Image> ().sprite = data.getIcon ();
					rewardMine.transform.FindChild ("Count").gameObject.GetComponent<Text> ().text = reward_mine.item_count.ToString ();
					// SetParent keeps world transform by default, which can change the local
					// scale, so it is reset to 1.
					rewardMine.transform.localScale = new Vector3 (1f, 1f, 1f);
				}
			}
		} else {
			// An empty list hides the reward area and shows the not-joined text instead.
			uiRewardList_Mine.transform.parent.gameObject.SetActive (false);
			uiNotJoin_Text.transform.gameObject.SetActive (true);
		}

		if (rewardItem_Next != null) {
			//報酬リストを作る時のために報酬周期を格納する。
			int rankFrom = 0;
			int rankTo = 0;

			GameObject rewardNextList = null;

			foreach (RewardClassAPIData reward_next in rewardItem_Next) {
				//報酬周期に変更があるかどうかで報酬リストを切り替える。
				if (reward_next.rank_from != rankFrom && reward_next.rank_to != rankTo) {
					// A new group opens only when both rank_from and rank_to differ from the
					// previous entry, starting from 0 and 0; entries (1–1), (1–1), (2–10) give two
					// groups, the first holding two items.
					rankFrom = reward_next.rank_from;
					rankTo = reward_next.rank_to;

					rewardNextList = (GameObject)Instantiate (rewardListPrefab_List);
					rewardNextList.transform.SetParent (this.uiRewardList_List);
					// Label reads like "2～10位", from and to rank.
					rewardNextList.transform.FindChild ("Ranking_From").gameObject.GetComponent<Text> ().text = reward_next.rank_from.ToString () + "～" + reward_next.rank_to.ToString () + "位";
				}

				ItemData data = ItemDataMaster.SearchItem (reward_next.item_id);
				if (data != null) {
					GameObject rewardList = (GameObject)Instantiate (rewardListPrefab_Item);
					// Items go under the current group's RewardList child, so they belong to the
					// most recently opened group.
					rewardList.transform.SetParent (rewardNextList.transform.FindChild ("RewardList").transform);
					rewardList.transform.FindChild ("Reward").gameObject.GetComponent<Image> ().sprite = data.getIcon ();
					rewardList.transform.FindChild ("Count").gameObject.GetComponent<Text> ().text = reward_next.item_count.ToString ();
					rewardList.transform.localScale = new Vector3 (1f, 1f, 1f);
				} 
				rewardNextList.transform.localScale = new Vector3 (1f, 1f, 1f);
			}
		} else {
			rewardListPrefab_List.SetActive (false);
		}

		//キャンバスを更新して表示する
		gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
	}
}  // class RewardManager
