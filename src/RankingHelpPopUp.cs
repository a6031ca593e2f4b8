/*
 * Help popup that flags the scene's sub-window as open in Start. Its static ShowPopUp increments
 * the shared popup count, instantiates the message-detail prefab under a fixed name and
 * initialises it with an empty config.
 */
using UnityEngine;


public class RankingHelpPopUp : PopUpMenu {

    void Start()
    {
          GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    public static GameObject ShowPopUp()
    {
        ++POPUP_NUM;
        GameObject messageDetailPopUp = Instantiate(Resources.Load<GameObject>("Scenes/Farm/Message/MessageDetailPopUpView")) as GameObject;
        messageDetailPopUp.name = "MessageDetailPopUpView";

        MessageDetailPopUpGenerator popupGenerator = messageDetailPopUp.GetComponent<MessageDetailPopUpGenerator>();
        PopUpConfig popUpConfig = new PopUpConfig("");
        popupGenerator.Init(popUpConfig);

        return messageDetailPopUp;
    }

    public void OnClickCloseButton()
    {
        onClose();
    }
}
