/*
 * Tests the RECIPE scene's power-up and team editing through taps and drags in world coordinates.
 * Open prepares a player past the tutorial with given power-up bean counts, and its save callback
 * can change the save before it is stored and the scene loads. From the numbers the tests expect,
 * bronze gives 100 exp and gold gives 500. Levels need 100, 200, 300 and so on, and level 10 is
 * the cap. Team totals add up each recipe's beans, and the saved team lists show which slots
 * changed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RecipeTests
{
	const string Beans = "Canvas/PowerUp/BeanButtons/Panel/", Status = "SceneObjects/RecipeMain/RecipeList/status/";
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	static string Mesh(string path) => GameObject.Find(Status + path).GetComponent<TextMesh>().text;
	static string Popup() => Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).SingleOrDefault();
	/// <summary>
	/// ResipeStatusList is keyed by recipe id; a missing id throws.
	/// </summary>
	static LocalSaveRecipe.RecipeStatus Saved(string id) => LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList[id];
	static int Item(string id) => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[id];
	static void Bean(string kind, int taps = 1) { for (int i = 0; i < taps; i++) Assert.True(PlayerHost.Click(Beans + kind + "Button/" + kind + "Button")); }

	/// <summary>A finger on a point of the scene (world units; the camera looks at 0, 0).</summary>
	static void Tap(float x, float y)
	{
		// The world point is converted to screen pixels through the main camera, and two frames
		// are stepped so the tap is handled.
		var p = Camera.main.WorldToScreenPoint(new Vector3(x, y));
		EngineHost.Tap(p.x, p.y);
		EngineHost.Step(2);
	}

	static void Drag(float x1, float x2, float y, int steps = 20)
	{
		EngineHost.Drag(Camera.main.WorldToScreenPoint(new Vector3(x1, y)), Camera.main.WorldToScreenPoint(new Vector3(x2, y)), steps);
		EngineHost.Step(40);
	}

	/// <summary>A logged-in player past the tutorial, with power-up beans (bronze, silver, gold), on the RECIPE scene.</summary>
	static void Open(int bronze, int silver, int gold, System.Action save = null)
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("はなこ");
		TutorialManager.ChangeTutorialStep(TutorialStep.Finish);
		var items = LocalSaveManager.GetData<LocalSaveUser>().ItemAmount;
		(items["IPU00001"], items["IPU00002"], items["IPU00003"]) = (bronze, silver, gold);
		save?.Invoke();
		LocalSaveManager.Save();
		Harness.Load("RECIPE", 10);
	}

	[Fact]
	public void J21_BeansPowerUpARecipeAndTeamEditPutsRecipesInTeams()
	{
		Open(5, 2, 1);
		Assert.Equal(("冷奴", "1", "0/100"), (Mesh("Name"), Mesh("Lvl/Value"), Mesh("ExpText")));
		Tap(-1.5f, -1f);
		Assert.Equal("強化", Text("Canvas/Title/Text"));

		Bean("Gold");
		Bean("Bronze", 2);
		// One gold and two bronze give 500 + 200 = 700 exp. That covers 100 + 200 + 300 for levels
		// 2 to 4, with 100 left over, so the preview shows level 4.
		Assert.Equal(("700", "4"), (Text("Canvas/PowerUp/ExpSum/Image/Text"), Mesh("Lvl/Value")));
		Assert.True(PlayerHost.Click("Canvas/PowerUp/CancellButton"));
		// Cancelling drops the chosen beans and the level preview.
		Assert.Equal(("0", "1"), (Text("Canvas/PowerUp/ExpSum/Image/Text"), Mesh("Lvl/Value")));

		Bean("Gold");
		Bean("Bronze", 2);
		Assert.True(PlayerHost.Click("Canvas/PowerUp/DecisionButton"));
		EngineHost.Step(30);
		Assert.Equal("レベルが3上がりました\n経験値を700獲得しました", Popup());
		// The 100 exp left over counts toward the 400 that level 4 needs.
		Assert.Equal(("4", "100/400"), (Mesh("Lvl/Value"), Mesh("ExpText")));
		// Bronze 5 − 2 = 3, silver stays at 2 because none were used, gold 1 − 1 = 0.
		Assert.Equal(("×3", "×2", "×0"), (Text(Beans + "BronzeButton/BronzeButton/Text"), Text(Beans + "SilverButton/SilverButton/Text"), Text(Beans + "GoldButton/GoldButton/Text")));
		Assert.True(PlayerHost.Click("OK"));
		EngineHost.Step(20);

		// a swipe to the left brings the next recipe to the middle; the team list is swiped to the second team
		Drag(1.8f, 0f, 1.85f);
		Assert.Equal(("おはぎ", "1"), (Mesh("Name"), Mesh("Lvl/Value")));
		Assert.True(PlayerHost.Click("Canvas/PowerUp/ChangeTeamEdit"));
		EngineHost.Step();
		Drag(2f, -2f, -3f);
		Tap(0, 1.85f);
		// The middle recipe, おはぎ, joins the second team and contributes azuki 10 and coffee 5.
		Assert.Equal(("0", "10", "5"), (Text("Canvas/TeamEdit/TotalBeans/DaizuValue"), Text("Canvas/TeamEdit/TotalBeans/AzukiValue"), Text("Canvas/TeamEdit/TotalBeans/CoffeeValue")));
		Tap(-1.8f, 1.85f);
		// Adding 冷奴 adds daizu 10 and coffee 5, so coffee reaches 10.
		Assert.Equal(("10", "10"), (Text("Canvas/TeamEdit/TotalBeans/DaizuValue"), Text("Canvas/TeamEdit/TotalBeans/CoffeeValue")));

		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		// Slots fill in the order of the taps: おはぎ first, then 冷奴.
		Assert.Equal(new[] { "CFR00201", "CFR00101", null, null }, LocalSaveManager.GetData<LocalSaveTeam>().TeamList[1].RecipeIDList);
		// The first team is untouched, and its four slots are all null.
		Assert.Equal(new string[4], LocalSaveManager.GetData<LocalSaveTeam>().TeamList[0].RecipeIDList);
		Assert.Equal((4, 100), (Saved("CFR00101").RecipeLevel, Saved("CFR00101").RecipeExp));
		Assert.Equal(1, Saved("CFR00201").RecipeLevel);
		Assert.Equal((3, 2, 0), (Item("IPU00001"), Item("IPU00002"), Item("IPU00003")));

		// a tap on a team's recipe takes it out
		Tap(-1.8f, -3f);
		// Taking out the first slot's recipe removes its azuki 10, and the remaining recipe moves
		// up to slot 0.
		Assert.Equal(("10", "0"), (Text("Canvas/TeamEdit/TotalBeans/DaizuValue"), Text("Canvas/TeamEdit/TotalBeans/AzukiValue")));
		Assert.Equal(new[] { "CFR00101", null, null, null }, LocalSaveManager.GetData<LocalSaveTeam>().TeamList[1].RecipeIDList);
		// a quick flick that starts on a team's recipe only moves the list
		Drag(-1.8f, -2.8f, -3f, 5);
		Assert.Equal(new[] { "CFR00101", null, null, null }, LocalSaveManager.GetData<LocalSaveTeam>().TeamList[1].RecipeIDList);
	}

	[Fact]
	public void TheFoxSpiritMayAddHalfSelectionsWrapAndLevelTenIsTheCap()
	{
		Open(2, 0, 2, () =>
		{
			LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList["CSP00008"] = new LocalSaveSpirit.SpiritStatus(5, 0);
			Saved("CFR00101").RecipeLevel = 9;
		});
		Tap(-1.5f, -1f);
		Assert.True(PlayerHost.Click("Canvas/PowerUp/DecisionButton"));
		EngineHost.Step(30);
		// Deciding with no beans chosen grants nothing and shows no popup.
		Assert.Null(Popup());

		// a roll of 2 is within the fox's level 5: x1.5; a roll of 73 is not
		Bean("Bronze");
		Random.InitState(169);
		PlayerHost.Click("Canvas/PowerUp/DecisionButton");
		EngineHost.Step(150);
		// After 150 frames the power-up effect has finished and its panel is hidden.
		Assert.False(GameObject.Find("Canvas").transform.Find("EffectPanel").gameObject.activeSelf);
		// Level 9 needs 900; one bronze gives 100, times 1.5 from the fox, which makes 150.
		Assert.Equal("150/900", Mesh("ExpText"));
		Bean("Bronze");
		Random.InitState(0);
		PlayerHost.Click("Canvas/PowerUp/DecisionButton");
		EngineHost.Step(30);
		// Without the bonus, one bronze adds 100, giving 250.
		Assert.Equal("250/900", Mesh("ExpText"));

		// taps past the beans owned wrap to none; 1000 exp reach the cap, where the rest stays
		Bean("Gold", 3);
		// The player owns two gold, so the third tap wraps the count back to zero.
		Assert.Equal("0", Text("Canvas/PowerUp/ExpSum/Image/Text"));
		Bean("Gold", 2);
		PlayerHost.Click("Canvas/PowerUp/DecisionButton");
		EngineHost.Step(30);
		Assert.Equal("レベルが1上がりました\n経験値を1000獲得しました", Popup());
		Assert.Equal(("10", "さいだい"), (Mesh("Lvl/Value"), Mesh("ExpText")));
		Assert.False(GameObject.Find("Canvas/PowerUp/DecisionButton").GetComponent<Button>().interactable);
		// 250 + 1000 = 1250 exp, which passes the 900 needed for level 10. The 350 above it is
		// saved, but the display shows the cap.
		Assert.Equal((10, 350), (Saved("CFR00101").RecipeLevel, Saved("CFR00101").RecipeExp));
		Assert.Equal((1, 1), (Saved("CFR00201").RecipeLevel, Saved("CFR00301").RecipeLevel));
	}

	[Fact]
	public void SavedTeamsComeBackAndARecipeIsInATeamOnce()
	{
		// The saved second team holds CFR00301 and an id that matches no recipe.
		Open(0, 0, 0, () => LocalSaveManager.GetData<LocalSaveTeam>().TeamList[1].RecipeIDList = new[] { "CFR00301", "CFR09999", null, null });
		Tap(1.5f, -1f);
		Assert.Equal("編成", Text("Canvas/Title/Text"));
		Assert.Equal("0", Text("Canvas/TeamEdit/TotalBeans/DaizuValue"));
		Drag(2f, -2f, -3f);
		// The totals come from CFR00301 alone; the unknown id adds nothing.
		Assert.Equal(("5", "10"), (Text("Canvas/TeamEdit/TotalBeans/DaizuValue"), Text("Canvas/TeamEdit/TotalBeans/CoffeeValue")));
		Tap(0, 1.85f);
		Tap(0, 1.85f);
		// The first tap adds 冷奴's daizu 10 and coffee 5, giving 15 and 15; the second tap adds
		// nothing.
		Assert.Equal(("15", "15"), (Text("Canvas/TeamEdit/TotalBeans/DaizuValue"), Text("Canvas/TeamEdit/TotalBeans/CoffeeValue")));
		// 冷奴 takes the slot of the unknown id and appears only once.
		Assert.Equal(new[] { "CFR00301", "CFR00101", null, null }, LocalSaveManager.GetData<LocalSaveTeam>().TeamList[1].RecipeIDList);
	}
}
