/*
 * Describes the profile request, whose action id is "3", and the two serializable shapes a reply
 * can be parsed into: Response, derived from BaseResponse, with friend lists, scores, weekly rank
 * and ranking score, and RetData, which holds FriendClassAPIData lists instead.
 */
using System;

/// <summary>
/// プロフィール取得
/// </summary>
public class ProfileAPIData : APIData
{
    
    /// <summary>
    /// Overrides the APIData hook with the fixed id "3", the same value ProfileManager puts into
    /// action_Id for its profile send data.
    /// </summary>
    protected override string actionId()
    {
        return "3";
    }


    //以下、受信時にパースされるクラス

    // 基本返却パラメータ
    [Serializable]
    public class Response : BaseResponse
    {
        // フレンド情報取得
        public UserClassAPIData user_info;
        //友人種別
        public int friend_kind;
        //友人リスト
        public UserClassAPIData [] friend_list;
        //フレンド申請リスト(自分が申請した)
        public UserClassAPIData [] friend_request_list;
        //フレンド申請されているリスト
        public UserClassAPIData [] friend_approval_wating_list;
        //総合得点
        public long total_score;
        //週刊得点
        public long weekly_score;
        //週間ランキング順位
        public long weekly_rank;
        //ランキング用得点
        public long ranking_score;

    }

    //友人種別
    [Serializable]
    public class RetData
    {
        // フレンド情報取得
        public UserClassAPIData user_info;
        //友人種別
        public int friend_kind;
        //友人リスト
        public FriendClassAPIData [] friend_list;
        //フレンド申請リスト(自分が申請した)
        public FriendClassAPIData [] friend_request_wating_list;
        //フレンド申請されているリスト
        public FriendClassAPIData[] friend_approval_wating_list;
        //総合得点
        public long total_score;
        //週刊得点
        public long weekly_score;
        //週間ランキング順位
        public long weekly_rank;
  }
}
