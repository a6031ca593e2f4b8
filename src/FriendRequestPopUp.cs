/*
 * Friend request list popup: ShowPopUp loads the view and fills its scroll content with one
 * FriendRequestPanel per request. It then runs the popup Init with the list title.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

// 友達申請のポップアップ
// UserCodeからUserInfomationを作成
public class FriendRequestPopUp : VirticalPopUp
{
    /// <summary>
    /// フレンド申請ポップアップ表示
    /// </summary>
    public static void ShowPopUp(UserClassAPIData[] requests)
    {
        POPUP_NUM++;
        GameObject view = Instantiate(Resources.Load<GameObject>("Scenes/Friend/FriendRequestPopUpView"));
        FriendRequestPopUp popUp = view.GetComponent<FriendRequestPopUp>();
        PopUpConfig config = new PopUpConfig("友達申請一覧");
        popUp.setRequests(requests);
        popUp.Init(config);
    }

	/// <summary>
	/// 友達申請一覧を設定する.
	/// </summary>
	/// <param name="requests">Requests.</param>
	private void setRequests( UserClassAPIData[] requests )
	{
		// contentオブジェクトを取得.
		GameObject content = this.transform.Find("Mask/ContentPanel/ScrollView/Viewport/Content").gameObject;
		// An empty array leaves only the spacer added below; a null array throws here.
		foreach( UserClassAPIData request in requests )
		{
			//FriendRequestPanel を生成.
			GameObject requestPanel = Instantiate(Resources.Load<GameObject>("Scenes/Friend/FriendRequestPanel"));
			requestPanel.transform.localScale = this.transform.localScale;
			requestPanel.transform.SetParent(content.transform);
			requestPanel.GetComponent<FriendRequestPanel>().setData(request);
		}

		//スクロールバー用のオブジェクトを生成
		GameObject scrollobj = Instantiate(new GameObject());
		// The spacer keeps a minimum height of 20 and, being parented last, sits after the last
		// panel in the content layout.
		scrollobj.AddComponent<LayoutElement>();
		scrollobj.GetComponent<LayoutElement>().minHeight = 20;
		scrollobj.transform.localScale = this.transform.localScale;
		scrollobj.transform.SetParent(content.transform);
	}

}
