/*
 * Opens one menu popup per tap. TapEvent closes the menu through the scene's MenuManager and loads
 * the prefab whose path matches item. It then instantiates the prefab at screen centre, registers
 * it with MenuManager, marks a sub-window active and parents it under the popup manager.
 */
using UnityEngine;

public class MenuPopupButton : EventBase
{
    /// <summary>
    /// ポップアップの項目
    /// </summary>
    public enum MenuItems
    {
        /// <summary>
        /// NONE, CashClear and Close have no prefab path, so tapping them only closes the menu.
        /// </summary>
        NONE = 0, Config, Status, Profile, ItemList, Ranking, Help, About
        , CashClear = 11     // キャッシュクリアボタン
        , Close = 12         // 閉じるボタン
    }
    public MenuItems item;

    /// <summary>
    /// ポップアップ用プレハブのパス
    /// </summary>
    private const string m_configPrefabPath = "Scenes/Menu/Prefabs/ConfigPopup";
    private const string m_statusPrefabPath = "Scenes/Menu/Prefabs/StatusPopup";
    private const string m_profilePrefabPath = "Scenes/Menu/Prefabs/ProfilePopup";
    private const string m_itemListPrefabPath = "Scenes/Menu/Prefabs/ItemListPopup";
    private const string m_rankingPrefabPath = "Scenes/Menu/Prefabs/RankingPopup";
    private const string m_helpPrefabPath = "Scenes/Menu/Prefabs/HelpPopup";
    private const string m_aboutPrefabPath = "Scenes/Menu/Prefabs/AboutPopup";

	// Use this for initialization
	void Start () {
        Initialize();
    }

    // タップ時に入るイベント
    public override void TapEvent()
    {
        Debug.Log("" + item);

		MenuManager menuManager = GameObject.Find("Canvas/Header/MenuManager").GetComponent<MenuManager>();
		if (menuManager == null)
		{
			return;
		}
		
		// メニューを閉じる.
		menuManager.CloseMenuPopup();

		// Prefab名.
		GameObject prefab = null;

		switch (item)
		{
			case MenuItems.Config:
				prefab = (GameObject)Resources.Load( m_configPrefabPath );
				break;
			case MenuItems.Status:
				prefab = (GameObject)Resources.Load( m_statusPrefabPath );
				break;
			case MenuItems.Profile:
				prefab = (GameObject)Resources.Load( m_profilePrefabPath );
				break;
			case MenuItems.ItemList:
				prefab = (GameObject)Resources.Load( m_itemListPrefabPath );
				break;
			case MenuItems.Ranking:
				prefab = (GameObject)Resources.Load( m_rankingPrefabPath );
				break;
			case MenuItems.Help:
				prefab = (GameObject)Resources.Load( m_helpPrefabPath );
				break;
			case MenuItems.About:
				prefab = (GameObject)Resources.Load( m_aboutPrefabPath );
				break;
			default:
				return;
		}
		
		// プレハブを読み込めなかった.
		if (prefab == null)
		{
			Debug.Log( "プレハブの読み込みに失敗しました." );
			return;
		}

		// Screen centre in pixels; the later SetParent keeps this world position.
		Vector3 pos = new Vector3 (Screen.width / 2, Screen.height / 2);
		GameObject go = (GameObject)Instantiate(prefab, pos, new Quaternion());

		// ポップアップの状態とオブジェクトを登録.
		menuManager.AddPopupList(go);

		// Runs only after a prefab loaded and was instantiated.
		GameObject.Find( "SceneObjects/Managers/SceneManager" ).GetComponent<SceneCommon>().SetSubWindowActiveFlag( true );

		// ポップアップの親を設定.
		go.transform.SetParent( GameObject.Find( "Canvas/UIManager/PopupManager" ).transform );
		// SetParent keeps world transforms by default, so scale is reset to 1 under the new
		// parent.
		go.transform.localScale = new Vector3( 1, 1, 1 );
        // Named after the enum value, for example Ranking.
        go.transform.name = "" + item;
	}
}
