/*
 * Main menu popup. ShowPopUp opens it only when taps are allowed and no sub window is active, then
 * sets the sub window flag. Each Open method lets only the first tap through, closes the menu
 * (which clears the flag) and then shows the chosen popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニューポップアップ
/// </summary>
public class MenuPopUp : VirticalPopUp
{
    // popupを2つ出さないための判定
    private int popupCount = 0;

    /// <summary>
    /// メニューポップアップを表示
    /// </summary>
    public static void ShowPopUp()
    {
        SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
        // This check stops a second menu, or a menu over another popup, since both leave the flag
        // set.
        if (manager.m_playingData.cantTapButton || manager.GetSubWindowActiveFlag()) return;

        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Scenes/Menu/MenuPopUpView"));
        MenuPopUp popUp = view.GetComponent<MenuPopUp>();
        PopUpConfig config = new PopUpConfig("めにゅー");
        popUp.Init(config);

        //popup表示時に他のサブウィンドウとボタンを反応させないように設定する
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    /// <summary>
    /// ×ボタンタップ時の処理
    /// </summary>
    public void onClose()
    {
        // Declared without override, so only calls made through a MenuPopUp reference reach this
        // version and clear the flag.
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        base.onClose();
    }

    /// <summary>
    /// ボタンを押せるか調べる クリックに多段がけ防止
    /// </summary>
    private bool isShow()
    {
        // The counter never resets on this instance: the first call returns true (count 1), and
        // every later call returns false (count 2, 3, ...).
        popupCount++;
        if (popupCount > 1)
            return false;

        return true;
    }

    /// <summary>
    /// ランキングポップアップを開く
    /// </summary>
    public void OpenRankingPopup()
    {
        if (!isShow()) return;

        // Closing first clears the flag before the chosen popup is shown.
        onClose();
        NewRankingManager.OpenRankingPopup();
    }

    /// <summary>
    /// 設定ポップアップを開く
    /// </summary>
    public void OpenConfigPopUp()
    {
        if (!isShow()) return;

        onClose();
        ConfigPopUp.ShowPopUp();
    }

    /// <summary>
    /// 利用規約ポップアップを開く
    /// </summary>
    public void OpenTermsOfUserPopUp()
    {
        if (!isShow()) return;

        onClose();
        TermsOfUsePopUp.ShowPopUp();
    }

    /// <summary>
    /// Aboutポップアップを開く
    /// </summary>
    public void OpenAboutPopUp()
    {
        if (!isShow()) return;

        onClose();
        AboutPopUp.ShowPopUp();
    }



    /// <summary>
    /// ヘルプポップアップを開く
    /// </summary>
    public void OpenHelpPopUp()
    {
        if (!isShow()) return;

        onClose();
        HelpPopUp.ShowPopUp();

    }



    /// <summary>
    /// プロフィルポップアップを開く
    /// </summary>
    public void OpenProfilPopUp()
    {
        if (!isShow()) return;

        onClose();
        NewFriendProfileManager.OpenProfilePopup(LocalSaveManager.GetData<LocalSaveUser>().UserCode);
    }

    /// <summary>
    /// 持ち物ポップアップを開く
    /// </summary>
    public void OpenBelongingsPopup()
    {
        if (!isShow()) return;

        onClose();
        BelongPopupView.ShowPopUp();
    }
}
