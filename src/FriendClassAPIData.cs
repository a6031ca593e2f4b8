/*
 * Plain record of one friend's profile; each field name must equal its JSON key, because
 * serialized fields are matched by name.
 */
using UnityEngine;

/// <summary>
/// 各API
/// </summary>
[System.Serializable] // For Unity's JsonUtility. RequestやResponseだけでも各API処理時に書く

    public class FriendClassAPIData
{
	public string user_code;
	public string user_name;
	public string greeting_message;
	public long gold;
	public long continuous_login_days;
	public long total_login_days;
	public string last_login_datetime;
	public string status;
	public long os_kind;


}
