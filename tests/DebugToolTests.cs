/*
 * Checks the debug controls of the TITLE scene. The Release buttons and key presses change the
 * save, which Reload reads back from disk. Other buttons switch the spirit count, open the config,
 * place and remove the finger cursor, start a new account and return to the title.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DebugToolTests
{
	/// <summary>
	/// Drops the in-memory data and reads the save files again, so later asserts see only what was
	/// written to disk.
	/// </summary>
	static void Reload() { LocalSaveManager.Reset(); LocalSaveManager.Load(); }

	[Fact]
	public void J34_DebugAccountsUnlockEverythingAndANewAccountRegistersAgain()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("でばぐ");
		Harness.Load("TITLE");
		// Presses Release1 through Release5 in that order, and asserts that each tap lands.
		for (int m = 1; m <= 5; m++) Assert.True(PlayerHost.Click("Canvas/Debug/Release" + m));
		Reload();
		Assert.All(LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Values, r => Assert.Equal(10, r.RecipeLevel));
		Assert.Equal(12, LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList.Count);
		Assert.Equal(10, LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList.Count);
		Assert.Equal("AST10010", LocalSaveManager.GetData<LocalSaveUser>().StageId);
		Assert.Equal(500, LocalSaveManager.GetData<LocalSaveStage>().ScoreData["AST05005"]);
		Assert.Equal(TutorialStep.Finish, LocalSaveManager.GetData<LocalSaveUser>().tutorialStep);
		// 110300 is the default save's 10300 plus 100000.
		Assert.Equal(110300, LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00001"]);
		Assert.Equal(100000, LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IPU00003"]);

		// After NewAccount, a login tap brings up the first-login terms popup, as it does for a
		// player who has not registered yet.
		Assert.True(PlayerHost.Click("Canvas/Debug/NewAccount"));
		PlayerHost.Click("Canvas/LoginButton");
		EngineHost.Step(3);
		Assert.NotNull(GameObject.Find("FirstLoginTermsPopUpView"));
	}

	[Fact]
	public void J34_DebugButtonsAndKeyTestsRunAsPressed()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("でばぐ");
		Harness.Load("TITLE");
		Assert.True(PlayerHost.Click("Canvas/Debug/SpiritChange"));
		// Two taps on SpiritChange leave its label showing a count of 2.
		Assert.True(PlayerHost.Click("Canvas/Debug/SpiritChange"));
		Assert.Equal("精霊数：2", GameObject.Find("Canvas/Debug/SpiritChange/Text").GetComponent<Text>().text);
		PlayerHost.Click("Canvas/Debug/Config");
		EngineHost.Step(5);
		Assert.NotNull(Object.FindObjectOfType<ConfigPopUp>());
		PlayerHost.Click("ConfigPopUpView(Clone)/Mask/ContentPanel/CancelButton");
		EngineHost.Step(30);

		// key B adds the test gifts once per press, however long the key is held
		EngineHost.Key(KeyCode.B, frames: 4);
		EngineHost.Step(6);
		Assert.Equal(25, LocalSaveManager.GetData<LocalSaveGift>().GiftList.Count);
		Assert.DoesNotContain(EngineHost.Errors, e => e.Contains("ArgumentException"));

		EngineHost.Key(KeyCode.I);
		EngineHost.Step(5);
		Assert.Equal("AST02008", LocalSaveManager.GetData<LocalSaveUser>().StageId);
		// Key F's result counts only once it is on disk, so the save is reloaded before the 57
		// stage scores are counted.
		EngineHost.Key(KeyCode.F);
		EngineHost.Step(5);
		Reload();
		Assert.Equal(57, LocalSaveManager.GetData<LocalSaveStage>().ScoreData.Count);

		// the finger cursor, where the debug button points it (world units)
		Assert.True(PlayerHost.Click("Canvas/Debug/Finger"));
		Assert.Equal(new Vector3(0, -3, 0), EngineHost.Find("Finger_UIVersion_Two(Clone)/FingerPanel").transform.position);
		Assert.True(PlayerHost.Click("Canvas/Debug/DestroyFinger"));
		EngineHost.Step();
		Assert.Null(EngineHost.Find("Finger_UIVersion_Two(Clone)"));

		PlayerHost.Click("Canvas/Debug/ToTitle");
		EngineHost.Step(30);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
	}
}
