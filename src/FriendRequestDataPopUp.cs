/*
 * Detail popup for one friend request. ShowPopUp instantiates the view and picks its buttons:
 * approve and reject for the notice tab, or cancel for the request tab. It then starts a profile
 * request and initializes the popup, and ProfileCallback later fills in the profile texts. The
 * static view and buttonNum hold the newest popup and its row index. The three button handlers
 * pass that index back to the FriendRequestPopUpView found in Start.
 */
using UnityEngine;
using UnityEngine.UI;

// 友達申請のポップアップ
// UserCodeからUserInfomationを作成
public class FriendRequestDataPopUp : PopUpMenu
{
	private UserClassAPIData data;
	/// <summary>
	/// Static, so opening a second detail popup overwrites the index, and RemovePopUp only reaches
	/// the newest view.
	/// </summary>
	private static int buttonNum;
	public static GameObject view;
	private FriendRequestPopUpView friendRequestPopUpView;

	void Start ()
	{
		friendRequestPopUpView = GameObject.Find("Canvas/UIManager/FriendRequest").GetComponent<FriendRequestPopUpView>();

	}

	/// <summary>
	/// フレンド申請Detailポップアップ表示
	/// </summary>
	public static void ShowPopUp(UserClassAPIData request, FriendRequestPopUpView.FRIEND_TAB_KIND tabKind,int num)
	{
		buttonNum = num;

		POPUP_NUM++;
		view = Instantiate(Resources.Load<GameObject> ("Scenes/Friend/FriendRequestDataPopUpView"));

		//popupViewを取得して
		GameObject approvalbtton = view.transform.FindChild ("Mask/ContentPanel/ApprovalButton").gameObject;
		GameObject rejectionbtton = view.transform.FindChild ("Mask/ContentPanel/RejectionButton").gameObject;
		GameObject requestcancelbtton = view.transform.FindChild ("Mask/ContentPanel/RequestCancelButton").gameObject;


		// Any other tab kind leaves the three buttons as the prefab has them.
		if (tabKind == FriendRequestPopUpView.FRIEND_TAB_KIND.FRIEND_NOTICE_TAB) {
			approvalbtton.SetActive (true);
			rejectionbtton.SetActive (true);
			requestcancelbtton.SetActive (false);
		} else if (tabKind == FriendRequestPopUpView.FRIEND_TAB_KIND.FRIEND_REQUEST_TAB) {
			approvalbtton.SetActive (false);
			rejectionbtton.SetActive (false);
			requestcancelbtton.SetActive (true);
		}



		FriendRequestDataPopUp popUp = view.GetComponent<FriendRequestDataPopUp> ();
		PopUpConfig config = new PopUpConfig (request.user_name);
		// setData only posts the request; the texts are written when ProfileCallback runs.
		popUp.setData (request);
		popUp.Init (config);


	}

	/// <summary>
	/// 申請ユーザーのプロフィールを取得する.
	/// </summary>
	/// <param name="request">Request.</param>
	private void setData (UserClassAPIData request)
	{
		ProfileAPIData api = new ProfileAPIData ();
		// Sends the requester's user_code under the key friend_user_code.
		api.SetRequest( "friend_user_code", request.user_code );

		GameObject manager = GameObject.Find ("SceneObjects/Managers/SceneManager");

		manager.GetComponent<SceneCommon>().PostWebRequest<ProfileAPIData.Response>(api, ProfileCallback);

	}

	public void ProfileCallback( ProfileAPIData.Response res ) {

		var result = res.bl_result;
		// When bl_result is false, every text keeps its prefab value.
		if (result) {
			Text profileName = this.transform.Find ("Mask/ContentPanel/Panel/Name/Text").GetComponent<Text> ();
			Text profileCode = this.transform.Find ("Mask/ContentPanel/Panel/ID/Text").GetComponent<Text> ();
			Text profileLastLogin = this.transform.Find ("Mask/ContentPanel/Panel/LastLogin/Text").GetComponent<Text> ();

			Text profileMessage = this.transform.Find ("Mask/ContentPanel/Panel/Message/Text").GetComponent<Text> ();
			Text profileScore = this.transform.Find ("Mask/ContentPanel/Panel/NowScore/Text").GetComponent<Text> ();
			Text profileTScore = this.transform.Find ("Mask/ContentPanel/Panel/TotalScore/Text").GetComponent<Text> ();
			Text profileLScore = this.transform.Find ("Mask/ContentPanel/Panel/LastWeekScore/Text").GetComponent<Text> ();
			Text profileRank = this.transform.Find ("Mask/ContentPanel/Panel/Rank/Text").GetComponent<Text> ();

			profileName.text = res.user_info.user_name;
			profileCode.text = res.user_info.user_code;
			profileLastLogin.text = res.user_info.last_login_datetime;
			profileMessage.text = res.user_info.greeting_message;
			profileScore.text = res.weekly_score.ToString ();
			profileTScore.text = res.total_score.ToString ();
			profileRank.text = res.weekly_rank.ToString ();

		}
	}

	public static void RemovePopUp(){
		Destroy (view);
	}



	/// <summary>
	/// These handlers use friendRequestPopUpView, so Start must have run and the FriendRequest
	/// object must exist under the canvas.
	/// </summary>
	public void approval(){
		this.friendRequestPopUpView.OnClickApprovalButton (buttonNum);
		
	}

	public void rejection(){
		this.friendRequestPopUpView.OnClickDenialButton (buttonNum);
		
	}

	public void Denial(){
		this.friendRequestPopUpView.OnClickFriendRequestCancelButton (buttonNum);

	}
}
