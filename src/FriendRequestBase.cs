using System;

/// <summary>
/// フレンドリクエスト情報クラス
/// </summary>
public class FriendRequestBase {


    /// <summary>
    /// 相手のユーザコード
    /// </summary>
    public string user_code                         = null;
    /// <summary>
    /// 相手のユーザの名前
    /// </summary>
    public string user_name                         = null;
    /// <summary>
    /// 相手の最終ログイン時間
    /// </summary>
    public DateTime last_login_date_time;
    /// <summary>
    /// 相手の挨拶メッセージ
    /// </summary>
    public string greeting_message                  = null;

    /// <summary>
    /// 相手のアイコン画像
    /// </summary>
    public string icon_image                       = null;


    /// <summary>
    /// コンストラクタ
    /// </summary>
    public FriendRequestBase() {
    }
}
