/*
 * Holds only string constants that name PlayerPrefs keys for settings, first-access flags, gacha,
 * debug and temporary data. Changing a value leaves any data saved under the old key unreachable.
 * The BGM volume key matches the literal that BGMManager reads and writes directly, so the two
 * must change together.
 */
using UnityEngine;

/*PlayerPrefsで保存する項目名を定義しています。*/

public class PrefsDefine : MonoBehaviour{

	//設定関連
	//BGMボリューム
	public const string PREFS_FLOAT_BGM_VOLUME = "Setting_BGMVolume";
	//SEボリューム
	public const string PREFS_FLOAT_SE_VOLUME = "Setting_SEVolume";
	//ユーザーID
	public const string USER_ID = "Setting_UserId";
	
	//Entry用保存
	public const string ENTRY_STAGE = "Entry_Stage";

	//コミュニティ用保存

	//起動フラグ
	public const string PREFS_FIRST_ACCESS_COMMUNITY = "FirstAccess_Community";
	public const string PREFS_FIRST_ACCESS_PICTURE_BOOK = "FirstAccess_PictureBook";
	public const string PREFS_FIRST_ACCESS_GACHA = "FirstAccess_Gacha";
	public const string PREFS_FIRST_ACCESS_MY_STATUS = "FirstAccess_MyStatus";
	public const string PREFS_FIRST_ACCESS_ITEM_LIST = "FirstAccess_ItemList";
	public const string PREFS_FIRST_ACCESS_RANKING = "FirstAccess_Ranking";
	public const string PREFS_FIRST_ACCESS_PLAY = "FirstAccess_Play";
	//レビューしたかのチェック
	public const string PREFS_ALREADY_REVIEWED = "Community_Review";
	//フレンドプレゼント
	public const string PREFS_FRIEND_PRESENT_GUTS = "Community_PresentGuts_";

	//ガチャ用保存
	//ログインガチャ用
	public const string PREFS_LAST_DRAW_LOGIN_GACHA = "Draw_Login_Gacha";
	//クリスマス用
	public const string PREFS_GAME_ITEM_FLG = "Use_Game_Item_";
	
	//デバッグ用
	public const string PREFS_DEBUG_GETALLITEMBUTTON = "Debug_GetAllItem";
	public const string PREFS_LAST_PICK_FISHES = "Last_Pick_Fishes";
	public const string PREFS_LAST_PICK_ATTRIBUTION = "Last_Pick_Attribution";


	//一時保存用
	public const string PREFS_RECEIPT_SAVE = "TEMP_RECEIPT_SAVE";
	public const string PREFS_PRODUCTID_SAVE = "TEMP_PRODUCTID_SAVE";
	public const string PREFS_PAYLOAD_SAVE = "TEMP_PAYLOAD_SAVE";
	public const string PREFS_ORDERID_SAVE = "TEMP_ORDERID_SAVE";

}
