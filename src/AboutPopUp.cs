/*
 * Shows the About popup, marking the scene's sub window as active while it is open and clearing
 * that flag on close. Its two content buttons either open a message detail popup filled with the
 * credit text, or build a mailto link and hand it to the platform's URL handler. The mail body
 * carries the player's user code, OS and device model. ShowPopUp loads and initializes the view,
 * and Start then wires the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutPopUp: PopUpMenu
{

    private void Start()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
        SetButtonEvent();
    }

    /// <summary>
    /// Aboutポップアップ表示
    /// </summary>
    public static void ShowPopUp()
    {
        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Scenes/Menu/About/AboutPopUpView"));
        AboutPopUp popUp = view.GetComponent<AboutPopUp>();
        PopUpConfig config = new PopUpConfig(string.Empty);
        popUp.Init(config);
    }

   

    /// <summary>
    /// ×ボタンタップ時の処理
    /// </summary>
    public void OnClickCloseButton()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);

        onClose();
    }

    private void SetButtonEvent()
    {
        // Both paths must match the prefab hierarchy; if a child is missing, FindChild returns
        // null and the GetComponent call throws.
        Button creditButton = transform.FindChild("Mask/ContentPanel/CreditButton").GetComponent<Button>();
        Button contactUsButton = transform.FindChild("Mask/ContentPanel/ContactUsButton").GetComponent<Button>();


        creditButton.onClick.AddListener(OpenCreditPopUp);
        contactUsButton.onClick.AddListener(OpenMailSoftware);


    }

    private void OpenCreditPopUp()
    {
        GameObject popup= MessageDetailPopUpGenerator.ShowPopUp();

      // 以下のパスと諍はMessageDetailPopup.cs と　MessageDetailPopUpView.prefabによる
        string detailTextString = "Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText";
        Text detail = popup.transform.FindChild(detailTextString).gameObject.GetComponent<Text>();

        //クレジット表示
        detail.text = TextDataMaster.GetText().menu_about_Credit;


    }

    //お問い合わせメールを開く
    public static void OpenMailSoftware()
    {
       //UserCode,OS,Deviceをお問い合わせメールの本文に入力する

        string userCode= LocalSaveManager.GetData<LocalSaveUser>().UserCode;
        Debug.Log("userCode："+userCode);

        string osInfo=SystemInfo.operatingSystem;
        Debug.Log("osInfo：" + osInfo);

        string deviceName = SystemInfo.deviceModel;
        Debug.Log("deviceModel" + deviceName);

        // The body ends with a fixed block holding the user code, OS and device, which the text
        // asks the sender not to edit.
        string body = "お問い合わせ内容をご記入の上、宛先を変更せずにメールを送信してください。\n\n●お問い合わせ内容\n------------------\n\n\n-----------------\n※メールの受信指定を行っている場合は、「@studio.example」からの受信を許可するよう設定変更をお願い致します。\n\n※以下の内容は変更しないでください。\n-------------------\nUserCode:"
            + userCode + "\nOS:" + osInfo + "\nDevice:" + deviceName + "\n------------------";

        string mail = "support@studio.example";

        string subject = MyEscapeURL("まめまめ大行進 お問い合わせ");
        body = MyEscapeURL(body);

        // Subject and body are escaped separately, so an "&" or "?" inside them cannot break the
        // query string of the mailto URL.
        Application.OpenURL("mailto:" + mail + "?subject=" + subject + "&body=" + body);
    }
    private static string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
