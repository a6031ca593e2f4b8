/*
 * One ranking row: NewRankingManager fills its texts, icon, medal and userCode. Its button
 * handlers use that userCode to open a profile or, through the popup found by its clone name, to
 * send a gift.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingItemPrefab : MonoBehaviour {

    public Text rank; //ランキング
    public Text userName; //ランキング順位に乗っているユーザーネーム
    public Text score; //ランキングスコア表示用
    public string userCode; //ユーザー詳細を取得する用のユーザーコード

    public Image userIcon; //ユーザーのアイコン
    public Text greetingMessage;//挨拶
    public Image userIconWindow;//ユーザーアイコンの枠
    public Image Medal;//メダル

    //ランキングリストの行をクリックすると起動し、プロフィールポップアップが開く
    public void OpenFriendProfile()
    {
        NewFriendProfileManager.OpenProfilePopup(userCode);
    }

    //フレンドランキングのアイテムにあるギフトボタンを押すと起動するイベント
    public void SendGift()
    {
        NewRankingManager RM = GameObject.Find("RankingPopupView(Clone)").GetComponent<NewRankingManager>();
        RM.SendGift(userCode);
    }
}
