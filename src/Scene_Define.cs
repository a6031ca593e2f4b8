/*
 * Defines scene identifiers and transition settings: the stages a scene change passes through, the
 * transition effects, each scene's numeric name, and the prefab paths and timings for curtains and
 * loading overlays. SCENE_PROC.MAIN and SCENE_STATE.IDLING both alias SCENE_CHANGE_STATE.NONE, so
 * either compares equal to a scene with no transition running.
 */
using UnityEngine;

public class Scene_Define {
	/// <summary>
	/// シーン演出状態
	/// </summary>
	public enum SCENE_CHANGE_STATE {
		NONE			= 0,
		INIT_PROCESS	= 10,

		/// <summary>
		/// Values rise by ten from INIT_PROCESS to FINISH_PROCESS, with the end stage (20, 30)
		/// numbered before the start stage (40, 50).
		/// </summary>
		WHILE_END		= 20,
		FINISH_END		= 30,

		WHILE_START		= 40,
		FINISH_START	= 50,

		FINISH_PROCESS	= 60,
	}

	/// <summary>
	/// GetSceneState() と比べるシーン進行中（演出なし）の状態名
	/// </summary>
	public static class SCENE_PROC { public const SCENE_CHANGE_STATE MAIN = SCENE_CHANGE_STATE.NONE; }
	public static class SCENE_STATE { public const SCENE_CHANGE_STATE IDLING = SCENE_CHANGE_STATE.NONE; }

	/// <summary>
	/// シーン演出エフェクト種類
	/// </summary>
	public enum SCENE_CHANGE_EFFECT {
		NONE	= 0,
		BLACKOUT	= 10,
		WHITEOUT	= 20,
		GO_OUT		= 30,
	}

	/// <summary>
	/// シーン名
	/// </summary>
	public enum SCENE_NAME {
		NONE		= 0,
		TITLE		= 1,
		FARM		= 2,
		CHARACTERS	= 3,
		ITEMLIST	= 4,
		SHOP		= 5,
		RECIPE		= 6,
		RANKING	 	= 7,
		PROFILE		= 8,
		CONFIG		= 9,
		TEAMEDIT	= 10,	// チーム編集

		ACTION_SELECT = 101,
		ACTION = 102,
		ACTION_RESULT = 103,

		DOWNLOAD	= 1001,
		OPENING		= 1002,
		TERMS		= 1003,
		MAINTENANCE	= 1004,
		ENDING		= 1005,

		TitleTest = 10011,
		FarmTest = 20022,

		AScene = 10000,
		BScene = 10001,
		CScene = 10002,
		Game = 10003,
	}

	public const bool SCENE_START	= true;
	public const bool SCENE_END		= false;

	/// <summary>
	/// A separate numbering from SCENE_CHANGE_EFFECT: BLACKOUT is 10 there and 2 here, so one
	/// cannot be cast into the other.
	/// </summary>
	public const int CHANGE_NONE = 0;
	public const int WHITE_OUT = 1;
	public const int BLACK_OUT = 2;

	public static readonly Vector3 SCREEN_POSITION_IN = Vector3.zero;
	public static readonly Vector3 SCREEN_POSITION_OUT = new Vector3(2000.0f, 0.0f, 0.0f);

	public const string	BLACKOUTCURTAIN_PATH					= "Common/Other/BlackoutCurtainCanvas";
	/// <summary>
	/// Each prefab path ends in the matching *_NAME string, e.g. LOADING_BLACKOUT_PATH ends in
	/// "LoadingBlackout".
	/// </summary>
	public const string	BLACKOUTCURTAIN_NAME					= "BlackoutCurtainCanvas";
	public const string LOADING_BLACKOUT_PATH					= "Common/Loading/LoadingBlackout";
	public const string LOADING_BLACKOUT_NAME					= "LoadingBlackout";
	public const string LOADING_TRANSPARENT_PATH				= "Common/Loading/LoadingTransparent";
	public const string LOADING_TRANSPARENT_NAME				= "LoadingTransparent";
	public const string	SIMPLEBLACK_PATH						= "Common/Other/SimpleBlack";
	public const string	SIMPLEBLACK_NAME						= "SimpleBlack";
	// シーン切り上げ秒数
	public const float SCENE_CHANGE_TIME	= 0.5f;
	public const float SCENE_LOAD_TIME		= 0.1f;
}

namespace GameDefine { }
