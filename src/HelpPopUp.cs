/*
 * Help popup that marks the sub window active while open and builds the static helpText table that
 * each HelpDetailPopUp entry reads when tapped. Start rebuilds the table on every popup instance,
 * mapping each buttonKind except NONE to its text from TextDataMaster. OnClickCloseButton clears
 * the flag before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HelpPopUp: VirticalPopUp
{

    /// <summary>
    /// Static so HelpDetailPopUp can read it without a reference to this popup; it stays null until
    /// a HelpPopUp has run Start.
    /// </summary>
    public static Dictionary<buttonKind, string> helpText;

    private void Start()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);

        //helpTextの初期化
        Dictionary<buttonKind, string> text = new Dictionary<buttonKind, string>();

        text.Add(buttonKind.FARM, TextDataMaster.GetText().menu_help_Farm);
        text.Add(buttonKind.BATTOLE, TextDataMaster.GetText().menu_help_Battle);
        text.Add(buttonKind.STAGESELECT, TextDataMaster.GetText().menu_help_StageSelect);
        text.Add(buttonKind.SPIRIT, TextDataMaster.GetText().menu_help_Spirit);
        text.Add(buttonKind.RECIPE, TextDataMaster.GetText().menu_help_Recipe);
        text.Add(buttonKind.FRIEND, TextDataMaster.GetText().menu_help_Friend);
        text.Add(buttonKind.RANKING, TextDataMaster.GetText().menu_help_Ranking);
        text.Add(buttonKind.SHOP, TextDataMaster.GetText().menu_help_Shop);

        // Assigning a new dictionary, rather than adding to the old one, avoids the
        // ArgumentException that Add throws for an existing key when the popup opens again.
        helpText = text;
    }

    /// <summary>
    /// ヘルプポップアップを表示する
    /// </summary>
    public static void ShowPopUp()
    {
        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Scenes/Menu/Help/HelpPopUpView"));
        HelpPopUp popUp = view.GetComponent<HelpPopUp>();
        PopUpConfig config = new PopUpConfig("へるぷ");
        popUp.Init(config);
    }

    /// <summary>
    /// ×ボタンをタップした時の処理
    /// </summary>
    public void OnClickCloseButton()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);

        onClose();
    }

    //HelpPopUpのテキストのボタンの種類
    public enum buttonKind
    {
        NONE,
        FARM,
        BATTOLE,
        STAGESELECT,
        SPIRIT,
        RECIPE,
        FRIEND,
        RANKING,
        SHOP
    }

}
