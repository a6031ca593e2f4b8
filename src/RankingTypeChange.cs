/*
 * Tracks the selected ranking tab. SetPushImage takes a RankingType number, resets every child's
 * Image to the unpressed sprite through ClearPush, records the type and gives the matching tab's
 * image the pressed sprite. SetFirstImage sets up the start state the same way, pressing
 * firstRanking and recording TOP_RANKING. NewRankingManager reads the recorded type through
 * GetNowRankType when data reloads, and isSelect toggles one tab's Button interactivity.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingTypeChange : MonoBehaviour {

    [SerializeField]
    private Sprite rankingNotPush;

    [SerializeField]
    private Sprite rankingPushSprite;

    [SerializeField]
    private Image firstRanking; //初めに起動する時のランキングイメージ
    [SerializeField]
    private Image pushRankingImage;//押されたときのランキングイメージ

    [SerializeField]
    public Image topRanking;
    [SerializeField]
    public Image friendRanking;
    [SerializeField]
    public Image myRanking;
    public NewRankingManager.RankingType rankType;
	// Use this for initialization

    public void SetFirstImage() {
        ClearPush();
        firstRanking.sprite = rankingPushSprite;
        pushRankingImage = topRanking;
        rankType = NewRankingManager.RankingType.TOP_RANKING;
    }

    public void SetPushImage(int pushBottan) {
        ClearPush();
        // Enum.ToObject and the cast turn the int into a type: 0 top, 1 my, 2 friend. A value of 3
        // (EDIT) or any other value hits no case, so it keeps the previous type and marks the
        // previously pressed image again.
        switch ((NewRankingManager.RankingType)System.Enum.ToObject(typeof(NewRankingManager.RankingType), pushBottan))
        {
            case NewRankingManager.RankingType.TOP_RANKING:
                rankType = NewRankingManager.RankingType.TOP_RANKING;
                pushRankingImage = topRanking;
                break;

            case NewRankingManager.RankingType.MY_RANKING:
                rankType = NewRankingManager.RankingType.MY_RANKING;
                pushRankingImage = myRanking;
                break;
             
            case NewRankingManager.RankingType.FRIEND_RANKING:
                rankType = NewRankingManager.RankingType.FRIEND_RANKING;
                pushRankingImage = friendRanking;
                break;
         }
        pushRankingImage.sprite = rankingPushSprite;
    }

    private void ClearPush()
    {
        // Every child must carry an Image, since GetComponent<Image> is dereferenced for each one.
        for (int i = transform.childCount - 1; i >= 0; i--) {
            transform.GetChild(i).gameObject.GetComponent<Image>().sprite = rankingNotPush;
        }
    }

    //ランキング選択のスプライト切り替え周り

    public NewRankingManager.RankingType GetNowRankType() {
        return rankType;
    }

    /// <summary>
    /// Switches only the Button on the matching tab; EDIT_RANKING changes nothing.
    /// </summary>
    public void isSelect(bool decide,NewRankingManager.RankingType rankingType) {
        switch (rankingType) {
            case NewRankingManager.RankingType.TOP_RANKING:
                topRanking.gameObject.GetComponent<Button>().interactable=decide;
                break;

            case NewRankingManager.RankingType.MY_RANKING:
                myRanking.gameObject.GetComponent<Button>().interactable=decide;
                break;

            case NewRankingManager.RankingType.FRIEND_RANKING:
                friendRanking.gameObject.GetComponent<Button>().interactable = decide;
                break;
        
        }
    }

}
