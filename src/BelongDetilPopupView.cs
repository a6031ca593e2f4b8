/*
 * Detail popup for one owned item: it fills the name, description and icon from an ItemData on a
 * view that already exists, then runs the shared popup Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class BelongDetilPopupView : PopUpMenu {

    public ItemData item;

    //アイテムの説明文
    public Text ItemInfoText;
    //アイテム名
    public Text ItemNameText;
    //アイテム画像
    public Image ItemImage;

    /// <summary>
    /// 持ち物説明文のポップアップ表示
    /// </summary>
    public void ShowPopUp(ItemData showItem)
    {

        POPUP_NUM++;

        item = showItem;

        ItemInfoText.text = item.ItemDescription;
        ItemNameText.text = item.ItemName;
        ItemImage.sprite = item.getIcon();

        BelongDetilPopupView popUp = this.gameObject.GetComponent<BelongDetilPopupView>();
        PopUpConfig config = new PopUpConfig(string.Empty);
        popUp.Init(config);
    }

    private void Start()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        // Marks the sub window active; OnClickCloseButton only calls onClose and leaves this flag
        // as it is.
        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);
    }

    /// <summary>
    /// ×ボタンをタップした時の処理
    /// </summary>
    public void OnClickCloseButton()
    {

        onClose();
    }
}
