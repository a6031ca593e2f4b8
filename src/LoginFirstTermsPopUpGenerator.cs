/*
 * Shows the first-login terms-of-use popup: ShowPopUp bumps the shared popup counter, instantiates
 * and names the view from Resources, and initialises it with a title-only config. Start then
 * raises the scene's sub-window flag, and ClosePopUp lowers it again before running onClose.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Debug = UnityEngine.Debug;

/// <summary>
/// ログインしたときに、ユーザーに送るポップアップ
/// </summary>
public class LoginFirstTermsPopUpGenerator : VirticalPopUp
{
    void Start()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    public static GameObject ShowPopUp(){

        PopUpMenu.POPUP_NUM++;

        //スイッチ
        GameObject view = Instantiate<GameObject>(Resources.Load<GameObject>("Scenes/Title/FirstLoginTermsPopUpView"));
        view.name = "FirstLoginTermsPopUpView";
        LoginFirstTermsPopUpGenerator popupCanvas = view.GetComponent<LoginFirstTermsPopUpGenerator>();

        PopUpConfig conf = new PopUpConfig ("利用規約",null);

        popupCanvas.Init(conf);

        return view;

    }

    public void ClosePopUp(){
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        this.onClose();
    }

}
