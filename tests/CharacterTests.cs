/*
 * Drives the CHARACTERS scene through PlayerHost and EngineHost. Open builds a logged-in save with
 * chosen spirit levels and loads the scene, a drag turns the spirit ring, and Hold presses a bean
 * button for some frames to feed beans as experience. Assertions read the texts on screen and the
 * bean counts in the live save; after a reset and reload, they also read the spirit statuses
 * written to disk.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
	const string Daizu = "Canvas/PowerUp/BeanButtons/DaizuButton", Azuki = "Canvas/PowerUp/BeanButtons/AzukiButton";
	/// <summary>
	/// Uses GameObject.Find, which only finds active objects, so a hidden text makes the call fail
	/// instead of returning its old value.
	/// </summary>
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	/// <summary>
	/// Reads the in-memory save, so it sees beans spent this frame without a reload; an item id
	/// that is not in the save throws KeyNotFoundException.
	/// </summary>
	static int Beans(string id) => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[id];

	/// <summary>A logged-in player whose save holds these spirits (id, level, exp), on the CHARACTERS scene.</summary>
	static void Open(params (string id, int level, int exp)[] spirits)
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("はなこ");
		// Runs after NewUser so the entries land in the save it just generated; an id already
		// there is replaced.
		foreach (var s in spirits) LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[s.id] = new LocalSaveSpirit.SpiritStatus(s.level, s.exp);
		LocalSaveManager.Save();
		Harness.Load("CHARACTERS", 10);
	}

	static void Hold(string button, int frames)
	{
		Assert.True(PlayerHost.Press(button, true));
		EngineHost.Step(frames);
		PlayerHost.Press(button, false);
		// One more frame after the release lets the scene react to it before the caller asserts.
		EngineHost.Step();
	}

	[Fact]
	public void J20_TheRingSelectsASpiritAndHoldingABeanButtonFeedsItToTheNextLevel()
	{
		// At level 4 with 19950 exp, the spirit chosen below is 50 exp short of level 5.
		Open(("CSP00001", 4, 19950), ("CSP00002", 4, 19950), ("CSP00003", 4, 19950), ("CSP00004", 4, 19950));
		Assert.Equal("アシュラ", Text("Canvas/CharacterDescription/CharacterName"));

		// a swipe to the left turns the ring half round: the third spirit comes to the front
		EngineHost.Drag(new Vector2(500, 600), new Vector2(200, 600));
		EngineHost.Step(40);
		Assert.Equal("ノヅチ", Text("Canvas/CharacterDescription/CharacterName"));
		Assert.Equal("Lv5 で解放", Text("Canvas/CharacterDescription/Description1"));
		Assert.Equal("あと50", Text("Canvas/Status/RemainingExp"));

		// The Daizu count drops from the default 10300 to 10250, so only the 50 needed were spent.
		Hold(Daizu, 100);
		Assert.Equal("レベルが上がりました！", Object.FindObjectsOfType<PopUpMenu>().Single().messageView.GetComponent<Text>().text);
		Assert.Equal("5", Text("Canvas/Status/Level/Value"));
		Assert.Equal("ノヅチの話その1。", Text("Canvas/CharacterDescription/Description1"));
		Assert.Equal("Lv8 で解放", Text("Canvas/CharacterDescription/Description2"));
		Assert.Equal("10250", Text(Daizu + "/BeanAmount/Value"));
		Assert.True(PlayerHost.Click("OK"));
		EngineHost.Step(20);

		Assert.True(PlayerHost.Click("Canvas/Skill/DescriptionButton"));
		EngineHost.Step();
		Assert.Equal("しばらく脇道をふさぐ。", Text("SkillDescriptionPopUp(Clone)/BackImage/SkillDescription"));

		// saved: the exp beyond the level went back as beans, so exactly the 50 missing were spent
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		var saved = LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList;
		Assert.Equal((5, 0), (saved["CSP00003"].SpiritLevel, saved["CSP00003"].SpiritExp));
		// Only the fed spirit changes; the others keep the status Open gave them.
		Assert.Equal((4, 19950), (saved["CSP00001"].SpiritLevel, saved["CSP00001"].SpiritExp));
		Assert.Equal(10250, Beans("IBE00001"));
	}

	[Fact]
	public void OneBeanFeedsAtATimeBeansRunOutAndLevelTenIsTheCap()
	{
		Open(("CSP00001", 1, 0), ("CSP00002", 10, 0));
		// The bean amount is set after the scene is open, so the save is written and the scene
		// loaded again for the new amount to show.
		LocalSaveManager.GetData<LocalSaveUser>().ItemAmount["IBE00002"] = 3;
		LocalSaveManager.Save();
		Harness.Load("CHARACTERS", 10);

		// a second finger on another bean while one is held feeds nothing
		Assert.True(PlayerHost.Press(Daizu, true));
		Hold(Azuki, 30);
		PlayerHost.Press(Daizu, false);
		// Daizu beans spent while held, taken from the default 10300; the count depends on frame
		// timing, so the later checks derive from it.
		int fed = 10300 - Beans("IBE00001");
		Assert.True(fed > 0);
		Assert.Equal(3, Beans("IBE00002"));

		Hold(Azuki, 30);
		Assert.Equal(0, Beans("IBE00002"));
		// Each bean gives one exp toward the 5000 needed for level 2: with fed = 40, the text
		// would show 4957 remaining.
		Assert.Equal("あと" + (5000 - fed - 3), Text("Canvas/Status/RemainingExp"));
		// With no Azuki left, its button stops being interactable.
		Assert.False(GameObject.Find(Azuki).GetComponent<Button>().interactable);

		// A 150-pixel swipe to the left brings the level-10 spirit to the front.
		EngineHost.Drag(new Vector2(400, 600), new Vector2(250, 600));
		EngineHost.Step(40);
		Assert.Equal("タイチ", Text("Canvas/CharacterDescription/CharacterName"));
		Assert.Equal("レベルマックス", Text("Canvas/Status/RemainingExp"));
		Assert.Equal("タイチの話その3。", Text("Canvas/CharacterDescription/Description3"));
		// At the level cap a hold spends no Daizu and opens no popup.
		Hold(Daizu, 30);
		Assert.Equal(10300 - fed, Beans("IBE00001"));
		Assert.Empty(Object.FindObjectsOfType<PopUpMenu>());
	}
}
