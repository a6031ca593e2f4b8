/*
 * Handles taps on a waste land plot. A tap opens a popup that offers to spend one IFU00001 item,
 * and using it raises the user's ReleaseFieldLine count, saves, and starts the field manager's
 * release effect. The scene manager's sub-window flag is raised when the popup opens and cleared
 * through SetSubWindowDisactive by the close button and the popup's own callback. Tapped opens
 * nothing when taps are disabled or the flag is already set.
 */
using UnityEngine;

/// <summary>
/// 畑のオブジェクトクラス。
/// </summary>
public class WasteLand_Action : BaseFarmObject
{
    /// <summary>
    /// シーンマネージャーのオブジェクト。
    /// </summary>
    private GameObject sceneManagerObject;

    /// <summary>
    /// フィールドマネージャーのコンポーネント。
    /// </summary>
    private FieldManager fieldManager;

    /// <summary>
    /// シーン共通マネージャーのコンポーネント。
    /// </summary>
    private SceneCommon sceneCommon;

    /// <summary>
    /// 鍬の保有数。
    /// </summary>
    private int kuwaAmount;


    // Use this for initialization
    void Start()
    {
        //オブジェクトの取得
        sceneManagerObject = GameObject.Find("SceneObjects/Managers/SceneManager");
        if (sceneManagerObject == null)
        {
            Debug.Log("オブジェクトの取得に失敗しました。");
        }

        //コンポーネントの取得
        fieldManager = sceneManagerObject.GetComponent<FieldManager>();
        if (fieldManager == null)
        {
            Debug.Log("クラスの取得に失敗しました。");
        }

        //共通スクリプトを呼ぶ
        sceneCommon = sceneManagerObject.GetComponent<SceneCommon>();
    }

    /// <summary>
    /// 土地がタッチされた時発生するメソッド
    /// </summary>
    public override void Tapped()
    {
        // Both refusal branches end the tap with no action; they differ only in which condition
        // stops it.
        if (sceneCommon.m_playingData.cantTapButton)       //操作禁止なら
        {
            //なにもしない
        }
        else if (sceneCommon.GetSubWindowActiveFlag() == true)            //他のメニューを開いているときは不可
        {
            return;
        }
        else
        {
            PushKuwaButton();

            // The flag is raised after the popup is requested and stays raised until a close path
            // calls SetSubWindowDisactive.
            GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        }
    }

    /// <summary>
    /// ポップアップのサブウィンドウ(黒板)を非表示にする。
    /// </summary>
    public void SetSubWindowDisactive()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
    }

    /// <summary>
    /// 鍬ボタンを押した時の動作を制御するメソッド
    /// </summary>
    public void PushKuwaButton()
    {
        //鍬の保有数取得
        kuwaAmount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IFU00001"];

        // A count of one or more shows the count and a use button; zero shows only a close button.
        if(kuwaAmount >= 1)
        {
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_useKuwa + "\n\n" + "鍬の所持数 " + kuwaAmount+ " 本", SetSubWindowDisactive);
            popUpConfig.addButton(new PopupButtonConfig("使用する", PushUseKuwaButton, ButtonSeKind.Yes));
            popUpConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.No));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
        else
        {
            PopUpConfig popUpConfig = new PopUpConfig(TextDataMaster.GetText().farm_noKuwa, SetSubWindowDisactive);
            popUpConfig.addButton(new PopupButtonConfig("閉じる", SetSubWindowDisactive, ButtonSeKind.Yes));
            PopUpMenu.ShowPopUp(popUpConfig);
        }
        
    }

    /// <summary>
    /// The count shown earlier is not rechecked here; the ItemControll call with -1 decides whether
    /// one item can be taken.
    /// </summary>
    public void PushUseKuwaButton()
    {
        bool result;

        //鍬の使用
        result = ItemManager.ItemControll("IFU00001", -1);

        //畑開放エフェクトを呼ぶ
        if (result)
        {
            // 畑開放行をひとつ増やす
            LocalSaveManager.GetData<LocalSaveUser>().ReleaseFieldLine++;
            // Saved before the effect starts, so the raised line count is already stored when the
            // effect begins.
            LocalSaveManager.Save();
            fieldManager.StartReleaseEffect();
        }
    }

}
