/*
 * Runs the title scene and the path from the login button to the farm scene. Start loads the local
 * save, initializes the scene and notifications, and shows the maintenance popup when flagged. A
 * user id of -1 opens the terms popup, then name entry, then ConfirmationName and
 * CreateNewUserData, which registers the account, stores the returned id and codes, and calls
 * Login. Login checks the stored codes, posts the login request, saves any login bonus and changes
 * to the farm scene unless maintenance is flagged. The name, termsPopUpView and versionUrl fields
 * carry state from one step to the handler that runs later.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Facebook.Unity;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : SceneCommon
{
    /// <summary>
    /// Resources.Load paths, relative to a Resources folder.
    /// </summary>
    private static readonly string maintenancePopUpPrefabPath = "Scenes/Title/MaintenancePopUp";
    private static readonly string VersionPopUpPrefabPath = "Scenes/Title/VersionPopUp";
    private GameObject termsPopUpView; // 利用規約ポップアップView
    public GameObject m_editNameObject; // ゲーム開始ネームエディットオブジェクト
    private InputField m_editNameInputField; // ゲーム開始ネームインプットフィールド
    private static GameObject maintenancePopUpObject; //メンテナンスポップアップ
    /// <summary>
    /// Holds the cleaned name from ConfirmationName until CreateNewUserData and its callback save
    /// and send it.
    /// </summary>
    private string name;
    /// <summary>
    /// Created in Start, and ConfirmationName relies on it, so name checks work only after Start
    /// has run.
    /// </summary>
    private Font_CharacterCode characterCodeCls;
    void Start()
    {
        // Loaded before Initialize and before any GetData read in this class.
        LocalSaveManager.Load();

        this.Initialize(Scene_Define.SCENE_NAME.TITLE);
        
        //通知の初期化
        this.gameObject.GetComponent<NotificationController>().Initialize();

        ///メンテナンス受けたら終了
        if (isMaintenance)
        {
            // Start keeps running after the popup is shown, and CallbackLogin checks isMaintenance
            // again so that the scene change is blocked.
            ShowMaintenancePopUp();
        }

        characterCodeCls = new Font_CharacterCode();

        if (TutorialManager.GetIsTutorial())
        {
            // In the tutorial, default save data is generated before the first tutorial step is
            // set.
            DefaulSaveDataGenerator.GenerateSaveData();
            TutorialManager.ChangeTutorialStep(TutorialStep.Farm_Explain_Opening);
        }

        LoadEnd();
    }

    /// <summary>
    /// メンテナンスポップアップを表示する
    /// </summary>
    public static void ShowMaintenancePopUp()
    {
        Debug.Log("メンテナンスポップアップを表示します。");

        GameObject popupPrefab = Resources.Load<GameObject>(maintenancePopUpPrefabPath);
        // The instance is kept in the static field that the version popup also writes.
        maintenancePopUpObject = Instantiate(popupPrefab);
        
        // メッセージ設定
        Text messageText = maintenancePopUpObject.transform.FindChild("MessageBack/MaintenanceMessage").GetComponent<Text>();
        messageText.text = maintenanceMessage;

        Button endButton = maintenancePopUpObject.transform.FindChild("EndButton").GetComponent<Button>();
        // The end button quits the app on a device and only logs in the editor.
        endButton.onClick.AddListener(OnClickMaintenancePopUpEndButton);

    }

    /// <summary>
    /// メンテナンスポップアップをクリックされたら呼ばれる処理
    /// </summary>
    private static void OnClickMaintenancePopUpEndButton()
    {
        /// 実機だったときはゲームを終了
        if (!Application.isEditor)
        {
            Application.Quit();    
        }
        /// エディタ上の場合実行しない
        else
        {
            Debug.Log("実機の場合はアプリケーションを終了します。");
        }
    }

    /// <summary>
    /// Set by ShowVersionPopUp and read by its end button handler, which opens its store_url.
    /// </summary>
    private static VersionClassAPIData versionUrl = null;

    /// <summary>
    /// バージョン更新ポップアップを表示する
    /// </summary>
    public static void ShowVersionPopUp(VersionClassAPIData url)
    {
        versionUrl = url;

        Debug.Log("バージョン更新ポップアップを表示します。");

        GameObject popupPrefab = Resources.Load<GameObject>(VersionPopUpPrefabPath);
        maintenancePopUpObject = Instantiate(popupPrefab);

        Button endButton = maintenancePopUpObject.transform.FindChild("EndButton").GetComponent<Button>();
        endButton.onClick.AddListener(OnClickVersionPopUpEndButton);

    }

    private static void OnClickVersionPopUpEndButton()
    {
        /// 実機だったときはアプリのストアへ
        if (!Application.isEditor)
        {
            // Depends on ShowVersionPopUp having stored versionUrl before the button can be
            // clicked.
            Application.OpenURL(versionUrl.store_url);
        }
        /// エディタ上の場合実行しない
        else
        {
            Debug.Log("実機は各URL先へ飛びます。");
        }
    }

    public void OnClickLoginButton()
    {
		// ユーザーIDを持っているかどうか
		long userId = LocalSaveManager.GetData<LocalSaveUser>().UserId;
        // A user id of -1 means no registered account, and DebugNewAccount sets it back to -1 to
        // force this path.
        if (userId == -1)
        {
            ViewTerms();
		}
        else
        {
            // Existing users skip the terms and name steps.
            Login();
        }
    }


    public void OnClickMailButton()
    {
        AboutPopUp.OpenMailSoftware();
    }


    public void OnClickConfigButton()
    {
        ConfigPopUp.ShowPopUp();
    }

    // 作って始まるボタンの処理
    public void ConfirmationName()
    {
        //入力の受け取り
        var obj = GameObject.Find("EditPopup(Clone)");
        // Reads the input field from the popup that AgreeTerms showed, found by its clone name.
        m_editNameInputField = obj.transform.FindChild("EditInputField").GetComponent<InputField>();
        if (m_editNameInputField == null) {
            Debug.LogError("入力が正常に受け取れませんでした");
            return;
        }

        //文字数判定
        bool checkResult = false;
        // CheckCharacterCode returns the cleaned text, and checkResult selects the confirmation
        // message: false adds a warning that disallowed characters are removed.
        name = characterCodeCls.CheckCharacterCode(m_editNameInputField.text, out checkResult);
        // Input that is empty after cleaning, such as only spaces, shows the invalid-name popup
        // and stops here.
        if (String.IsNullOrEmpty(name))
        {
            Debug.Log("ユーザー名が空白のため、処理を中断します。");

            PopUpConfig popUpConfig = new PopUpConfig( "無効な名前です。\n※空白や一部の文字・記号は使用できません。", null);
            popUpConfig.addButton(new PopupButtonConfig("閉じる", null));
            PopUpMenu.ShowPopUp(popUpConfig);
            return;
        }
        
        Debug.Log("ユーザー名：" + name);

        String text = String.Empty;
        if ( checkResult )
        {
            text =  "「" + name + "」で開始します。\nよろしいですか？";
        }
        else
        {
            text =  "※使用できない文字や記号、空白は取り除かれます。\n\n「" + name + "」で開始します。\nよろしいですか？";
        }

        PopUpConfig config = new PopUpConfig(text, null);
        // Only the yes button continues, to CreateNewUserData, and the no button just closes.
        config.addButton(new PopupButtonConfig("はい", CreateNewUserData));
        config.addButton(new PopupButtonConfig("いいえ", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(config);
    }

    // 新規ユーザーのデータ作成
    public void CreateNewUserData()
    {
		// 端末にユーザー名を保存
		LocalSaveManager.GetData<LocalSaveUser>().UserName = name;
		// The name is saved locally before the request, so it stays stored even if registration
		// fails.
		LocalSaveManager.Save();

		AddUserAPIData requestData = new AddUserAPIData();
        requestData.SetRequest("user_name", name);              // ユーザー名  
        // User and auth codes are sent empty, and the response supplies them.
        requestData.SetRequest("user_code", String.Empty);      // ユーザーコード
		requestData.SetRequest("auth_code", String.Empty);      // 認証コード
		requestData.SetRequest("greeting_message", "よろしくお願いします");      //あいさつメッセージ
		// osのチェック
		if (Application.platform == RuntimePlatform.IPhonePlayer) { requestData.SetRequest("os_kind", 1); }		// OSの種別	1が iOS	2が Android	-1 iOS or Android以外
		else if (Application.platform == RuntimePlatform.Android) { requestData.SetRequest("os_kind", 2); }		// OSの種別	1が iOS	2が Android	-1 iOS or Android以外
		else { requestData.SetRequest("os_kind", -1); }                                         // OSの種別	1が iOS	2が Android	-1 iOS or Android以外

		requestData.SetRequest("icon_image", "PXX00001");           // アイコン画像 ←　デフォルトはリタ

		// The response is handled by CallbackCreateNewUserData.
		PostWebRequest<AddUserAPIData.Response>(requestData, CallbackCreateNewUserData);
    }

	// 新規ユーザーのデータ作成終了
	public void CallbackCreateNewUserData(AddUserAPIData.Response res)
	{
		// ログイン成功
		bool bResult = res.bl_result;
		if (bResult)
		{
			LocalSaveManager.GetData<LocalSaveUser>().UserName = name;
			// These stored id and codes are what Login checks next.
			LocalSaveManager.GetData<LocalSaveUser>().UserId = res.user_id;
			LocalSaveManager.GetData<LocalSaveUser>().UserCode = res.user_code;
            LocalSaveManager.GetData<LocalSaveUser>().AuthCode = res.auth_code;
			Debug.Log("userid:"+res.user_id);

			LocalSaveManager.Save();
            // Default save data is generated for the new account before logging in.
            DefaulSaveDataGenerator.GenerateSaveData();
            Login();
		}
		else 
		{
			// On failure nothing is retried, and the user stays on the title screen.
			Debug.Log("REMIND:通信のエラー結果により処理を分岐");
		}
	}
    
    public void Login()
    {
		// ユーザーデータが正常にあることを確認
		Regex userCodeRegex = new Regex("^[0-9A-Z]{10}$");
		// A user code must be exactly 10 digits or uppercase letters, so "AB12CD34EF" matches, and
		// an auth code must be exactly 16 letters or digits of either case.
		Regex authCodeRegex = new Regex("^[0-9a-zA-Z]{16}$");
		// If either code fails its pattern, an error popup is shown and no login request is sent.
		if (!userCodeRegex.IsMatch(LocalSaveManager.GetData<LocalSaveUser>().UserCode)
			|| !authCodeRegex.IsMatch(LocalSaveManager.GetData<LocalSaveUser>().AuthCode))
		{
			PopUpConfig popUpConfig = new PopUpConfig("ユーザーデータが取得できません。ゲームを再起動してください。", null);
			popUpConfig.addButton(new PopupButtonConfig("閉じる", null));
			PopUpMenu.ShowPopUp(popUpConfig);
			return;
		}
			
		LoginAPIData requestData = new LoginAPIData();
		// The result is handled by CallbackLogin.
		PostWebRequest<LoginAPIData.Response>(requestData, CallbackLogin);
    }

	// ログイン終了
	public void CallbackLogin(LoginAPIData.Response res)
	{
		// ログイン成功
		bool bResult = res.bl_result;
		if (bResult)
		{
			// ログインボーナスあり
			if (res.login__bonus.login_days != 0)
			{
				// A login_days value other than zero marks a bonus, which is stored in the present
				// save data.
				LocalSaveManager.GetData<LocalSavePresent>().loginBonusData = res.login__bonus;
				LocalSaveManager.Save();
			}

			///メンテナンスを受けていないときにシーン遷移
			if (!isMaintenance)
			{
				// The farm scene is loaded only when maintenance is not flagged, so the
				// maintenance popup stays on screen.
				Event_SceneChange eventControll = new Event_SceneChange();
				eventControll.m_nextSceneName = Scene_Define.SCENE_NAME.FARM;
				eventControll.TapEvent();
			}
		}
		else 
		{
			Debug.Log("ログイン失敗");
		}
	}



    // 利用規約表示
    public void ViewTerms()
    {
        // Kept so AgreeTerms and DisagreeTerms can close this popup.
        this.termsPopUpView = LoginFirstTermsPopUpGenerator.ShowPopUp();
 
        // 利用規約ポップアップ内のボタン取得
		Button agreeButton     = this.termsPopUpView.transform.FindChild("Mask/ContentPanel/AgreeButton").GetComponent<Button>();
        Button disagreeButton  = this.termsPopUpView.transform.FindChild("Mask/ContentPanel/DisagreeButton").GetComponent<Button>();

        // ボタンイベントの追加
        agreeButton.onClick.AddListener(AgreeTerms);
        // Listeners are added on each ViewTerms call, to the buttons of the popup just shown.
        disagreeButton.onClick.AddListener(DisagreeTerms);
    }

    // 利用規約の同意
    public void AgreeTerms()
    {
        termsPopUpView.GetComponent<LoginFirstTermsPopUpGenerator>().ClosePopUp();
        Debug.Log(string.Empty + m_editNameObject);
        // The popup content is m_editNameObject rather than text, and ConfirmationName reads the
        // input field from it.
        PopUpConfig config = new PopUpConfig(m_editNameObject, null);

        config.addButton(new PopupButtonConfig("決定", ConfirmationName));
        config.addButton(new PopupButtonConfig("戻る", null, ButtonSeKind.No));
        PopUpMenu.ShowPopUp(config);
    }

    // 利用規約の不同意  
    public void DisagreeTerms()
    {
        this.termsPopUpView.GetComponent<LoginFirstTermsPopUpGenerator>().ClosePopUp();
    }

    // デバッグ用の新規アカウント機能
    public void DebugNewAccount()
    {
		// With the id reset to -1, the next login press goes through terms and registration again.
		LocalSaveManager.GetData<LocalSaveUser>().UserId = -1;
		LocalSaveManager.Save();
    }

    // デバッグ用アカウント開放
    public void DebugAllReleaseAccount(int mode)
    {

        // レシピ解放
        if (mode == 1)
        {
			// The same status value, level 10, is assigned to every recipe key.
			LocalSaveRecipe.RecipeStatus recipeStatus = new LocalSaveRecipe.RecipeStatus(10, 0);
			LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList = new Dictionary<string, LocalSaveRecipe.RecipeStatus>();
            foreach (string key in RecipeDataMaster.data.recipeList.Keys)
			{
				if ( ! LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.ContainsKey(key)  )
				{
					LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Add(key, recipeStatus);   
				}
                else
                {
                    LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList[key] = recipeStatus;
                }
            }
        }
        
        // 精霊解放
        if (mode == 2)
        {
            // まず既存の情報をクリアする
			LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Clear();
			// レベル
			LocalSaveSpirit.SpiritStatus spiritStatus = new LocalSaveSpirit.SpiritStatus(10, 0);
            // レベル10を追加
            foreach (SpiritData sprit in SpiritDataMaster.data)
            {
                string spiritId = sprit.spiritID;

				// The list was cleared just before, so each spirit id gets one entry and repeated
				// ids in the master data are skipped.
				if ( ! LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.ContainsKey(spiritId) )
                {
					LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Add(spiritId, spiritStatus);
                }
            }
        }
        
        // ステージ解放
        if (mode == 3)
        {
            // ステージを解放する
			LocalSaveManager.GetData<LocalSaveUser>().StageId = "AST10010";

            // 全ステージにハイスコア500を設定(クリア済み)する
            foreach (string stageId in ActionDataMaster.data.stageList.Keys)
            {
				if ( ! LocalSaveManager.GetData<LocalSaveStage>().ScoreData.ContainsKey(stageId) )
                {
					// Only stages without a score get 500, and existing scores are kept.
					LocalSaveManager.GetData<LocalSaveStage>().ScoreData.Add(stageId, 500);
                }
            }
        }

        // チュートリアル開放
        if (mode == 4)
        {
            // チュートリアルスキップ
            TutorialManager.EndTutorialStep();
        }

        // リソース回復
        if (mode == 5)
        {
			// Each listed item amount is raised by 100000.
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"] += 100000; // ブランサム
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"] += 100000; // スパロー
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00003"] += 100000; // りんごの皮
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IPU00001"] += 100000; // ブランサムmk2
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IPU00002"] += 100000; // 上質なスパロー
			LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IPU00003"] += 100000; // 新鮮なりんご
        }
        // Saves for every mode, including values that match no branch.
        LocalSaveManager.Save();
    }

}
