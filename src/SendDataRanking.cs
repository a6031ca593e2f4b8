/*
 * Field-only record of action number, user id and auth code.
 */
using UnityEngine;

/*
サーバーに送るランキングデータ
*/
internal class SendDataRanking {
	public int action_Id;
	public string user_Id;
	public string auth_code;
}
