/*
 * Opens and closes the header menu popup and tracks other popups spawned from it. Start finds the
 * header MenuButton and makes it call CreateMenuPopup, which first destroys every tracked popup.
 * It then either closes an existing MenuPopup child or instantiates a new one at screen center and
 * wires its back panel, close and cache clear buttons. Every open sets the scene's sub window flag
 * and every close clears it; RemovePopupList also clears it once no tracked popup is left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    private string m_menuPopupResourcePath = "Scenes/Menu/Prefabs/MenuPopup";
    private string m_menuPopupName = "MenuPopup";

    private string m_menuButtonPath = "Canvas/Header/MenuButton";
    private string m_menuBackPanelPath = "BackPanel";
    private string m_menuCloseButtonPath = "CloseButton";
    private string m_menuCashClearButtonPath = "CashClearButton";
    private List<GameObject> m_popupObjectList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        Button menuButton = null;
        int index = 0;

        // Repeats while the lookup gives no Button. On the pass where index is 51 (the 52nd),
        // Start returns without adding the listener, even if that pass found the button.
        while (menuButton == null)
        {
            menuButton = GameObject.Find(m_menuButtonPath).GetComponent<Button>();

            if (index > 50)
            {
                return; //念のため無限ループ防止
            }
            index++;
        }

        menuButton.onClick.AddListener(CreateMenuPopup);
    }

    public void AddPopupList(GameObject popupObject)
    {
        m_popupObjectList.Add(popupObject);
    }

    public void RemovePopupList(GameObject popupObject)
    {
        m_popupObjectList.Remove(popupObject);

        // The sub window flag is cleared only when the last tracked popup is removed.
        if (m_popupObjectList.Count < 1)
        {
            SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            manager.SetSubWindowActiveFlag(false);
        }
    }

    //ポップアップしているオブジェクトを削除する
    public void DestroyPopupObjects()
    {
        foreach (GameObject obj in m_popupObjectList)
        {
            // Destroyed Unity objects compare equal to null, so entries already destroyed
            // elsewhere are skipped.
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        m_popupObjectList = new List<GameObject>();
    }

    public void CreateMenuPopup()
    {
        DestroyPopupObjects(); //新しく開く時に閉じるボタンを残さないように一度全て閉じて開く

        SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();

        Transform popupObject = this.transform.FindChild(m_menuPopupName);
        // A MenuPopup child means the menu is already open, so the button acts as a toggle and
        // closes it.
        if (popupObject != null)
        {
            manager.SetSubWindowActiveFlag(false);
            Destroy(popupObject.gameObject);
            return;
        }

        var width = Screen.width / 2;
        var height = Screen.height / 2;

        var menuPopup = (GameObject)Instantiate(Resources.Load(m_menuPopupResourcePath), new Vector3(width, height, 0), new Quaternion());
        manager.SetSubWindowActiveFlag(true);

        menuPopup.transform.SetParent(this.transform);
        menuPopup.transform.localScale = new Vector3(1, 1, 1);

        // Fixed name that both this toggle check and CloseMenuPopup search for.
        menuPopup.transform.name = m_menuPopupName;

        Button backPanelButton = menuPopup.transform.FindChild(m_menuBackPanelPath).GetComponent<Button>();
        backPanelButton.onClick.AddListener(CloseMenuPopup);

        Button closeButton = menuPopup.transform.FindChild(m_menuCloseButtonPath).GetComponent<Button>();
        closeButton.onClick.AddListener(CloseMenuPopup);

        Button cashClearButton = menuPopup.transform.FindChild(m_menuCashClearButtonPath).GetComponent<Button>();
        cashClearButton.onClick.AddListener(CashClear);
    }

    public void CloseMenuPopup()
    {
        Transform popupObject = this.transform.FindChild("MenuPopup");
        if (popupObject != null)
        {
            SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
            manager.SetSubWindowActiveFlag(false);
            Destroy(popupObject.gameObject);
        }
    }

    public void CashClear()
    {

    
    }
}
