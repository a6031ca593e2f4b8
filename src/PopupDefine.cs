/*
 * Collects the identifiers and asset paths for popups: button codes, numbered popup kinds,
 * numbered special popup kinds, three frame sizes, one animation time, and the paths of button,
 * frame and special popup prefabs. The class derives from MonoBehaviour yet has no methods or
 * instance fields, so everything here is reached through the nested enum types and the constants.
 * Special popup kinds and their path constants are linked by name only; no table here connects the
 * two.
 */
using UnityEngine;

public class PopupDefine : MonoBehaviour {
	#region public member

	#region enum member
	/// <summary>
	/// ポップアップボタン列挙型
	/// </summary>
	public enum POPUP_BUTTON {
		/// <summary>
		/// Button codes go up in tens from OK to SELL, then BUY is 1010 and RETRY 2001; RETRY
		/// shares its number with POPUP_KIND.GAME_EXIT, so values taken as raw ints lose which enum
		/// they came from.
		/// </summary>
		NONE = 0,

		OK		= 10,
		YES		= 20,
		NO		= 30,
		CANCEL	= 40,
		SELL	= 50,

		BUY		= 1010,

		RETRY	= 2001,
	}

	/// <summary>
	/// ポップアップ種類
	/// </summary>
	public enum POPUP_KIND {
		// 農場（探索農場でナッツを植えたなど）
		FARM_WASTE_LAND_EXPLANATION  = 101,

		// ショップ関連
		SHOP_PRODUCT_EXPLANATION = 201,
		SHOP_ASK_BUYING = 202,
		SHOP_FAILED_BUYING = 203,
		ITEM_EXPLANATION = 301,

		// プレゼント受取（ゲーム終了時にも使用）
		PRESENT_RECIEVE = 401,

		// アイテム総数不足（種・ナッツ・きなこ）
		SHORTAGE_SEED = 1001,
		/// <summary>
		/// Kinds are grouped by number: 1001 to 1003 for shortages of seeds, beans and koban, and
		/// 1011 to 1014 for going over a receive or buy limit.
		/// </summary>
		SHORTAGE_BEAN = 1002,
		SHORTAGE_KOBAN = 1003,

		// 受取限界
		OVER_RECIEVE_HARVEST = 1011,
		OVER_RECIEVE_PRESENT = 1012,
		OVER_RECIEVE_PRODUCT = 1013,
		OVER_BUY_ITEM = 1014,

		// レベルアップ（精霊・キャラ強化）
		LEVEL_UP = 1101,

		// エラーポップアップ
		ERROR_MAINTAINANCE = 11000,
		/// <summary>
		/// ERROR_CONNECT_NO_REPEAT (11003) is listed after ERROR_MAX_ITEM (11010); only the values
		/// count. C# accepts duplicate enum values without error, so a new kind must be checked
		/// against every number here by hand.
		/// </summary>
		ERROR_CONNECT = 11001,
		ERROR_GET_INFORMATION = 11002,
		ERROR_MAX_ITEM = 11010,
		ERROR_CONNECT_NO_REPEAT = 11003,


		// ゲーム終了
		GAME_EXIT	= 2001,

		// 必要ガッツ不足
		SHORTAGE_GUTS = 2002,

		// アイテム売却
		ITEM_SOLD = 4001,
		/// <summary>
		/// SHOP_SHORTAGE_GOLD 5001 repeats the number of SPECIAL_POPUP_KIND.SELF_POPUP; the two
		/// enums are separate types, so only an int cast makes them comparable.
		/// </summary>
		SHOP_SHORTAGE_GOLD = 5001,

		SELL_POPUP = 5002,			// アイテム売却

		// 必要CP不足
		SHORTAGE_CP = 5003,
		// IAP　失敗
		FAILED_PURCHASE_POPUP = 5004,
		// 領収書検証失敗(課金処理途中で発生した際に表示させるポップアップ)
		FAILED_VERIFY_POPUP = 5005,
		//プロダクトが見つからなかった
		NO_PRODUCT_POPUP = 5006,

		// 毎日ログインボーナス
		GATSU_PRESENT = 6001,
		RECEIVE_GATSU = 6002,
		RECEIVE_ALL_MAIL = 6003,

		// フレンド申請
		OK_FRIEND = 7001,
		NO_FRIEND = 7002,
		DERETE_FRIEND = 7003,

		// レビューを促す
		REVIEW = 8001,

		//ガチャ実行確認
		GACHA_CONFIRM = 9001,

		// リトライポップアップ
		RETRY = 10001,

		// ロード失敗からのタイトル戻り
		LOAD_ERROR_GO_TITLE = 10002,

		// ロード中のリトライ
		LOAD_RETRY = 10003,

		// ゲームオーバー時にタイトルに戻る
		GO_TITLE = 10004,

		//メリーゴーランドCPチャージ時の引継ぎ変更ABテスト用ポップアップ
		CHANGE_ENTRY = 10010,

		// 購入中の確認ポップアップ
		CHECK_BUYING = 20000,
		// 譲渡中の確認ポップアップ
		CHECK_TRADING = 20001,

		// 購入完了
		SUCCESS_BUY = 20002,

		// FTUE性別選択後
		SET_CHARACTER = 30001,

		// 装備の進化後
		ITEM_EVOLUTION = 40001,

		// 装備の強化後
		ITEM_UP = 40002,

		// 装備が最大レベルの時のみ
		ITEM_LEVELMAX = 40003,

		// FTUEで性別選択
		SELECT_GENDER = 50001,

		//初めて購入した時に表示する引き換え券を自動で装着するポップアップ
		CHANGE_ITEM_BACK = 50002,

		//ステータス上限到達でガッツガード発動を取得した時用
		FULL_ITEM = 60000,
		ITEMEXTEND_LIMIT = 60001,

		/// <summary>
		/// The two debug kinds sit far above the rest, at 100001 and 100002.
		/// </summary>
		DEBUG_DELETEID = 100001,
		DEBUG_DELETEID_OK = 100002,
	}

	/// <summary>
	/// Special popups are grouped in thousands by area: 1000s settings, 2000s user info, 3000s
	/// home, 4000s game, 5000s my status, 6000s shop, 7000s picture book and gacha, 8000s item,
	/// 9000s friends, 10000s first-visit guides.
	/// </summary>
	public enum SPECIAL_POPUP_KIND {
		// 設定
		SETTING = 1000,

		// ユーザー情報
		USER_INFO = 2000,

		// イベント案内
		HOME_SELECT_EVENT = 3000,

		// ホーム画面からアイテム確認
		HOME_SELECT_ITEM = 3001,

		// ゲーム結果1ページ目
		GAME_RESULT01 = 4000,

		//ゲーム結果2ページ目
		GAME_RESULT02 = 4001,

		// 一時停止
		GAME_STOP = 4002,

		// 延長
		GAME_EXTEND = 4003,

		// ハイスコア
		GAME_HIGH_SCORE = 4004,
		GAME_REWARD = 4005,

		// マイステータスの自己ポップアップ
		SELF_POPUP = 5001,

		//マイステータスの所持アイテム
		ITEM_LIST = 5002,

		//マイステータスの利用者情報
		STATUS_POPUP = 5003,

		//マイステータスの利用者情報
		STATUS_NO_POPUP = 5004,

		//年齢確認
		CHECK_AGE = 6000,

		//言い訳してみる
		ASK_EXCUSE = 6001,

		//16歳までしか購入できません
		ASK_EXCUSE_U16 = 6002,

		//きなこ購入確認
		BUY_GOLD = 6003,

		//購入完了
		COMPLETE_BUYING = 6004,

		//CP譲渡
		TRADE_CP = 6005,

		//ガッツ譲渡
		TRADE_GUTS = 6006,

		//アイテム譲渡（アイテムボックス）
		TRADE_ITEM = 6007,

		//アイテムボックス拡張
		EXTEND_ITEM_BOX = 6008,

		//とも枠拡張
		EXTEND_FRIEND_BOX = 6009,

		//きなこ譲渡(確認)
		CONFIRM_TRADE_GOLD = 6010,

		//cp譲渡(確認)
		CONFIRM_TRADE_CP = 6011,
		//ガッツ譲渡(確認)
		CONFIRM_TRADE_GUTS = 6012,
		//アイテム譲渡(確認)
		CONFIRM_TRADE_ITEM = 6013,
		//アイテムボックス拡張(確認)
		CONFIRM_EXTEND_ITEM_BOX = 6014,

		//きなこ不足
		SHORTAGE_GOLD = 6015,

		//商品情報なし
		NO_PRODUCT = 6016,

		//明細画面
		PURCHASE_INFO = 6017,

		// 絵本 - 図解
		DETAILED_PICTURE_BOOK = 7000,

		//ガチャ実行確認　きなこ対応用
		SPECIAL_GACHA = 7001,
		/// <summary>
		/// The three gacha kinds 7001 to 7003 pair by name with SPECIAL_POPUP_SPECIAL_, LOGIN_ and
		/// NORMAL_GACHA_POPUP_PATH.
		/// </summary>
		LOGIN_GACHA = 7002,
		NORMAL_GACHA = 7003,

		//アイテム情報用
		ITEM_INFORMATION = 8001,

		//フレンド情報　新規
		FRIEND_DETAIL = 9001,

		//フレンド申請
		FRIEND_SEARCH = 9002,

		//フレンド申請検索結果
		FRIEND_SEARCH_RESULT = 9003,
		/// <summary>
		/// FIRST_COMMUNITY to FIRST_PLAY run 10001 to 10007 and pair by name with the
		/// SPECIAL_POPUP_FIRST_* paths, all of which sit under Common/Popup/SpecialFrame.
		/// </summary>
		FIRST_COMMUNITY = 10001,
		FIRST_PICTURE_BOOK = 10002,
		FIRST_GACHA = 10003,
		FIRST_MY_STATUS = 10004,
		FIRST_ITEM_LIST = 10005,
		FIRST_RANKING = 10006,
		FIRST_PLAY = 10007,
	}

	/// <summary>
	/// ポップアップサイズ列挙型
	/// </summary>
	public enum POPUP_SIZE {
		/// <summary>
		/// Each size pairs by name with one frame path: SMALL with POPUP_BASE_SMALL_PATH, MIDDIUM
		/// with POPUP_BASE_MIDDLE_PATH, BIG with POPUP_BASE_BIG_PATH; the widths in the member
		/// comments rise 563, 683, 733.
		/// </summary>
		SMALL = 10,		// 幅 563(評価さん)
		MIDDIUM = 20,	// 幅 683(まめまめ交換所)
		BIG = 30,		// 幅 733(畑)
	}
	#endregion

	/// <summary>
	/// A single float shared by all popup kinds and sizes.
	/// </summary>
	public const float		POPUP_ANIMATION_TIME							= 0.2f;

	/// <summary>
	/// Two button prefab paths, red and blue, shared across popup kinds.
	/// </summary>
	public const string		POPUP_BUTTON_BASE								= "Common/Popup/Button/RedButton";
	public const string		POPUP_BUTTON_BLUE_BASE							= "Common/Popup/Button/BlueButton";

	public const string		POPUP_BASE_SMALL_PATH							= "Common/Popup/Frame/Popup_Small";
	public const string		POPUP_BASE_MIDDLE_PATH							= "Common/Popup/Frame/Popup_Middle";
	public const string		POPUP_BASE_BIG_PATH								= "Common/Popup/Frame/Popup_Big";

	/// <summary>
	/// Paths start with Common/ or with Scenes/ followed by a scene folder such as Shop or Game.
	/// </summary>
	public const string		SPECIAL_POPUP_SETTING_PATH						= "Common/Popup/SpecialFrame/SpecialPopup_Setting";
	public const string		SPECIAL_POPUP_HOME_SELECT_ITEM_PATH             = "Scenes/Home/HomeSelectItemPopup";
	public const string		SPECIAL_POPUP_HOME_SELECT_EVENT_PATH			= "Scenes/Home/HomeSelectEventPopup";
	public const string		SPECIAL_POPUP_GAME_RESULT1_PATH					= "Scenes/Game/GameResult1";
	public const string		SPECIAL_POPUP_GAME_RESULT2_PATH					= "Scenes/Game/GameResult2";
	public const string		SPECIAL_POPUP_GAME_HIGH_SCORE_PATH				= "Scenes/Game/GameHighScore";
	public const string		SPECIAL_POPUP_GAME_STOP_PATH					= "Scenes/Game/StopPopup";
	public const string		SPECIAL_POPUP_GAME_EXTEND_PATH					= "Scenes/Game/Extend";
	public const string		SPECIAL_POPUP_SELF_POPUP_PATH					= "Scenes/Mystatus/SelfPopup";
	public const string		SPECIAL_POPUP_ITEM_LIST_PATH					= "Scenes/Mystatus/ItemListPopup";
	public const string		SPECIAL_POPUP_CHECK_AGE_PATH					= "Scenes/Shop/CheckAge";
	public const string		SPECIAL_POPUP_ASK_EXCUSE_PATH					= "Scenes/Shop/AskExcuse";
	public const string		SPECIAL_POPUP_ASK_EXCUSE_U16_PATH				= "Scenes/Shop/AskExcuseForU16";
	public const string		SPECIAL_POPUP_BUY_GOLD_PATH						= "Scenes/Shop/Popup/BuyGold";
	public const string		SPECIAL_POPUP_COMPLETE_BUYING_PATH				= "Scenes/Shop/CompleteBuying";
	public const string		SPECIAL_POPUP_TRADE_CP_PATH						= "Scenes/Shop/Popup/TradeCP";
	public const string		SPECIAL_POPUP_TRADE_GUTS_PATH					= "Scenes/Shop/Popup/TradeGuts";
	public const string		SPECIAL_POPUP_TRADE_ITEM_PATH					= "Scenes/Shop/Popup/TradeItem";
	public const string		SPECIAL_POPUP_EXTEND_ITEM_BOX_PATH				= "Scenes/Shop/Popup/ExtendItemBox";
	public const string		SPECIAL_POPUP_EXTEND_FRIEND_BOX_PATH			= "Scenes/Shop/Popup/ExtendFriendBox";
	public const string		SPECIAL_POPUP_CONFIRM_GOLD_PATH					= "Scenes/Shop/Popup/ConfirmGold";
	public const string		SPECIAL_POPUP_CONFIRM_CP_PATH					= "Scenes/Shop/Popup/ConfirmCP";
	public const string		SPECIAL_POPUP_CONFIRM_GUTS_PATH					= "Scenes/Shop/Popup/ConfirmGuts";
	public const string		SPECIAL_POPUP_CONFIRM_ITEM_PATH					= "Scenes/Shop/Popup/ConfirmItem";
	public const string		SPECIAL_POPUP_SHORTAGE_GOLD_PATH				= "Scenes/Shop/Popup/GoldShortage";
	/// <summary>
	/// Both status paths are named with _PASH; they pair by name with STATUS_POPUP and
	/// STATUS_NO_POPUP, whose enum comments read the same.
	/// </summary>
	public const string		SPECIAL_POPUP_STATUS_PASH						= "Scenes/Mystatus/StatusPopup";
	public const string		SPECIAL_POPUP_STATUS_NO_POPUP_PASH				= "Scenes/Mystatus/StatusNoPopup";
	public const string		SPECIAL_POPUP_PURCHASE_INFO_PATH				= "Common/Popup/SpecialFrame/SpecialPopup_PurchaseInfo";
	public const string		SPECIAL_POPUP_STATUS_DETAILED_PICUTURE_BOOK_PATH= "Scenes/ListBook/SpecialPopup_Picture";
	public const string		SPECIAL_POPUP_SPECIAL_GACHA_POPUP_PATH			= "Scenes/Gacha/SpecialGachaPopup";
	public const string		SPECIAL_POPUP_LOGIN_GACHA_POPUP_PATH			= "Scenes/Gacha/LoginGachaPopup";
	public const string		SPECIAL_POPUP_NORMAL_GACHA_POPUP_PATH			= "Scenes/Gacha/NormalGachaPopup";
	/// <summary>
	/// Also named with _PASH; it pairs with ITEM_INFORMATION (8001).
	/// </summary>
	public const string 	SPECIAL_POPUP_ITEM_INFORMATION_PASH             	= "Common/Popup/SpecialFrame/ItemInformation";
	/// <summary>
	/// FRIEND_DETAIL's prefab sits under Common/Other instead of Common/Popup.
	/// </summary>
	public const string 	SPECIAL_POPUP_FRIEND_DETAIL_PATH                 = "Common/Other/FriendDetail";
	public const string 	SPECIAL_POPUP_FRIEND_SEARCH_PATH                 = "Scenes/Community/Friend/SpecialPopup_SearchFriend";
	public const string		SPECIAL_POPUP_FRIEND_SEARCH_RESULT_PATH			= "Scenes/Community/Friend/SpecialPopup_SearchResult";
	/// <summary>
	/// Pairs by name with GAME_REWARD (4005).
	/// </summary>
	public const string		SPECIAL_POPUP_GAME_REWARD_PATH					= "Scenes/Game/GameResultReward";
	public const string		SPECIAL_POPUP_FIRST_COMMUNITY_PATH				= "Common/Popup/SpecialFrame/FirstCommunity";
	public const string		SPECIAL_POPUP_FIRST_PICTURE_BOOK_PATH			= "Common/Popup/SpecialFrame/FirstPictureBook";
	public const string		SPECIAL_POPUP_FIRST_GACHA_PATH					= "Common/Popup/SpecialFrame/FirstGacha";
	public const string		SPECIAL_POPUP_FIRST_MY_STATUS_PATH				= "Common/Popup/SpecialFrame/FirstMyStatus";
	public const string		SPECIAL_POPUP_FIRST_ITEM_LIST_PATH				= "Common/Popup/SpecialFrame/FirstItemList";
	public const string		SPECIAL_POPUP_FIRST_RANKING_PATH				= "Common/Popup/SpecialFrame/FirstRanking";
	public const string		SPECIAL_POPUP_FIRST_PLAY_PATH					= "Common/Popup/SpecialFrame/FirstPlay";
	#endregion
}
