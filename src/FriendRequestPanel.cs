/*
 * One row of the friend request list. setData shows the requester's name and last login. The
 * approve and reject handlers remove the row and post the matching API request with the stored
 * user code.
 */
using UnityEngine;
using UnityEngine.UI;


// 友達申請のポップアップ
// UserCodeからUserInfomationを作成
public class FriendRequestPanel : MonoBehaviour
{

	public Image icon;
	public Text userName;
	public Text lastPlay;
	private UserClassAPIData data;

	//UserCode:org_user_code、UserName:user_name、Massage:greeting_message、LastPlay:last_login_datetime

	public void setData( UserClassAPIData request ){
		//各項目を初期化
		this.data = request;
		userName.text = request.user_name;
		lastPlay.text = request.last_login_datetime;
	}

	public void approval(){
		Debug.Log ("承認");
		//承認通知を送る
		Destroy (this.gameObject);
		// Destroy above only takes effect at the end of the frame, so this method still runs to
		// its end and data is still readable.
		SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		if (manager)
		{
			ApprovalApiData req = new ApprovalApiData ();

			//ここに承認フレンドのUserCodeを入れる
			req.setUserCode(data.user_code);

			manager.PostWebRequest<ApprovalApiData.Response>(req, approvalCallback);
		}
	}

	public void rejection(){
		Debug.Log ("拒否");
		//拒否通知を送る
		Destroy (this.gameObject);
		SceneCommon manager = GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<SceneCommon>();
		if (manager)
		{
			RejectionApiData req = new RejectionApiData ();

			//ここに拒否フレンドのUserCodeを入れる
			req.setUserCode(data.user_code);

			manager.PostWebRequest<RejectionApiData.Response>(req, rejectionCallback);
		}
	}

	public void approvalCallback(ApprovalApiData.Response response){

	}
	public void rejectionCallback(RejectionApiData.Response response){

	}
}
