/*
 * Forwards button presses on one row of the friend request popup to the shared
 * FriendRequestPopUpView. Each call carries this row's buttonNum so the view can tell which entry
 * was acted on. Start must run first to locate the view by its scene path.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRequestBar : MonoBehaviour {

    /// <summary>
    /// フレンドリクエストのオブジェクト。
    /// </summary>
    public GameObject friendRequestObject;
    private FriendRequestPopUpView friendRequestPopUpView;
    //0～3番目のobjectか決める
    public int buttonNum;

    // Use this for initialization
    void Start () {
        // The public field is overwritten here, so anything assigned in the inspector is replaced
        // by the object found at this fixed path.
        friendRequestObject = GameObject.Find("Canvas/UIManager/FriendRequest");
        friendRequestPopUpView = friendRequestObject.GetComponent<FriendRequestPopUpView>();
    }

    /// <summary>
    /// 承認ボタンを押したときに呼ばれるメソッド
    /// </summary>
    public void OnClickApprovalButton()
    {
        friendRequestPopUpView.OnClickApprovalButton(buttonNum);
    }

    /// <summary>
    /// 拒否ボタンを押したときに呼ばれるメソッド
    /// </summary>
    public void OnClickDenialButton()
    {
        friendRequestPopUpView.OnClickDenialButton(buttonNum);
    }

    /// <summary>
    /// リクエストキャンセルボタンを押したときに呼ばれるメソッド
    /// </summary>
    public void OnClickFriendRequestCancelButton()
    {
        friendRequestPopUpView.OnClickFriendRequestCancelButton(buttonNum);
    }

    public void OnClickCharaIcon()
    {
        friendRequestPopUpView.OnClickCharaIcon(buttonNum);
    }

}
