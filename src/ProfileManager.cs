/*
 * Fills the profile screen's labels and friend button from a UserClass and a SendDataFriend that
 * SetProfile builds from fixed values; Start calls it once, after Initialize. Awake first prepares
 * two Spirit entries, and SetProfile uses one of them as the user image when the icon string
 * matches the regex and begins with "CSP". The initial switch attaches one of four handlers to the
 * friend button. Each of the five public friend handlers rebuilds sendData, changes the label and
 * replaces the button's listener, so every click moves the button to its next state. GetLastLogin
 * turns a date string into a relative Japanese label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class ProfileManager : SceneCommon {

    [SerializeField]
    private Image userImage;
    [SerializeField]
    private Text userName;
    [SerializeField]
    private Text userCode;
    [SerializeField]
    private Text lastLogin;
    [SerializeField]
    private Text greetingMessage;
	[SerializeField]
    private Button FriendButton;
    [SerializeField]
	private Text friendState;

	[SerializeField]
	private Text reachedStage;
    [SerializeField]
    private Text totalPoint;
    [SerializeField]
    private Text beforePoint;
    [SerializeField]
    private Text currentPointRank;	
	private string m_userImagePath = "Canvas/UIManager";

    //送信するデータのセット
    private SendDataFriend sendData;
    /// <summary>
    /// Built inside SetProfile from literals, not from a server reply.
    /// </summary>
    private UserClass userClass;
    //userCodeのフォーマットの照会
	Regex regex = new Regex(@"^[A-Z]{3}\d{5}$");

    /// <summary>
    /// Indexed by the icon's five digits. Awake fills both entries, and Unity runs Awake before
    /// Start, so they exist when SetProfile reads them.
    /// </summary>
    private Spirit[] spirits = new Spirit[2];

    // Use this for initialization
    void Start() {
        Initialize(Scene_Define.SCENE_NAME.PROFILE);
        SetProfile();
    }

    /// <summary>
    /// プロフィールを設定
    /// </summary>
    public void SetProfile()
    {
        // Each handler below replaces sendData. Here it carries action id 3.
        sendData = new SendDataFriend();
        sendData.action_Id = 3;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "777";  //友達のユーザID

        userClass = new UserClass();
        userClass.icon = "CSP00001";  //画像のパス
        userClass.user_code = "222";  //フレンドコード
        userClass.user_name = "豆田丸";
        userClass.greeting_message = "よろしくお願いします。";
        userClass.gold = 5000;     //所持金
        userClass.continuous_login_days = 365;//連続ログイン日数
        userClass.total_login_days = 1000;    //累計ログイン日数
        // Sets a time three hours before now with DateTime.ToString in the current culture.
        // GetLastLogin parses it back in that culture and shows "最終ログイン:3時間前".
        userClass.last_login_datetime = System.DateTime.Now.AddHours(-3).ToString();
        userClass.status = 0;    //アカウントの健全性:0は正常それ以外(1~499)はサーバエラー,それ以上(500~1000)はクライアントのエラー
        userClass.os_kind = 0;   //利用者のシステムの種類:0はandroid,1はios.エミュのb800だよ

        // Only status 0 fills the screen. Any other value logs a message and leaves every label
        // unchanged.
        if (userClass.status == 0)
        {
            
			//画像パスが正規表現に一致している
			if(regex.IsMatch(userClass.icon)){
            
                Debug.Log("---------");
                Debug.Log("マッチした");
                Debug.Log("---------");
 
				//1文字目がCかどうか
                if (userClass.icon.Substring(0, 1) == "C")
                {
 
                    //2~3文字目がSPかどうか
                    if (userClass.icon.Substring(1, 2) == "SP")
                    {
                        //4~8文字目のみを数字に変換
                        int number = -1;
                        // For "CSP00001", Substring(3, 5) is "00001", so number is 1 and the
                        // Octopus entry is used. The regex guarantees five digits, so the parse
                        // succeeds, but only 00000 and 00001 fall inside the two-entry array.
                        int.TryParse(userClass.icon.Substring(3, 5), out number);
                        Debug.Log("Index = " + number);
 
                        //精霊が解放済みなら
                        if (spirits[number].unlock)
                        {
                            userImage.sprite = Resources.Load<Sprite>(spirits[number].icon_path);
                        }
                    }
                }
 
            }

            //取得してきた情報を反映させて表示
            userName.text = userClass.user_name;
            userCode.text = userClass.user_code;
			lastLogin.text = GetLastLogin(userClass.last_login_datetime);
            greetingMessage.text = userClass.greeting_message;

			//フレンドのステータスに対応して表示を変更す
			ProfilePopupManager.FriendState status = (ProfilePopupManager.FriendState)System.Enum.ToObject(typeof(ProfilePopupManager.FriendState), 3);

			// Listeners are added here without clearing earlier ones; each later state change
			// clears the button's handlers first.
			switch (status)
			{
				case ProfilePopupManager.FriendState.NOT_FRIEND :
				friendState.text = "友達申請";
				FriendButton.onClick.AddListener (RequestFriend);
				break;
			case ProfilePopupManager.FriendState.FRIEND :
				friendState.text = "友達解除";
				FriendButton.onClick.AddListener (BreachFriend);
				break;
			case ProfilePopupManager.FriendState.APPLICATION :
				friendState.text = "友達申請解除";
				FriendButton.onClick.AddListener (CancelRequestFriend);
				break;
			case ProfilePopupManager.FriendState.ACCEPTING :
				friendState.text = "友達拒否";
				FriendButton.onClick.AddListener (DenyFriend);
				break;
			}

			// The stage and score labels take fixed strings, not values from userClass.
			reachedStage.text = "5-2";
			totalPoint.text = "2016";
			beforePoint.text = "20160";
			currentPointRank.text = "201600";

        }else{

            //データ取得に失敗
            Debug.Log("そのユーザは存在しません");
        }
    }

	/// <summary>
	/// 最終ログイン時間の変換
	/// </summary>
	public string GetLastLogin(string lastLogin){

		// Returns an empty string when parsing fails or the time is not in the past. Otherwise it
		// picks the first unit whose threshold is passed: years above 364 days, months above 29,
		// whole days, then hours, and "たった今" below one hour.
		System.DateTime lastlogin_time = new System.DateTime();
		string Message = string.Empty;

		//日付の型変換
		if (System.DateTime.TryParse(lastLogin, out lastlogin_time) == false)
		{
			Debug.Log("ログイン日の型変換に失敗しました");
		}else{

			System.TimeSpan isElapsedTime = System.DateTime.Now - lastlogin_time;  //経過した時間

			double isElapsedDay = isElapsedTime.TotalDays;  //経過した日数

			if (isElapsedDay > 364)
			{
				// The cast happens before the division, so both operands are integers: 400 days
				// gives 400 / 365 = 1 year, and 45 days in the next branch gives 45 / 30 = 1
				// month.
				Message = "最終ログイン:" + (int)isElapsedDay / 365 + "年前";
			}
			else if (isElapsedDay > 29)
			{
				Message = "最終ログイン:" + (int)isElapsedDay / 30 + "ヶ月前";
			}
			else if ((int)isElapsedDay > 0)
			{
				Message = "最終ログイン:" + (int)isElapsedDay + "日前";
			}
			else if (isElapsedDay > 0)
			{
				// Reached only when less than one day has passed. For example, 0.125 days is 3
				// hours and gives "3時間前".
				if( (int)isElapsedTime.TotalHours > 0){
					Message = "最終ログイン:" + (int)isElapsedTime.TotalHours + "時間前";					
				}else{
					Message = "最終ログイン:たった今";					
				}
			}
			else
			{
				// An elapsed span of zero or less, meaning a login time at or after now, ends
				// here, and the message stays empty.
				Debug.Log("異常なログイン日データです");
			}


		}

		return Message;
	}

    /// <summary>
    /// 友達申請の処理
    /// </summary>
    public void RequestFriend()
    {
        sendData = new SendDataFriend();
        sendData.action_Id = 5;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "0000";  //友達のユーザID

        // res_status is a local true, so the success branch runs: the label becomes "友達申請解除" and
        // the click moves to CancelRequestFriend.
        bool res_status = true;
        string res_error_cd = string.Empty;
        string res_end_date = string.Empty;

        if (res_status)
        {
            Debug.Log("友達申請しました。");
            friendState.text = "友達申請解除";
            // The old listeners are removed first so that a click runs only the new handler.
            // Without this, the previous handler would also fire.
            FriendButton.onClick.RemoveAllListeners();
            FriendButton.onClick.AddListener(CancelRequestFriend);
        }
        else
        {
            // Only the "メンテナンス中" code is logged, together with the end time. Any other code
            // produces no output.
            switch (res_error_cd)
            {
                case "メンテナンス中":
                    Debug.Log("エラーが発生しました " + res_error_cd);
                    Debug.Log("終了予定時刻は" + res_end_date + "です");
                    break;
            }
        }
    }

    /// <summary>
    /// 友達承認の申請の処理
    /// </summary>
    public void PermitFriend()
    {
        sendData = new SendDataFriend();
        // Action id 6. On success the button becomes a remove button wired to BreachFriend.
        sendData.action_Id = 6;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "1111";  //友達のユーザID

        bool res_status = true;
        string res_error_cd = string.Empty;
        string res_end_date = string.Empty;

        if (res_status)
        {
            Debug.Log("フレンドを追加しました。");
            friendState.text = "フレンド解除";
            FriendButton.onClick.RemoveAllListeners();
            FriendButton.onClick.AddListener(BreachFriend);
        }
        else
        {
            switch (res_error_cd)
            {
                case "メンテナンス中":
                    Debug.Log("エラーが発生しました " + res_error_cd);
                    Debug.Log("終了予定時刻は" + res_end_date + "です");
                    break;
            }
        }
    }

    /// <summary>
    /// 友達拒否の処理
    /// </summary>
    public void DenyFriend()
    {
        sendData = new SendDataFriend();
        sendData.action_Id = 7;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "2222";  //友達のユーザID

        bool res_status = true;
        string res_error_cd = string.Empty;
        string res_end_date = string.Empty;

        if (res_status)
        {
            Debug.Log("フレンドを拒否しました。");
            // Deny, remove and cancel all return the button to the request state wired to
            // RequestFriend, so the cycle can start again.
            friendState.text = "フレンド申請";
            FriendButton.onClick.RemoveAllListeners();
            FriendButton.onClick.AddListener(RequestFriend);
        }
        else
        {
            switch (res_error_cd)
            {
                case "メンテナンス中":
                    Debug.Log("エラーが発生しました " + res_error_cd);
                    Debug.Log("終了予定時刻は" + res_end_date + "です");
                    break;
            }
        }
    }

    /// <summary>
    /// 友達の解除処理
    /// </summary>
    public void BreachFriend()
    {
        sendData = new SendDataFriend();
        // Action id 8. It ends in the same request state as DenyFriend.
        sendData.action_Id = 8;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "3333";  //友達のユーザID

        bool res_status = true;
        string res_error_cd = string.Empty;
        string res_end_date = string.Empty;

        if (res_status)
        {
            Debug.Log("フレンドを解除しました。");
            friendState.text = "フレンド申請";
            FriendButton.onClick.RemoveAllListeners();
            FriendButton.onClick.AddListener(RequestFriend);
        }
        else
        {
            switch (res_error_cd)
            {
                case "メンテナンス中":
                    Debug.Log("エラーが発生しました " + res_error_cd);
                    Debug.Log("終了予定時刻は" + res_end_date + "です");
                    break;
            }
        }
    }

    /// <summary>
    /// フレンド申請取消の処理
    /// </summary>
    public void CancelRequestFriend()
    {
        sendData = new SendDataFriend();
        // Action id 9. It is reached after RequestFriend's success has wired this handler to the
        // button.
        sendData.action_Id = 9;       //通信のアクションID
        sendData.user_Id = "2";       //ユーザのID
        sendData.auth_code = "22";    //ユーザの認証コード
        sendData.friend_user_code = "4444";  //友達のユーザID

        bool res_status = true;
        string res_error_cd = string.Empty;
        string res_end_date = string.Empty;

        if (res_status)
        {
            Debug.Log("フレンド申請をキャンセルしました。");
            friendState.text = "フレンド申請";
            FriendButton.onClick.RemoveAllListeners();
            FriendButton.onClick.AddListener(RequestFriend);
        }
        else
        {
            switch (res_error_cd)
            {
                case "メンテナンス中":
                    Debug.Log("エラーが発生しました " + res_error_cd);
                    Debug.Log("終了予定時刻は" + res_end_date + "です");
                    break;
            }
        }
    }

    void Awake()
    {
        for (int i = 0, l = spirits.Length; i < l; i++)
        {
            spirits[i] = new Spirit();
            // SetProfile checks unlock before loading an entry's icon_path, so both entries are
            // usable here.
            spirits[i].unlock = true;
        }
 
        // Index 0 and index 1 correspond to the icon digits 00000 and 00001.
        spirits[0].icon_path = "Scenes/Icon/Spirit/Fuji";
        spirits[1].icon_path = "Scenes/Icon/Spirit/Octopus";
    }
}
