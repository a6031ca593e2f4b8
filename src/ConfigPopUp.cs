/*
 * Shows the settings popup with on and off toggles for notifications, music and sound effects.
 * Start marks a sub window as open, reads the saved values into local flags, and draws the
 * buttons. The toggles change only those local copies. The decision button applies the music
 * setting and writes all three values to the local save; cancel drops the changes. Both buttons
 * clear the sub-window flag before the popup closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigPopUp : PopUpMenu {

    public Sprite onSprite;
    public Sprite offSprite;

    public GameObject notificationConfig;
    public GameObject bgmConfig;
    public GameObject seConfig;

    bool notification = true;
    bool bgm = true;
    bool se = true;

    // Use this for initialization
    void Start()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        LoadConfig();
        SetButtonState();
    }

    /// <summary>
    /// ポップアップを表示するメソッド
    /// </summary>
    public static void ShowPopUp()
    {
        // The shared popup counter goes up before the prefab is created, and the popup starts with
        // an empty message.
        POPUP_NUM++;

        // インスタンスの生成
        GameObject g = (GameObject)Instantiate(Resources.Load("Scenes/Menu/Config/ConfigPopUpView"));
        ConfigPopUp p = g.GetComponent<ConfigPopUp>();
        PopUpConfig popUpConfig = new PopUpConfig("");
        p.Init(popUpConfig);
    }

    void SetButtonState()
    {
        ChangeButtonSprite(notificationConfig, notification);
        ChangeButtonSprite(bgmConfig, bgm);
        ChangeButtonSprite(seConfig, se);
    }

    /// <summary>
    /// The ON image gets the on sprite when the value is true, and the two sprites swap when it is
    /// false, so the lit side shows the current choice.
    /// </summary>
    void ChangeButtonSprite(GameObject obj, bool bl)
    {
        var onObj = obj.transform.FindChild("ON").gameObject.GetComponent<Image>();
        var offObj = obj.transform.FindChild("OFF").gameObject.GetComponent<Image>();
        if (bl)
        {
            onObj.sprite = onSprite;
            offObj.sprite = offSprite;
        }
        else {
            onObj.sprite = offSprite;
            offObj.sprite = onSprite;
        }
    }

    /// <summary>
    /// Only the music setting takes effect right away; the notification and sound effect values are
    /// only saved.
    /// </summary>
    void ReflectConfig()
    {
        if (bgm)
        {
            var bgmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<BGMManager>();
            var sceneManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            // The track is chosen by looking up the current scene's name in the scene-to-music
            // map, and it starts only if nothing is playing.
            if (!bgmManager.isPlayingBGM()){
                //BGM再生
                bgmManager.PlayBGM(AudioDefine.sceneNameToBGMKind[sceneManager.m_playingData.nowSceneName]);
            }

        }
        else {
            var bgmManager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<BGMManager>();
            if (bgmManager.isPlayingBGM()){
                //BGM停止
                bgmManager.StopBGM();
            }
        }
    }

    public void OnClickNotificationOnButton()
    {
        // Each toggle redraws only when the value really changes.
        if (!notification) {
            notification = true;
            SetButtonState();
        }
    }

    public void OnClickNotificationOffButton()
    {
        if (notification) {
            notification = false;
            SetButtonState();
        }
    }

    public void OnClickBGMOnBUtton()
    {
        if (!bgm) {
            bgm = true;
            SetButtonState();
        }
    }

    public void OnClickBGMOffButton()
    {
        if (bgm) {
            bgm = false;
            SetButtonState();
        }
    }

    public void OnClickSEOnButton()
    {
        if (!se) {
            se = true;
            SetButtonState();
        }
    }

    public void OnClickSEOffButton()
    {
        if (se) {
            se = false;
            SetButtonState();
        }
    }

    public void OnClickConfigDecisionButton()
    {
        ReflectConfig();
        SaveConfig();
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        onClose();
    }

    public void OnClickCancelButton()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        onClose();
    }

    //--------------

    /// <summary>
    /// データをローカルセーブに保存する
    /// </summary>
    void SaveConfig()
    {
        LocalSaveManager.GetData<LocalSaveConfig>().notification = notification;
        LocalSaveManager.GetData<LocalSaveConfig>().bgm = bgm;
        LocalSaveManager.GetData<LocalSaveConfig>().se = se;
        // All three values are assigned before the single Save call.
        LocalSaveManager.Save();
    }

    /// <summary>
    /// データをローカルセーブから読み込む
    /// </summary>
    public void LoadConfig()
    {
        notification = LocalSaveManager.GetData<LocalSaveConfig>().notification;
        bgm = LocalSaveManager.GetData<LocalSaveConfig>().bgm;
        se = LocalSaveManager.GetData<LocalSaveConfig>().se;
    }

}
