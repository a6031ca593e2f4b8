/*
 * Sets up each scene. On Awake it loads master data, local save and common sounds. Initialize then
 * records the scene, starts its BGM, adds a notification controller, starts purchase retry, and
 * keeps shared header, footer and manager objects across scene loads. The class also wraps scene
 * changes in a load animation and keeps sub-window and tap-lock flags in m_playingData. Its
 * web-request wrapper adds shared callbacks that react to maintenance and version error codes by
 * showing popups or returning to the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class SceneCommon : CommonBehaviour, IEventReciever_PopupButton
{
    /// <summary>
    /// The nested class inherits the global SceneState constants, so scene code can write
    /// SceneCommon.SceneState.NONE and the like.
    /// </summary>
    public class SceneState : global::SceneState { }

    public static string maintenanceMessage = "現在メンテナンス中です。\n申し訳ありませんが時間をおいて\n再起動して頂きます様お願いいたします。";

    public PlayingData m_playingData = new PlayingData();
    public SEManager seManager = null;
    protected NotificationController notificationController = null;
    protected SceneChangeManager sceneChangeManager = null;
    public BGMManager bgmManager = null;
    private PurchaseManager purchaseManager = null;

    [Header("[ヘッダー・フッター非表示フラグ]")]
	public bool UIHiddenFlag = false;

    public static bool isMaintenance = false;
    public static bool isMaintenanceDebug = false;

    private void Awake()
    {
        // Master tables and local save are loaded here so later steps, such as SetAudioSource
        // reading LocalSaveConfig, find their data ready.
        ActionDataMaster.Init();
        ItemDataMaster.Init();
        RecipeDataMaster.Init();
        SpiritDataMaster.Init();
        ShopDataMaster.Init();
        TextDataMaster.Init();

        LocalSaveManager.Load();
        
        // サウンド
        seManager = new SEManager();
        LoadCommonSE();
    }

    /// <summary>
    /// シーン初期化
    /// </summary>
    public void Initialize(Scene_Define.SCENE_NAME nowSceneName)
    {
        // All steps share one try block, so an exception stops the remaining steps and is only
        // logged.
        try
        {
            if (!Application.isEditor)
            {
                // Outside the editor this turns off all Debug logging, including the purchase
                // flow's logs.
                Debug.logger.logEnabled = false;
            }

            // マウスによる入力を無視する
            Input.simulateMouseWithTouches = false;

            // ステート設定
            m_playingData.nowSceneName = nowSceneName;
            
            // サウンド設定
            SetAudioSource(nowSceneName);

            // 通知コントローラ
            notificationController = gameObject.AddComponent<NotificationController>();

            // レシートチェック通信
            CheckReceiptData();

            // Don't Destroy化
            DontDestroyObjectInit(nowSceneName);

            // ポップアップ状態をリセット
            PopUpMenu.resetPopUp();
        }
        catch
        {
            Debug.Log("SceneCommonの初期化処理に失敗しました");
        }
    }

    public void SetAudioSource(Scene_Define.SCENE_NAME nowSceneName)
    {
        Debug.Log("BGMの再生を開始します。シーン名:" + nowSceneName);

        
        // コンポネント取得
        bgmManager = gameObject.AddComponent<BGMManager>();
        // Each call adds a new BGMManager and AudioSource to this GameObject, so calling it again
        // on the same object stacks components.
        AudioSource comp1 = gameObject.AddComponent<AudioSource>();
        bgmManager.audioSource = comp1;

        // からだったら取得しなおす
        if (bgmManager == null)
        {
            Transform child = transform.FindChild("BGMManager");
            if (child == null)
            {
                Debug.Log("BGMマネージャが取得できていません!");
                return;
            }
            bgmManager = child.GetComponent<BGMManager>();
            if (bgmManager == null)
            {
                Debug.Log("BGMマネージャが取得できていません!");
                return;
            }
        }
        
        
        // BGM再生
        AudioDefine.BGM_KIND bgmKind = AudioDefine.BGM_KIND.NONE;
        // OPENING and ENDING use the OPENING track. TITLE, FARM, CHARACTERS, RECIPE, SHOP, RANKING
        // and PROFILE use FARM. ACTION_SELECT uses ACTION_STAGE_SELECT, and ACTION and
        // ACTION_RESULT use ACTION_BATTLE. Any other scene keeps NONE.
        switch (nowSceneName)
        {
            case Scene_Define.SCENE_NAME.OPENING:
                bgmKind = AudioDefine.BGM_KIND.OPENING;
            	break;
			case Scene_Define.SCENE_NAME.TITLE:
				bgmKind = AudioDefine.BGM_KIND.FARM;
			break;
			case Scene_Define.SCENE_NAME.FARM:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.CHARACTERS:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.RECIPE:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.SHOP:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.RANKING:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.PROFILE:
				bgmKind = AudioDefine.BGM_KIND.FARM;
            	break;
            case Scene_Define.SCENE_NAME.ACTION_SELECT:
				bgmKind = AudioDefine.BGM_KIND.ACTION_STAGE_SELECT;
            	break;
            case Scene_Define.SCENE_NAME.ACTION:
				bgmKind = AudioDefine.BGM_KIND.ACTION_BATTLE;
            	break;
            case Scene_Define.SCENE_NAME.ACTION_RESULT:
				bgmKind = AudioDefine.BGM_KIND.ACTION_BATTLE;
            	break;
            case Scene_Define.SCENE_NAME.ENDING:
				bgmKind = AudioDefine.BGM_KIND.OPENING;
                break;
            default:
                break;
        }

		// BGM plays only when the saved config flag is on; otherwise the manager exists but plays
		// nothing.
		if(LocalSaveManager.GetData<LocalSaveConfig>().bgm) {
            bgmManager.PlayBGM(bgmKind);
		}
    }

    /// <summary>
    /// 共通SEロード
    /// </summary>
    private void LoadCommonSE()
    {
        string[] seIdList = 
        {
            "se_common_fusuma_open",
            "se_common_fusuma_close",
            "se_common_makimono",
            "se_common_yes_button",
            "se_common_no_button",
        };

        LoadSE(seIdList);
    }

    public void CheckReceiptData() {
        // A new PurchaseManager is added each time this runs, and StartPurchaseRetry is called on
        // it right away.
        purchaseManager = gameObject.AddComponent<PurchaseManager>();
        purchaseManager.StartPurchaseRetry();
    }

    public void PopupButtonResult(PopupDefine.POPUP_BUTTON popButton) {
        // Closing a popup clears only the sub-window flag, so CantTapSubWindow turns false while
        // cantTapButton stays set.
        SetSubWindowActiveFlag(false);
    }

    /// <summary>
    /// Footerの状態判定を行います。
    /// シーン遷移時に実行
    /// </summary>
    public void DontDestroyObjectInit(Scene_Define.SCENE_NAME nowSceneName)
    {
		// The manager is found by name, so the name set after instantiating is what lets later
		// scenes reuse it instead of creating another.
		GameObject dontDestroyManager = GameObject.Find("DontDestroyManager");
		DontDestroyManager dontDestroyManagerComp = null;
		// ヘッダー
		if (dontDestroyManager == null) {
			dontDestroyManager = (GameObject)Instantiate(Resources.Load("Common/Prefab/DontDestroyManager"));
			dontDestroyManager.name = "DontDestroyManager";
		}
		dontDestroyManagerComp = dontDestroyManager.GetComponent<DontDestroyManager>();

        GameObject headerObj = dontDestroyManagerComp.HeaderObject;
        GameObject footerObj = dontDestroyManagerComp.FooterObject;

		// Header and footer are created only when the manager's fields are empty, then stored on
		// the manager so later scenes reuse them.
		if (headerObj == null)
        {
            headerObj = (GameObject)Instantiate(Resources.Load("Common/Prefab/Header"));
            headerObj.name = "Header";
			dontDestroyManagerComp.HeaderObject = headerObj;
        }
        // フッター
        if (footerObj == null)
        {
            footerObj = (GameObject)Instantiate(Resources.Load("Common/Prefab/Footer"));
            footerObj.name = "Footer";
            dontDestroyManagerComp.FooterObject = footerObj;
        }

		// UI非表示フラグがtrueだったら非表示にする
		headerObj.SetActive(!UIHiddenFlag);
		footerObj.SetActive(!UIHiddenFlag);
        // 遷移後に削除しない
        DontDestroyOnLoad(headerObj);
        DontDestroyOnLoad(footerObj);
		DontDestroyOnLoad(dontDestroyManager);

        FooterController footerCtrl = footerObj.GetComponent<FooterController>();
        if ( footerCtrl != null )
        {
            footerCtrl.CheckFooterButtonState(nowSceneName);
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Finalize()
    {
        CheckEndCommunicate();
        StopCoroutines();
    }

    /// <summary>
    /// 通信中のものが無いかどうか確認
    /// </summary>
    public void CheckEndCommunicate()
    {
    }

    /// <summary>
    /// Coroutineであることがわかってるものをはじめに止めます
    /// </summary>
    public void StopCoroutines()
    {
    }

    public void LoadStart(UnityAction callback)
    {
        SceneChangeAnimation.LoadStart(()=> {
            callback();
        });
    }
    public void LoadEnd()
    {
        SceneChangeAnimation.LoadEnd();
    }

    public void SceneChange(Scene_Define.SCENE_NAME nextSceneName) {
        LoadStart(() => {
            // Scenes load by the enum member's name, so each SCENE_NAME value must match a scene
            // name in the build.
            SceneManager.LoadScene(nextSceneName.ToString());
        });
    }

    /// <summary>
    /// シーンステート設定
    /// </summary>
    public void SetSceneState(Scene_Define.SCENE_CHANGE_STATE state)
    {
        m_playingData.sceneChangeState = state;
    }

    /// <summary>
    /// サブウィンドウ有効フラグの設定
    /// </summary>
    public void SetSubWindowActiveFlag(bool isActive)
    {
        m_playingData.subWindowIsActive = isActive;
    }

    /// <summary>
    /// シーンステート取得
    /// </summary>
    public Scene_Define.SCENE_CHANGE_STATE GetSceneState()
    {
        return m_playingData.sceneChangeState;
    }
    

    /// <summary>
    /// サブウィンドウ有効フラグの取得
    /// </summary>
    public bool GetSubWindowActiveFlag()
    {
        return m_playingData.subWindowIsActive;
    }

    // サブウィンドウが展開していたら押せないボタンの判定を行います
    public bool CantTapSubWindow()
    {
        // True only when both the tap lock and the sub-window flag are set.
        if(m_playingData.cantTapButton && GetSubWindowActiveFlag()) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets both flags in one step, so CantTapSubWindow returns true until ResetCantTapSubWindow
    /// clears both or PopupButtonResult clears the sub-window flag.
    /// </summary>
    public void SetCantTapSubWindow() {
        m_playingData.cantTapButton = true;
        m_playingData.subWindowIsActive = true;
    }

    public void ResetCantTapSubWindow() {
        m_playingData.cantTapButton = false;
        m_playingData.subWindowIsActive = false;
    }

    public void PostWebRequest<Response>(APIData apiData, UnityAction<Response> callback) {
        UnityAction<APIData.BaseResponse> maintenanceErrorCallback = (APIData.BaseResponse res) => {
            try {
                Debug.Log("ment_message:" + res.ment_message);
                // Error code EC0201 means maintenance. The flag and server message go into the
                // statics, then the title scene shows the maintenance popup directly while other
                // scenes change to the title.
                if (!res.bl_result && res.error_cd == "EC0201") {
                    Debug.Log("メンテナンス中");
                    isMaintenance = true;
                    maintenanceMessage = res.ment_message;
                    if (m_playingData.nowSceneName == Scene_Define.SCENE_NAME.TITLE) {
                        TitleManager.ShowMaintenancePopUp();
                    } else {
                        SceneChange(Scene_Define.SCENE_NAME.TITLE);
                    }
                } else {
                    // Any other response clears the maintenance flag, so a later normal reply ends
                    // the maintenance state.
                    isMaintenance = false;
                }
            } catch {
                
            }
        };

        UnityAction<APIData.BaseResponse> noVersionCallback = (APIData.BaseResponse res) => {
            try {
                Debug.Log("VersionUrl:" + res.update_version.store_url);
                // EC0501 means the version is outdated; both branches show the same version popup,
                // so the current scene makes no difference.
                if (!res.bl_result && res.error_cd == "EC0501") {
                    VersionClassAPIData vcad = res.update_version;
                    Debug.Log("ヴァージョンが最新ではありません。");
                    if (m_playingData.nowSceneName == Scene_Define.SCENE_NAME.TITLE) {
                        TitleManager.ShowVersionPopUp(vcad);
                    } else {
                        TitleManager.ShowVersionPopUp(vcad);
                    }
                }
            } catch {
                
            }
        };

        // The post runs as a coroutine on this component, so it stops if this GameObject is
        // destroyed.
        StartCoroutine(apiData.Post<Response>(callback, maintenanceErrorCallback, noVersionCallback, IsTimeOut));
    }

    private void IsTimeOut() {
        
        // Closing the popup and pressing its button both return to the title scene.
        PopUpConfig config = new PopUpConfig("通信エラーが発生しました。\nタイトルへ戻ります。", () => {
            SceneChange(Scene_Define.SCENE_NAME.TITLE);
        });
        
        config.addButton(new PopupButtonConfig("決定", () => {
            SceneChange(Scene_Define.SCENE_NAME.TITLE);
        }, ButtonSeKind.Yes));
        
        PopUpMenu.ShowPopUp(config);
        
    }
    
    /// <summary>
    /// 共通SE読み込み
    /// </summary>
    /// <param name="seIdList"></param>
    public void LoadSE(string[] seIdList)
    {
        foreach (string seID in seIdList)
        {
            // 共通はDontDestroyのオブジェクトに着けさせます
            seManager.LoadSE(gameObject,seID);
        }
    }

    public void PlaySE(string seId)
    {
        seManager.Play(seId);
    }

    public void StopSE(string seId)
    {
        seManager.Stop(seId);
    }
}

/// <summary>
/// GetSceneState() と比べるシーン進行中（演出なし）の状態名
/// </summary>
public class SceneState
{
    /// <summary>
    /// All three names equal NONE, so comparing GetSceneState() with any of them tests the same
    /// state.
    /// </summary>
    public const Scene_Define.SCENE_CHANGE_STATE NONE = Scene_Define.SCENE_CHANGE_STATE.NONE;
    public const Scene_Define.SCENE_CHANGE_STATE STATE_MAIN = NONE;
    public const Scene_Define.SCENE_CHANGE_STATE Pingpong = NONE;
}
