/*
 * Drives the title scene through first registration and through login by a saved user. It covers
 * the outcomes the server can impose: maintenance, an outdated version and no connection.
 * Harness.Fresh returns the test server, and its flags or Stop are set before the title loads, so
 * they shape the first login reply. Results are read from the active scene, from popup texts and
 * from the save reloaded from storage.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// Sets the text directly on the InputField, without simulated key input.
	/// </summary>
	static void Type(string path, string text) { GameObject.Find(path).GetComponent<InputField>().text = text; }
	static string PopupText() => Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).LastOrDefault();

	[Fact]
	public void J2_FirstRegistrationAgreesTermsChecksTheNameRegistersAndReachesTheFarm()
	{
		var server = Harness.Fresh(withServer: true);
		Harness.Load("TITLE");
		// A UserId of -1 shows that no saved user exists before registration.
		Assert.Equal(-1, LocalSaveManager.GetData<LocalSaveUser>().UserId);

		Assert.True(PlayerHost.Click("Canvas/LoginButton"));
		EngineHost.Step(3);
		Assert.True(PlayerHost.Click("FirstLoginTermsPopUpView/Mask/ContentPanel/AgreeButton"));
		EngineHost.Step(30);

		// A name made only of symbols is rejected. After the error popup closes, the whole flow
		// from the login button and the terms must be repeated.
		Type("EditPopup(Clone)/EditInputField", "★☆");
		Assert.True(PlayerHost.Click("決定"));
		EngineHost.Step(30);
		Assert.StartsWith("無効な名前です。", PopupText());
		Assert.True(PlayerHost.Click("閉じる"));
		EngineHost.Step(30);

		Assert.True(PlayerHost.Click("Canvas/LoginButton"));
		EngineHost.Step(3);
		PlayerHost.Click("FirstLoginTermsPopUpView/Mask/ContentPanel/AgreeButton");
		EngineHost.Step(30);
		Type("EditPopup(Clone)/EditInputField", "たろう");
		PlayerHost.Click("決定");
		EngineHost.Step(30);
		Assert.Equal("「たろう」で開始します。\nよろしいですか？", PopupText());
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(60);

		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		Assert.Equal("たろう", user.UserName);
		// The server issues a 10-character uppercase user code and a 16-character mixed-case auth
		// code.
		Assert.Matches("^[0-9A-Z]{10}$", user.UserCode);
		Assert.Matches("^[0-9a-zA-Z]{16}$", user.AuthCode);
		Assert.True(user.UserId > 0);
		Assert.Equal("AST01001", user.StageId);
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		// Reloading from storage proves that the registration and the starting 10300 of IBE00001
		// were saved.
		Assert.Equal(user.UserCode, LocalSaveManager.GetData<LocalSaveUser>().UserCode);
		Assert.Equal(10300, LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"]);
	}
}

public class LoginTests
{
	static TitleManager Title() => Object.FindObjectOfType<TitleManager>();

	[Fact]
	public void J3_SavedUserLogsInKeepsTheLoginBonusAndReachesTheFarm()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("じろう");
		Harness.Load("TITLE");
		PlayerHost.Click("Canvas/LoginButton");
		// Two frames in, the scene is still the title, yet the login bonus is already stored.
		EngineHost.Step(2);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		var bonus = LocalSaveManager.GetData<LocalSavePresent>().loginBonusData;
		Assert.Equal(1, bonus.login_days);
		Assert.Equal("IBE00001", bonus.item_id);
		EngineHost.Step(60);
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J3_MaintenanceShowsTheServersMessageAndStaysOnTheTitle()
	{
		var server = Harness.Fresh(withServer: true);
		Harness.NewUser("じろう");
		// Set before the title loads, so the login reply carries the maintenance message.
		server.Maintenance = true;
		Harness.Load("TITLE");
		PlayerHost.Click("Canvas/LoginButton");
		EngineHost.Step(60);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
		var message = GameObject.Find("MaintenancePopUp(Clone)/MessageBack/MaintenanceMessage").GetComponent<Text>().text;
		Assert.False(string.IsNullOrEmpty(message));
		Assert.Equal(SceneCommon.maintenanceMessage, message);
		Assert.True(PlayerHost.Click("MaintenancePopUp(Clone)/EndButton"));
		// The end button of the maintenance popup asks the engine to quit.
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void J3_OldVersionPopupOpensTheStore()
	{
		var server = Harness.Fresh(withServer: true);
		Harness.NewUser("じろう");
		server.OldVersion = true;
		Harness.Load("TITLE");
		PlayerHost.Click("Canvas/LoginButton");
		EngineHost.Step(60);
		Assert.True(PlayerHost.Click("VersionPopUp(Clone)/EndButton"));
		// Exactly one URL is opened, and the scene stays on the title.
		Assert.Equal(new[] { "https://store.example/app" }, EngineHost.OpenedUrls);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J3_NetworkErrorShowsThePopupAndReturnsToTheTitle()
	{
		var server = Harness.Fresh(withServer: true);
		Harness.NewUser("じろう");
		// With the server stopped, the login request fails.
		server.Stop();
		Harness.Load("TITLE");
		var first = Title();
		PlayerHost.Click("Canvas/LoginButton");
		EngineHost.Step(10);
		Assert.Contains(Object.FindObjectsOfType<PopUpMenu>(), p => p.messageView.GetComponent<Text>().text == "通信エラーが発生しました。\nタイトルへ戻ります。");
		Assert.True(PlayerHost.Click("決定"));
		EngineHost.Step(60);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
		// A different TitleManager proves that the title scene was loaded again rather than left
		// as it was.
		Assert.NotSame(first, Title());
		Assert.NotNull(Title());
	}
}
