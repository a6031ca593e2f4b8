/*
 * One icon in the belongings list: SetItem resolves the item by id and shows its icon and owned
 * amount, and OpenBelong opens a detail popup for that same item.
 */
using UnityEngine;
using UnityEngine.UI;

public class BelongItem : MonoBehaviour {

    ItemData item;

    //持ち物アイテムをセットする
    public void SetItem( string id )
    {

        item = ItemDataMaster.SearchItem(id);

        //画像アイコンをセットする
        this.gameObject.transform.FindChild("AmountButton").GetComponent<Image>().sprite = item.getIcon();
        //持ち物の数をセットする
        this.gameObject.transform.FindChild("Amount/AmountText").GetComponent<Text>().text = ItemManager.GetItemAmount(item.ItemID).ToString();
    }

    /// <summary>
    /// 持ち物ボタンをタップした時の処理
    /// </summary>
    public void OpenBelong()
    {
             // Relies on SetItem having run first, since item is passed straight to ShowPopUp.
             GameObject popupView = Instantiate(Resources.Load<GameObject>("Scenes/Menu/Belong/BelongDetilPopUpView"));

        BelongDetilPopupView belongDetilPopupView = popupView.GetComponent<BelongDetilPopupView>();

        belongDetilPopupView.ShowPopUp(item);
    }
}
