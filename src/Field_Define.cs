using UnityEngine;

/// <summary>
/// Layout constants for the farm grid and the kinds of object on it.
/// </summary>
public class Field_Define {
	#region enum member
	// フィールドの種類
	public enum FIELD_TYPE {
		/// <summary>
		/// Only FIELD_EMPTY has an explicit value; the rest number on from 1 in declaration order,
		/// so inserting a member shifts every later value.
		/// </summary>
		FIELD_EMPTY = 0,

		// 拠点
		FIELD_BASE,

		// 農場
		FIELD_FARM,

		// 探索農場
		FIELD_WASTE_LAND,

		// キャラクター
		FIELD_CHARACTER,

		// ランキング
		FIELD_RANKING,

		// 社
		FIELD_HUT,

		// 屋台
		FIELD_YATAI,

		// SNS　とも
		FIELD_SNS_CHARACTER,

		// ねこ
		FIELD_CAT,

		// ふきだし
		FIELD_FUKIDASHI,
	}

	/// <summary>
	/// フィールドで行う処理の種類
	/// </summary>
	public enum PROCESS_TYPE {
		NONE_PROCESS		= 0,    // なにも行っていない

		PLANT_PROCESS		= 1,	// 種まき中
		HARVEST_PROCESS		= 2,	// 収穫中
		POPUP_PROCESS		= 3,	// ポップアップ表示中
	}
	#endregion

	// フィールドのサイズ
	public const int FIELD_MAX_X = 12;
	public const int FIELD_MAX_Y = 4;

	// 高さ
	public const float FIELD_HEIGHT = 0.7f;

	// 幅
	public const float FIELD_WIDTH = 0.8f;

	/// <summary>
	/// Gaps added between fields; with the sizes above, one column step is 0.8 + 0.2 = 1.0 and one
	/// row step is 0.7 + 0.1 = 0.8.
	/// </summary>
	public const float FIELD_INTERVAL_HEIGHT = 0.1f;
	public const float FIELD_INTERVAL_WIDTH = 0.2f;

	public static Vector3 FIELD_BASE_POSITION = new Vector3( 6.0f, 0.5f, -1.0f );

	// 引数にとるbool型
	public const bool OBJECT_LEFT = true;
	public const bool OBJECT_RIGHT = false;
	public const float FIELD_HARF_LENGE = 3.4f;
	/// <summary>
	/// Number of field lines open by default.
	/// </summary>
	public const int defaultReleaseLine = 2;
}
