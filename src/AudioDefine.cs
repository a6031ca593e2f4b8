/*
 * Defines the enums for audio stop modes, background music and sound effects. Static dictionaries
 * give each listed BGM or SE kind a resource path, and give each listed scene a BGM kind. In the
 * scene table, menu scenes share FARM, ENDING reuses OPENING, and ACTION_RESULT reuses
 * ACTION_BATTLE. AUDIO_FADE_TIME sets the fade length to one second.
 */
using System.Collections.Generic;
using UnityEngine.Audio;
using UnityEngine;

/// <summary>
/// サウンドのパスを定義する
/// </summary>
public class AudioDefine : MonoBehaviour
{
    /// <summary>
    /// 音の停止方法
    /// </summary>
    public enum AUDIO_STOP_KIND
    {
        /// <summary>
        /// The values 0 to 3 are set explicitly, so code that stores them as ints keeps their
        /// meaning if members are reordered.
        /// </summary>
        NONE = 0,// 停止なし
        NORMAL = 1,// 普通に停止
        SUDDEN = 2,// いきなり停止
        FADE_OUT = 3,// フェードアウト
    }

    /// <summary>
    /// SHOP, CHARACTER, RANKING, PROFILE, ACTION_CLEAR and ACTION_LOSE have no entry in
    /// dicBgmToName, so indexing that table with them throws KeyNotFoundException.
    /// </summary>
    public enum BGM_KIND
    {
        NONE = 0,
        TITLE = 1,

        FARM = 10,
        SHOP = 11,



        CHARACTER = 12,
        RANKING = 13,
        PROFILE = 14,
        OPENING = 15,



        ACTION_STAGE_SELECT = 20,
        ACTION_BATTLE = 21,
        ACTION_CLEAR = 22,
        ACTION_LOSE = 23,
    }

    /// <summary>
    /// NONE maps to string.Empty, so a lookup for "no music" returns a value instead of throwing.
    /// </summary>
    public static Dictionary<BGM_KIND, string> dicBgmToName = new Dictionary<BGM_KIND, string>
    {
		// 特例として
		{BGM_KIND.NONE,string.Empty},
        {BGM_KIND.TITLE,"BGM/title"},
		{BGM_KIND.FARM,"BGM/farm"},

		{BGM_KIND.ACTION_STAGE_SELECT,"BGM/action_select"},
		{BGM_KIND.ACTION_BATTLE,"BGM/action_battle"},

		{BGM_KIND.OPENING,"BGM/opening"},
    };

    public enum SE_KIND
    {
        NONE = 0,
        BUTTON_OK = 1,
        BUTTON_NG = 2,

        TITLE_CALL = 101,

        FARM_HARVEST = 201,
        FARM_PRESENT = 202,
        FARM_WATERING = 203,
        FARM_ELAPSE_TIME = 204,
        FARM_CHARA_TAP = 205,
        FARM_SOWING = 206,
        FARM_FLYING_BEAN = 207,
        /// <summary>
        /// This member has no explicit value, so it follows 207 as 208, and FARM_BEAN_SELECT_BUTTON
        /// becomes 209.
        /// </summary>
        FARM_SOWING_START,
        FARM_BEAN_SELECT_BUTTON,
    }

    /// <summary>
    /// TITLE_CALL has no entry here, so indexing this table with it throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<SE_KIND, string> dicSeToName = new Dictionary<SE_KIND, string>
    {
		// 特例として
		{SE_KIND.NONE,string.Empty},
        {SE_KIND.BUTTON_OK,"SE/se_button_ok"},
        {SE_KIND.BUTTON_NG,"SE/se_button_ng"},
		
		{SE_KIND.FARM_HARVEST,"SE/se_farm_harvest"},
		{SE_KIND.FARM_PRESENT,"SE/se_farm_present"},
		{SE_KIND.FARM_WATERING,"SE/se_farm_watering"},
		{SE_KIND.FARM_ELAPSE_TIME,"SE/se_farm_elapse_time"},
		{SE_KIND.FARM_CHARA_TAP,"SE/se_farm_chara_tap"},
		{SE_KIND.FARM_SOWING,"SE/se_farm_sowing"},
		{SE_KIND.FARM_FLYING_BEAN,"SE/se_farm_flying_bean"},
		{SE_KIND.FARM_SOWING_START,"SE/se_farm_sowing_start"},
		{SE_KIND.FARM_BEAN_SELECT_BUTTON,"SE/se_farm_bean_select_button"},

	};


	/// <summary>
	/// Title and menu scenes share the FARM track, as SceneCommon.SetAudioSource plays them.
	/// </summary>
	public static Dictionary<Scene_Define.SCENE_NAME, BGM_KIND> sceneNameToBGMKind = new Dictionary<Scene_Define.SCENE_NAME, BGM_KIND>()
	{
		//キャラはメニュー共通のため
		{Scene_Define.SCENE_NAME.TITLE,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.FARM,BGM_KIND.FARM},
	    {Scene_Define.SCENE_NAME.CHARACTERS,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.ITEMLIST,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.SHOP,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.RECIPE,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.TEAMEDIT,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.PROFILE,BGM_KIND.FARM},
		{Scene_Define.SCENE_NAME.OPENING,BGM_KIND.OPENING},
		{Scene_Define.SCENE_NAME.ENDING,BGM_KIND.OPENING},
        {Scene_Define.SCENE_NAME.ACTION_SELECT, BGM_KIND.ACTION_STAGE_SELECT},
        {Scene_Define.SCENE_NAME.ACTION, BGM_KIND.ACTION_BATTLE},
        {Scene_Define.SCENE_NAME.ACTION_RESULT, BGM_KIND.ACTION_BATTLE},
	};
}

/// <summary>
/// 音の定数
/// </summary>
public static class ConstDefine
{
    /// <summary>
    /// フェード秒数
    /// </summary>
    public const float AUDIO_FADE_TIME = 1.0f;
}
