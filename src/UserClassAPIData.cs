using UnityEngine;
using System;

[Serializable]
public class UserClassAPIData
{
	/// <summary>
	/// Field names must match JSON keys; long fields hold whole numbers only.
	/// </summary>
	public string user_code;// ユーザーコード
	public string user_name;// ユーザー名称
	public string greeting_message;// 挨拶メッセージ
    public long gold; // 所持金
    public long continuous_login_days;// 連続ログイン日数
    public long total_login_days;// 累計ログイン日数
    public string last_login_datetime;// 最終ログイン日時
    public long status;// ステータス
    public long os_kind;// OS種別
    public string challenge_stage;// 挑戦ステージ
    public string icon_image;// アイコンイメージ
}
