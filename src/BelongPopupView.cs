/*
 * Belongings list popup: Start creates one BelongItem icon under Content for each item id in the
 * saved ItemAmount table, then scrolls the list to its start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BelongPopupView : PopUpMenu {

    public ScrollRect scrollView;

    //持ち物の出現位置
    public Transform Content;
    //持ち物の画像アイコンのプレハブ
    public GameObject IconImagePrafab;

    private Vector2 swipPos;

    public float targetPosition;

    /// <summary>
    /// 持ち物ボタンをタップした時の処理
    /// </summary>
    public static void ShowPopUp()
    {
        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Scenes/Menu/Belong/BelongPopupView"));
        BelongPopupView popUp = view.GetComponent<BelongPopupView>();
        PopUpConfig config = new PopUpConfig(string.Empty);
        popUp.Init(config);
    }

    private void Start()
    {
        GameObject manager = GameObject.Find("SceneObjects/Managers/SceneManager");

        manager.GetComponent<SceneCommon>().SetSubWindowActiveFlag(true);

        //LocalSaveのItemAmount内を初期化して持ち物アイテムをセットする
        Dictionary<string, int> amount = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount;
        // Only the keys are used here, because each icon reads its own count through ItemManager;
        // an empty table leaves the list empty.
        foreach( string item in amount.Keys)
        {
            GameObject image = Instantiate(IconImagePrafab);

            image.GetComponent<BelongItem>().SetItem(item);

            image.transform.SetParent(Content.transform);
            // SetParent keeps the world scale by default, which can change the local scale, so the
            // local scale is reset to 1 after parenting.
            image.transform.localScale = new Vector3(1, 1, 1);
        }

        
        // 0 is the left end of a horizontal ScrollRect, so the first icon is in view.
        scrollView.horizontalNormalizedPosition=0;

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

}
