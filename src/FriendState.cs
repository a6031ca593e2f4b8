/// <summary>
/// フレンド管理情報の状態
/// </summary>
internal enum FriendState
{
    /// <summary>
    /// NOT_FRIEND is first, so it is the default value 0.
    /// </summary>
    NOT_FRIEND,     // 未フレンド
    FRIEND,         // フレンド
    APPLICATION,    // 申請中
    ACCEPTING,      // 受付中
}
