/*
 * Attached to one help entry: Start wires the child Button to open a message detail popup that
 * shows the help text for this entry's buttonKind.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDetailPopUp : MonoBehaviour {

    //タップされたボタンの種類
    [SerializeField]
    public HelpPopUp.buttonKind buttonKind;

    GameObject messageDetailPopUp;

    // Use this for initialization
    void Start()
    {
        Button tapButton = this.transform.FindChild("Button").gameObject.GetComponent<Button>();

        tapButton.onClick.AddListener(OpenHelpDetailPopUp);

    }

    //指定されたボタンの説明文章をメッセージポップアップ内に表示する
    private void OpenHelpDetailPopUp()
    {
        GameObject popup =MessageDetailPopUpGenerator.ShowPopUp();

        //以下のパスと諍は MessageDetailPopup.cs と MessageDetailPopUpView.prefab による
        string detailTextString = "Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText";
        // The text comes from HelpPopUp.helpText, filled in HelpPopUp.Start; NONE has no entry, so
        // looking it up throws KeyNotFoundException.
        Text detail = popup.transform.FindChild(detailTextString).gameObject.GetComponent<Text>();

        //説明文字を表示する
        detail.text=HelpPopUp.helpText[buttonKind];

    }

}
