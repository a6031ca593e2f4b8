/*
 * Creates the news detail popup the same way, with a PopUpConfig built from an empty string. Start
 * raises the sub-window flag, while the close handler only calls onClose and leaves the flag
 * untouched.
 */
using UnityEngine;

public class MessageDetailPopUpGenerator : PopUpMenu
{
    private void Start()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    public static GameObject ShowPopUp()
    {
        PopUpMenu.POPUP_NUM++;
        GameObject obj = Instantiate(Resources.Load<GameObject>("Scenes/Farm/Message/MessageDetailPopUpView"));
        obj.name = "MessageDetailPopUpView";

        MessageDetailPopUpGenerator generator = obj.GetComponent<MessageDetailPopUpGenerator>();

        PopUpConfig config = new PopUpConfig(string.Empty);

        generator.Init(config);

        return obj;
    }
    public void OnClickCloseButton()
    {
        onClose();
    }
}
