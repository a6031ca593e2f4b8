using UnityEngine;

/// <summary>
/// 定義ファイルのデータ
/// </summary>
public class DefineData
{
    /// <summary>
    /// 長押しの時間
    /// </summary>
    public const int TOUCH_LONG = 100;

    /// <summary>
    /// 操作画面で実際にスクロールされる値
    /// </summary>
    public const int ZOOM_SPEED = 200;

    #region スクロールフラグ

    /// <summary>
    /// 上を示すフラグ
    /// </summary>
    public const bool UP = true;

    /// <summary>
    /// 下を示すフラグ
    /// </summary>
    public const bool DOWN = false;

    #endregion スクロールフラグ
    #region ヒエラルキー

    /// <summary>
    /// メインカメラのオブジェクト名
    /// </summary>
    public const string NAME_MAIN_CAMERA = "Main Camera";

    /// <summary>
    /// シーン共通レスポンスを受け取るオブジェクト名
    /// </summary>
    public const string NAME_SCENE_COMMON = "SceneObjects/Managers/SceneManager";

    /// <summary>
    /// ユーザーデータの受け皿を管理するオブジェクト
    /// </summary>
    public const string NAME_USER_DATA_MANAGER = "PreCommon/Managers/DataManager";

    /// <summary>
    /// ポップアップ管轄のマネージャーオブジェクト名
    /// </summary>
    public const string NAME_POPUP_MANAGER = "Canvas/UIManager/PopupManager";

    /// <summary>
    /// ユーザーデータ同期で使用するリクエスト＆レスポンスデータ管理
    /// </summary>
    public const string NAME_DATA_MANAGER = "PreCommon/Managers/DataManager";

    /// <summary>
    /// ユーザーのアイテムを管理する機能
    /// </summary>
    public const string NAME_USER_ITEM_MANAGER = "PreCommon/Managers/DataManager";

    /// <summary>
    /// シーンマネージャー管轄のマネージャーオブジェクト名
    /// </summary>
    public const string NAME_SCENE_CHANGE_MANAGER = "PreCommon/Managers/GameManager";

    /// <summary>
    /// プッシュ通知のコントローラーが存在するオブジェクト名
    /// </summary>
    public const string NAME_NOTIFICATION_CONTROLLER = "PreCommon/Managers/GameManager";

    /// <summary>
    /// サウンドを管理するマネージャー
    /// </summary>
    public const string NAME_AUDIO_MANAGER = "PreCommon/Managers/SoundManager";

    /// <summary>
    /// メニュー管理用のオブジェクト名
    /// </summary>
    public const string NAME_MENU_MANAGER = "Canvas/Header/MenuManager";

    /// <summary>
    /// 黒板観測用のオブジェクト名
    /// </summary>
    public const string NAME_BLACK_BOARD = "Canvas/FrontObjects/BlackBoard";

    /// <summary>
    /// 畑のマネージャーの名前
    /// </summary>
    public const string NAME_FARM_MANAGER = "SceneObjects/Managers/SceneManager";

    /// <summary>
    /// 畑のオブジェクトの名前
    /// </summary>
    public const string NAME_FIELD_MANAGER = "SceneObjects/Managers/SceneManager";

    /// <summary>
    /// 畑のフィールドのオブジェクトの名前
    /// </summary>
    public const string NAME_FARM_FIELD = "SceneObjects/FarmField";

    /// <summary>
    /// キャラのマネージャーの名前
    /// </summary>
    public const string NAME_CHARA_MANAGER = "SceneObjects/Managers/CharaManager";

    /// <summary>
    /// プレハブ化したときに位置を取得するオブジェクトの名前
    /// </summary>
    public const string NAME_FOR_GET_POSITION = "Canvas/ForGetPosition";

    /// <summary>
    /// プレゼントボックスオブジェクトの名前
    /// </summary>
    public const string NAME_PRESENT_BOX = "Canvas/UIManager/PresentBox";

    /// <summary>
    /// メッセージポップアップがあるシーンオブジェクト名前
    /// </summary>
    public const string NAME_MESSAGE_BOX = "Canvas/UIManager/MessageBox";

    /// <summary>
    /// ソロ・協力のマネージャの名前
    /// </summary>
    public const string NAME_NAKAMA_MANAGER = "SceneObjects/Managers/SceneManager";

    #endregion ヒエラルキー

    #region プレハブの置き場所

    /// <summary>
    /// ツールチップのプレハブ置いてあるパス
    /// </summary>
    public const string PREFAB_OBJECT_POPUP = "ObjectPopup";

    /// <summary>
    /// ホワイトウィンドウのプレハブ置いてあるパス
    /// </summary>
    public const string WHITE_WINDOW = "WhiteWindow";

    /// <summary>
    /// ギャラリーで選んだ写真を確認するプレハブをおいているパス
    /// </summary>
    public const string COMMENT_WINDOW = "CommentWindow";

    #endregion プレハブの置き場所
}
