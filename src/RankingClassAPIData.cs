using UnityEngine;

[System.Serializable]
public class RankingClassAPIData {
	public string user_code;//ユーザーコード
	public string user_name;//ユーザー名  "テスト"
	public string icon_image;//プロフィール画像  "129"
	public string greeting_message;//プロフィール文章など
	public int score;        //スコア
	public int rank;         //順位
	public string now_datetime;//ランキング期間が過ごしてないかとか現在の時刻を取得するために使用
	public string period_from; //ランキング開始日時
	public string period_to;//ランキング終了日時
}
