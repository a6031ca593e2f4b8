/*
 * Opens the icon selection popup. It instantiates the popup prefab and passes the id and current
 * player icon to its IconSelect before that component's Start builds the grid, then sets up a
 * single decide button.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// アイコン選択表示ビュー
/// </summary>
public class IconSelectPopupView : PopUpMenu {

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="decideCallBack">Decide call back.</param>
	public void showPopUp(string id, Image icon, UnityEngine.Events.UnityAction decideCallBack) {
		GameObject go = Instantiate((GameObject)Resources.Load("Scenes/Menu/Profile/IconSelectPopUpView"));

        IconSelectPopupView view = go.GetComponent<IconSelectPopupView>();

        // This path must match the popup prefab's hierarchy.
        IconSelect iconSelect =  go.transform.FindChild("Mask/ContentPanel/EditPopup_Icon").GetComponent<IconSelect>();
        iconSelect.stageId = id;
        iconSelect.PlayerIcon =  icon;
        
		PopUpConfig config = new PopUpConfig( "あいこん選択", null );
		config.addButton( new PopupButtonConfig( "決定", decideCallBack ));
        view.Init(config);
	}
}
