/*
 * Field-only record: action number, user and auth strings, friend code.
 */
using UnityEngine;

/*
friendApiでサーバーに送るデータを作成
*/
internal class SendDataFriend
{
	public int action_Id;
	public string user_Id ;
	public string auth_code;
	public string friend_user_code;
}
