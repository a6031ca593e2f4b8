/*
 * Creates the news list popup: ShowPopUp increments PopUpMenu.POPUP_NUM, instantiates the prefab,
 * renames it and calls Init with a PopUpConfig built from a heading and null. Start raises the
 * SceneCommon sub-window flag, and the close handler clears it before onClose runs.
 */
using UnityEngine;

public class MessageBoxPopUpGenerator : VirticalPopUp
{
    private void Start()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    public static GameObject ShowPopUp()
    {
        PopUpMenu.POPUP_NUM++;
        GameObject obj = Instantiate(Resources.Load<GameObject>("Scenes/Farm/Message/MessagePopUpView"));
        obj.name = "MessagePopUpView";

        MessageBoxPopUpGenerator generator = obj.GetComponent<MessageBoxPopUpGenerator>();

        PopUpConfig config = new PopUpConfig("お知らせ", null);

        generator.Init(config);

        return obj;
    }

    public void OnClickCloseButton()
    {
        GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>().SetSubWindowActiveFlag(false);
        onClose();
    }
}
