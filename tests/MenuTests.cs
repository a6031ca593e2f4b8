/*
 * Tests the header, menu, footer, config, terms, help, about and belongings popups. Menus.Farm
 * puts a registered player past the tutorial on the FARM scene and closes the login bonus; its
 * hook can change the server before the scene logs in. Tap clicks and then steps 30 frames so
 * sliding popups finish. Tests check shown texts and sprites, the scene name, what the save holds
 * after Reload, and the state of the music source.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shared steps of the menu and popup tests.</summary>
public static class Menus
{
	/// <summary>A registered player past the tutorial on the farm after the first login of the day, the login bonus closed.</summary>
	public static GameServer.Server Farm(System.Action<GameServer.Server> beforeLogin = null)
	{
		// Fresh also stops any server left from an earlier test.
		var server = Harness.Fresh(withServer: true);
		Harness.NewUser("たろう");
		// The tutorial ends before the scene loads, so the farm opens in normal play.
		TutorialManager.EndTutorialStep();
		// Runs before the FARM scene loads, so a caller can change the server, such as its clock,
		// before the login that follows.
		beforeLogin?.Invoke(server);
		// 250 frames give the login and the bonus popup time to appear; if the close tap does not
		// land, the assert fails.
		Harness.Load("FARM", 250);
		Assert.True(PlayerHost.Click("LoginBonusPopUp(Clone)/BackPanel/CloseButton"));
		EngineHost.Step(30);
		return server;
	}

	/// <summary>Taps the object and lets the popups move for a second.</summary>
	public static void Tap(string path) { Assert.True(PlayerHost.Click(path), path); EngineHost.Step(30); }

	/// <summary>
	/// Uses EngineHost.Find, which also reaches hidden objects.
	/// </summary>
	public static string Text(string path) => EngineHost.Find(path).GetComponent<Text>().text;

	/// <summary>
	/// Drops the in-memory save and reads the files again.
	/// </summary>
	public static void Reload() { LocalSaveManager.Reset(); LocalSaveManager.Load(); }
}

public class MenuTests
{
	[Fact]
	public void J31_HeaderShowsThePlayerTheMenuOpensItsItemsAndTheFooterChangesScenes()
	{
		Menus.Farm();
		Assert.Equal("たろう", Menus.Text("Header/nameTextObject"));
		Assert.Equal("PXX00001", GameObject.Find("Header/IconImageObject").GetComponent<Image>().sprite.name);
		// beans from the save, koban from the login's free 10 + charged 0
		Assert.Equal(new[] { "10300", "2000", "2000", "10" }, new[] { "daizu", "azuki", "coffee", "koban" }.Select(n => Menus.Text("Header/" + n + "AmountTextObject")));

		Menus.Tap("Header/MenuButton");
		Assert.Equal("めにゅー", Menus.Text("MenuPopUpView(Clone)/messageView"));
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/ConfigButton");
		Assert.False(Harness.Shown("MenuPopUpView(Clone)"));
		Assert.True(Harness.Shown("ConfigPopUpView(Clone)"));
		Menus.Tap("ConfigPopUpView(Clone)/Mask/ContentPanel/CancelButton");

		// The footer is looked up once on the farm and read again after each scene change.
		var footer = GameObject.Find("Footer").GetComponent<FooterController>();
		// The button of the current scene is disabled and shows its on sprite.
		Assert.False(footer.toFarmButton.GetComponent<Button>().interactable);
		Assert.Equal("farmOnSprite", footer.toFarmButton.GetComponent<Image>().sprite.name);
		Menus.Tap("Footer/toCharactersButton");
		// The extra 30 frames let the scene load finish.
		EngineHost.Step(30);
		Assert.Equal("CHARACTERS", SceneManager.GetActiveScene().name);
		Assert.Equal("characterOnSprite", footer.toCharactersButton.GetComponent<Image>().sprite.name);
		Assert.Equal("farmOffSprite", footer.toFarmButton.GetComponent<Image>().sprite.name);
		Assert.True(footer.toFarmButton.GetComponent<Button>().interactable);
		Menus.Tap("Footer/toRecipeButton");
		EngineHost.Step(30);
		Assert.Equal("RECIPE", SceneManager.GetActiveScene().name);
		Assert.False(footer.toRecipeButton.GetComponent<Button>().interactable);
	}

	[Fact]
	public void J31_MenuAndFooterRefuseDuringTheTutorialAndTheMenuOpensOnceAndOneItemOnce()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("たろう");
		// Without TutorialManager.EndTutorialStep the player is still in the tutorial, where both
		// taps below must be refused.
		Farm.Enter();
		Assert.True(PlayerHost.Click("Header/MenuButton"));
		Assert.True(PlayerHost.Click("Footer/toCharactersButton"));
		EngineHost.Step(60);
		// Neither tap had any effect after 60 frames.
		Assert.Empty(Object.FindObjectsOfType<MenuPopUp>());
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);

		// Starts over from a fresh engine as a player past the tutorial.
		Menus.Farm();
		// Two quick taps still open a single menu.
		PlayerHost.Click("Header/MenuButton");
		PlayerHost.Click("Header/MenuButton");
		EngineHost.Step(30);
		Assert.Single(Object.FindObjectsOfType<MenuPopUp>());
		// a second tap on an item while the menu slides away opens nothing more
		PlayerHost.Click("MenuPopUpView(Clone)/Mask/ContentPanel/HelpButton");
		PlayerHost.Click("MenuPopUpView(Clone)/Mask/ContentPanel/AboutButton");
		EngineHost.Step(30);
		// Only the first item tapped opens.
		Assert.Single(Object.FindObjectsOfType<HelpPopUp>());
		Assert.Empty(Object.FindObjectsOfType<AboutPopUp>());
		// while the help is open the menu stays shut
		PlayerHost.Click("Header/MenuButton");
		EngineHost.Step(30);
		Assert.Empty(Object.FindObjectsOfType<MenuPopUp>());
		Menus.Tap("HelpPopUpView(Clone)/closeButtonView");
		Menus.Tap("Header/MenuButton");
		Assert.Single(Object.FindObjectsOfType<MenuPopUp>());
		// the ranking and the player's own profile open as popups of their own
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/RankingButton");
		Assert.True(Harness.Shown("RankingPopupView(Clone)"));
		// Loading FARM again clears the ranking popup before the profile check.
		Harness.Load("FARM", 30);
		Menus.Tap("Header/MenuButton");
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/ProfileButton");
		Assert.True(Harness.Shown("FriendProfilePopupView(Clone)"));
	}
}

public class ConfigTests
{
	/// <summary>
	/// Sprite of a switch's ON image, which is onSprite or offSprite depending on the saved state.
	/// </summary>
	static string Shows(string button) => GameObject.Find("ConfigPopUpView(Clone)/" + button + "/ON").GetComponent<Image>().sprite.name;
	/// <summary>
	/// The music source of the scene's BGMManager.
	/// </summary>
	static AudioSource Music() => GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<BGMManager>().audioSource;

	[Fact]
	public void J4_ConfigFromTheTitleSavesTheSwitchesAndStopsAndStartsTheMusicCancelDiscards()
	{
		// No server is started here; the title's config test runs without one.
		Harness.Fresh();
		Harness.Load("TITLE");
		Assert.True(Music().isPlaying);
		Menus.Tap("Canvas/ConfigButton");
		Assert.Equal("onSprite", Shows("bgmConfig"));
		// Turns off notification, music and sound effects.
		foreach (var b in new[] { "notificationConfig", "bgmConfig", "seConfig" }) Menus.Tap("ConfigPopUpView(Clone)/" + b + "/OFF");
		Assert.Equal("offSprite", Shows("bgmConfig"));
		Menus.Tap("ConfigPopUpView(Clone)/Mask/ContentPanel/DecisionButton");
		Assert.False(Harness.Shown("ConfigPopUpView(Clone)"));
		// Deciding saves the switches and stops the music at once.
		Assert.False(Music().isPlaying);
		Menus.Reload();
		var config = LocalSaveManager.GetData<LocalSaveConfig>();
		// All three switches were written to disk as off.
		Assert.False(config.notification || config.bgm || config.se);

		Menus.Tap("Canvas/ConfigButton");
		Assert.Equal("offSprite", Shows("bgmConfig"));
		Menus.Tap("ConfigPopUpView(Clone)/bgmConfig/ON");
		// Cancel discards the ON tap: the saved value stays off and the music stays silent.
		Menus.Tap("ConfigPopUpView(Clone)/Mask/ContentPanel/CancelButton");
		Assert.False(LocalSaveManager.GetData<LocalSaveConfig>().bgm);
		Assert.False(Music().isPlaying);

		Menus.Tap("Canvas/ConfigButton");
		Menus.Tap("ConfigPopUpView(Clone)/bgmConfig/ON");
		Menus.Tap("ConfigPopUpView(Clone)/Mask/ContentPanel/DecisionButton");
		Assert.True(LocalSaveManager.GetData<LocalSaveConfig>().bgm);
		Assert.True(Music().isPlaying);
		// Once music is on again, the title scene plays the farm clip.
		Assert.Equal("farm", Music().clip.name);
	}

	[Fact]
	public void ConfigFromTheMenuTurnsOnEachScenesOwnMusicAndTheFadeStartsFromThePlayingVolume()
	{
		// Each pass starts a fresh engine and player for one scene, paired with the clip that
		// scene should play.
		foreach (var (scene, clip) in new[] { ("ACTION_SELECT", "action_select"), ("PROFILE", "farm") })
		{
			Harness.Fresh(withServer: true);
			Harness.NewUser("たろう");
			TutorialManager.EndTutorialStep();
			Harness.Load(scene, 60);
			// Music starts at volume 0.5.
			Assert.Equal(0.5f, Music().volume);
			Menus.Tap("Header/MenuButton");
			Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/ConfigButton");
			Menus.Tap("ConfigPopUpView(Clone)/bgmConfig/OFF");
			Assert.True(PlayerHost.Click("ConfigPopUpView(Clone)/Mask/ContentPanel/DecisionButton"));
			// Read with no frame stepped after the decision: the fade-out starts from the playing
			// 0.5 and has not yet dropped below 0.4.
			Assert.InRange(Music().volume, 0.4f, 0.5f);
			EngineHost.Step(30);
			// 30 frames later the fade has ended and the music is stopped.
			Assert.False(Music().isPlaying);
			Menus.Tap("Header/MenuButton");
			Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/ConfigButton");
			Menus.Tap("ConfigPopUpView(Clone)/bgmConfig/ON");
			Menus.Tap("ConfigPopUpView(Clone)/Mask/ContentPanel/DecisionButton");
			Assert.True(Music().isPlaying);
			Assert.Equal(clip, Music().clip.name);
		}
	}
}

public class TermsHelpAboutTests
{
	/// <summary>
	/// Path from a message popup to its detail text.
	/// </summary>
	const string Detail = "/Mask/ContentPanel/Message/MessageDetailView/Content/MessageDetailText";

	[Fact]
	public void J5_TermsHelpAndAboutShowTheirTextsAndTheMailCarriesTheUserCode()
	{
		Menus.Farm();
		Menus.Tap("Header/MenuButton");
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/TermsButton");
		// Each terms button opens a popup whose text equals the matching text asset under
		// Common/Text in Resources.
		foreach (var (kind, file) in new[] { ("PRIVACY_POLICY", "PrivacyPolicy"), ("TRADING_LAW", "TradingLaw"), ("FUND_SETTLEMENT_LAW", "FundSettlementLaw"), ("LICENSE", "License"), ("TERMS", "TermsOfUser") })
		{
			Menus.Tap("TermsOfUserPopUpView(Clone)/Mask/ContentPanel/" + kind);
			Assert.Equal(Resources.Load<TextAsset>("Common/Text/" + file).text, Menus.Text("MessageTermsPopUpView" + Detail));
			Menus.Tap("MessageTermsPopUpView/closeButtonView");
			Assert.False(Harness.Shown("MessageTermsPopUpView"));
		}
		Menus.Tap("TermsOfUserPopUpView(Clone)/closeButtonView");

		Menus.Tap("Header/MenuButton");
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/HelpButton");
		var text = TextDataMaster.GetText();
		// Each help entry's text comes from TextDataMaster.
		foreach (var (kind, help) in new[] { ("FARM", text.menu_help_Farm), ("BATTOLE", text.menu_help_Battle), ("STAGESELECT", text.menu_help_StageSelect),
			("SPIRIT", text.menu_help_Spirit), ("RECIPE", text.menu_help_Recipe), ("FRIEND", text.menu_help_Friend), ("RANKING", text.menu_help_Ranking), ("SHOP", text.menu_help_Shop) })
		{
			Menus.Tap("HelpPopUpView(Clone)/Mask/ContentPanel/" + kind + "/Button");
			Assert.Equal(help, Menus.Text("MessageDetailPopUpView" + Detail));
			Menus.Tap("MessageDetailPopUpView/closeButtonView");
		}
		Menus.Tap("HelpPopUpView(Clone)/closeButtonView");

		Menus.Tap("Header/MenuButton");
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/AboutButton");
		Menus.Tap("AboutPopUpView(Clone)/Mask/ContentPanel/CreditButton");
		Assert.Equal("クレジット（仮）", Menus.Text("MessageDetailPopUpView" + Detail));
		Menus.Tap("MessageDetailPopUpView/closeButtonView");
		Menus.Tap("AboutPopUpView(Clone)/Mask/ContentPanel/ContactUsButton");
		Menus.Tap("AboutPopUpView(Clone)/closeButtonView");
		Assert.False(Harness.Shown("AboutPopUpView(Clone)"));
		// Closing the about popup clears the sub-window flag.
		Assert.False(Object.FindObjectOfType<SceneCommon>().GetSubWindowActiveFlag());

		Harness.Load("TITLE");
		Menus.Tap("Canvas/MailButton");
		// The mail button opens two URLs, the same one twice; the second is unescaped and checked.
		Assert.Equal(2, EngineHost.OpenedUrls.Count);
		Assert.Equal(EngineHost.OpenedUrls[0], EngineHost.OpenedUrls[1]);
		var mail = System.Uri.UnescapeDataString(EngineHost.OpenedUrls[1]);
		Assert.StartsWith("mailto:support@studio.example?subject=まめまめ大行進 お問い合わせ&body=", mail);
		// The body carries the user code, the operating system and the device model, each on its
		// own line.
		Assert.Contains("UserCode:" + LocalSaveManager.GetData<LocalSaveUser>().UserCode + "\nOS:" + SystemInfo.operatingSystem + "\nDevice:" + SystemInfo.deviceModel, mail);
	}
}

public class BelongingsTests
{
	[Fact]
	public void J30_BelongingsShowEachOwnedItemAndATapShowsItsDetail()
	{
		Menus.Farm();
		Menus.Tap("Header/MenuButton");
		Menus.Tap("MenuPopUpView(Clone)/Mask/ContentPanel/BelongingsButton");
		var items = Object.FindObjectsOfType<BelongItem>();
		var owned = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount;
		// One item per owned entry, with amounts in the order of the save's dictionary values.
		Assert.Equal(owned.Count, items.Length);
		Assert.Equal(owned.Values.Select(v => v.ToString()), items.Select(i => i.transform.Find("Amount/AmountText").GetComponent<Text>().text));
		Assert.All(items, i => Assert.Equal("Content", i.transform.parent.name));
		// Index 7 relies on that same order; IGU00002 is the eighth key in the list the
		// default-save test checks.
		Assert.Same(ItemDataMaster.SearchItem("IGU00002").getIcon(), items[7].transform.Find("AmountButton").GetComponent<Image>().sprite);

		// A tap on the item's icon opens its detail, which shows the same name, description and
		// sprite.
		Assert.True(EngineHost.Click(items[7].transform.Find("AmountButton").gameObject));
		EngineHost.Step(30);
		Assert.Equal("大時短の札", Menus.Text("BelongDetilPopUpView(Clone)/ItemNameText"));
		Assert.Equal(ItemDataMaster.SearchItem("IGU00002").ItemDescription, Menus.Text("BelongDetilPopUpView(Clone)/ItemInfoText"));
		Assert.Same(items[7].transform.Find("AmountButton").GetComponent<Image>().sprite, GameObject.Find("BelongDetilPopUpView(Clone)/ItemImage").GetComponent<Image>().sprite);
		Menus.Tap("BelongDetilPopUpView(Clone)/closeButtonView");
		Menus.Tap("BelongPopupView(Clone)/closeButtonView");
		// Closing both popups hides both.
		Assert.False(Harness.Shown("BelongDetilPopUpView(Clone)") || Harness.Shown("BelongPopupView(Clone)"));
	}
}
