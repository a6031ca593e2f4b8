using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
	static TutorialStep Saved => LocalSaveManager.GetData<LocalSaveUser>().tutorialStep;
	static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>The speech bubble's text, or the title of the tutorial popup shown (null: none).</summary>
	static string Shown()
	{
		var t = EngineHost.Find("Tutorial_Fukidashi(Clone)/ExplainText") ?? EngineHost.Find("TutorialPopUp(Clone)/PopUpImage/TitleText");
		return t?.activeInHierarchy == true ? t.GetComponent<Text>().text : null;
	}

	/// <summary>Waits for the next bubbles or popups and closes them; their texts.</summary>
	static string[] Read(int count = 1) => Enumerable.Range(0, count).Select(_ =>
	{
		Assert.True(Harness.StepUntil(() => Shown() != null, 400), "no bubble at " + TutorialManager.GetTutorialStep());
		var text = Shown();
		if (!PlayerHost.Click("Tutorial_Fukidashi(Clone)/CloseButton")) PlayerHost.Click("TutorialPopUp(Clone)/PopUpImage/CloseButton");
		EngineHost.Step(2);
		return text;
	}).ToArray();

	static bool Finger => EngineHost.Find("Finger(Clone)") != null || EngineHost.Find("Finger_UIVersion_Two(Clone)") != null;

	/// <summary>Taps a plot, presses the seed button of the popup and slides over the plot's line, from before its first plot.</summary>
	static void Sow(int line, string seed)
	{
		Farm.Tap(Farm.Plot(line, 0));
		if (seed.StartsWith("SelectKyoukaColor")) { PlayerHost.Click(Farm.Seeds + "SelectBean/SelectKyouka"); EngineHost.Step(10); }
		Vector2 a = Farm.OnScreen(Farm.Plot(line, 0)), b = Farm.OnScreen(Farm.Plot(line, 3));
		EngineHost.Drag(a + (a - b) / 3, b, 8, EngineHost.Find(Farm.Seeds + seed));
		EngineHost.Step(5);
	}

	/// <summary>The grow-up scroll on all plots, then a swipe over each line of ripe plots.</summary>
	static void GrowAndHarvest()
	{
		Farm.Shorten(Farm.Plot(5, 0), "AllBlocksItemButton");
		Assert.True(PlayerHost.Click("はい"));
		Read();
		foreach (var l in new[] { 5, 6 }) { EngineHost.Drag(Farm.OnScreen(Farm.Plot(l, 0)), Farm.OnScreen(Farm.Plot(l, 3)), 8); EngineHost.Step(10); }
	}

	static void Go(string footerButton, int frames = 200) { Assert.True(PlayerHost.Click("Footer/" + footerButton)); EngineHost.Step(frames); }

	/// <summary>A finger on a point of the scene in world units.</summary>
	static void Touch(float x, float y) { var p = Camera.main.WorldToScreenPoint(new Vector3(x, y)); EngineHost.Tap(p.x, p.y); EngineHost.Step(10); }

	static void Press(Transform card) { PlayerHost.Press("Canvas/Card/Background/CardController/SwipeArea", card.position, card.position); EngineHost.Step(60); }

	/// <summary>The battle's lane picked with a finger on the footer at screen x.</summary>
	static void Lane(float x) { var p = new Vector2(x, 100); ExecuteEvents.Execute(GameObject.Find("FooterMenu"), new PointerEventData(EventSystem.current) { position = p, pressPosition = p }, ExecuteEvents.pointerClickHandler); EngineHost.Step(2); }

	static void Fight(ActionGameManager gm)
	{
		for (int i = 0; i < 400 && gm.phase == ActionGameManager.PHASE.ACTIVE; i++) { EngineHost.Step(15); foreach (Transform b in GameObject.Find("FooterMenu/buttonArea").transform) EngineHost.Click(b.gameObject); }
	}

	[Fact]
	public void J7_ANewPlayerIsLedThroughFarmRecipesBattleAndSpiritsToTheEnd()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("しんじん");
		Random.InitState(1);
		Farm.Enter();
		Assert.Equal(new[] { "ようこそ！まずは畑の使い方を説明します。", "豆を植える" }, Read(2));
		Assert.Equal(TutorialStep.Farm_Action_PlantBean, TutorialManager.GetTutorialStep());
		Assert.True(Finger);
		Sow(5, "SelectBean/SelectDaizu");
		Sow(6, "SelectBean/SelectDaizu");
		Assert.Equal(TutorialStep.Farm_Explain_TimeGrowUp, Saved);
		Assert.Equal(new[] { "豆が育つ", "時短の札", "大時短の札を使ってみましょう。" }, Read(3));
		GrowAndHarvest();
		Assert.Equal(TutorialStep.Farm_Explain_HarvestBeanSummary, Saved);
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_NONE, Farm.Crop(6, 3).growPhase);
		Assert.Equal("収穫した豆は料理に使います。", Read().Single());

		// the recipes: a team of three
		Go("toRecipeButton");
		Assert.Equal(("RECIPE", TutorialStep.Recipe_Action_PushFormationButton), (Scene, Saved));
		Read();
		Touch(1.5f, -1f);
		Assert.Equal(new[] { "料理を3つまでチームに入れられます。", "料理を3つ選びましょう。" }, Read(2));
		foreach (var x in new[] { 0, 1.8f, 1.8f }) Touch(x, 1.85f);
		Assert.Equal(new[] { "CFR00101", "CFR00201", "CFR00301", null }, LocalSaveManager.GetData<LocalSaveTeam>().TeamList[0].RecipeIDList);
		Assert.Equal("出陣ボタンを押しましょう。", Read().Single());

		// the stage select: Hokkaido, its first stage, the party popup
		Go("toStageSelectButton");
		Assert.Equal(("ACTION_SELECT", TutorialStep.StageSelect_Action_SelectHokkaido), (Scene, Saved));
		Read();
		Press(GameObject.Find("Canvas/Card/Background/CardController/RegionAxis").transform.GetChild(0));
		Press(GameObject.Find("Canvas/Card/Background/CardController/Mask/StageAxis").transform.GetChild(0));
		Assert.Equal(TutorialStep.StageSelect_Action_Choose_TeamAndSpirit, Saved);
		Assert.Equal(new[] { "ステージを選びましょう。", "ここでチームを変えられます。", "ここで連れて行く精霊を選べます。", "準備ができたら出撃しましょう。" }, Read(4));
		Assert.True(PlayerHost.Click("Canvas/PartyPopup/Start"));
		EngineHost.Step(60);

		// the first battle: explanations, the lane, a dish; a timeout or defeat refills HP and time
		var gm = Object.FindObjectOfType<ActionGameManager>();
		Assert.Equal(("ACTION", "AST01001", TutorialStep.Battle_Explain_ClearCondition), (Scene, gm.selectStageId, Saved));
		Assert.Equal(new[] { "バトルの説明をします。", "鬼の大将を倒すとクリアです。", "料理を送り出して戦います。", "料理は道に沿って進みます。", "バトル開始！", "出発する道を選べます。", "道をタップしましょう。" }, Read(7));
		Lane(375);
		Assert.Equal(new[] { "道が選ばれました。", "料理をタップして送り出しましょう。" }, Read(2));
		EngineHost.Click(GameObject.Find("FooterMenu/buttonArea").transform.GetChild(0).gameObject);
		Assert.Equal(new[] { "料理が出発しました。", "精霊の力も使えます。", "精霊をタップしてスキルを使いましょう。" }, Read(3));
		for (int i = 0; i < 2; i++) PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView");
		Harness.StepUntil(() => gm.phase != ActionGameManager.PHASE.ACTIVE, 6000);	// no more dishes: the ogres come down
		Assert.Equal(new[] { "時間切れです。", "小判を使うと続けられます。" }, Read(2));
		Assert.Equal((ActionGameManager.PHASE.ACTIVE, 100), (gm.phase, (int)typeof(ActionGameManager).GetField("hitPoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gm)));
		Assert.InRange(gm.countTimer, 170, 180);
		Assert.False(GameObject.Find("SceneObjects/Managers/SceneManager/GameOverView").activeSelf);
		Fight(gm);
		EngineHost.Step(60);
		Assert.True(PlayerHost.Click("はい"));	// the new spirit
		Assert.Equal(new[] { "クリアおめでとう！", "報酬を手に入れました。" }, Read(2));
		Assert.Equal(TutorialStep.Farm_Explain_StrengthSeed, Saved);
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/StageClearView/FarmBackButton"));
		EngineHost.Step(300);

		// back on the farm: strength seeds
		Assert.Equal("FARM", Scene);
		Assert.Equal(new[] { "強化の種", "強化の種を植えましょう。" }, Read(2));
		Sow(5, "SelectKyoukaColor/Bronze");
		Sow(6, "SelectKyoukaColor/Bronze");
		Assert.Equal(TutorialStep.Farm_Explain_UseGrowUpItemAll_StrengthSeed, Saved);
		Read();
		GrowAndHarvest();
		Assert.Equal(TutorialStep.Farm_Explain_HarvestStrengthBeanSummary, Saved);
		Read();

		// a recipe powered up with a bronze bean
		Go("toRecipeButton");
		Assert.Equal(("RECIPE", TutorialStep.Recipe_Action_PushPowerUpButton), (Scene, Saved));
		Read();
		Touch(-1.5f, -1f);
		Read(2);
		Assert.True(PlayerHost.Click("Canvas/PowerUp/BeanButtons/Panel/BronzeButton/BronzeButton"));
		Assert.Equal("強化豆を使いましょう。", Read().Single());
		Assert.True(PlayerHost.Click("Canvas/PowerUp/DecisionButton"));
		EngineHost.Step(200);	// the level-up popup is read for longer than the tutorial's 2.5 s check
		Assert.True(PlayerHost.Click("OK"));
		Assert.Equal("精霊ボタンを押しましょう。", Read().Single());
		Assert.Equal(2, LocalSaveManager.GetData<LocalSaveRecipe>().ResipeStatusList["CFR00101"].RecipeLevel);

		// the spirits: a bean fed until the level goes up, back to the farm, the farm's objects explained
		Go("toCharactersButton");
		Assert.Equal(("CHARACTERS", TutorialStep.Character_Explain_PowerUp), (Scene, Saved));
		Read();
		Assert.True(PlayerHost.Press("Canvas/PowerUp/BeanButtons/DaizuButton", true));
		Assert.True(Harness.StepUntil(() => Farm.Popups().Any(), 900));	// the level goes up
		PlayerHost.Press("Canvas/PowerUp/BeanButtons/DaizuButton", false);
		Assert.True(PlayerHost.Click("OK"));
		Assert.Equal(new[] { "バトルの精霊", "畑の精霊", "精霊をどんどん育てましょう。" }, Read(3));
		EngineHost.Step(20);
		Go("toFarmButton");
		Assert.Equal(("FARM", TutorialStep.Farm_Explain_FarmObject), (Scene, Saved));
		Assert.Equal(new[] { "畑にあるものを紹介します。", "小屋", "行商猫", "屋台", "SNS鳥", "掲示板", "精霊", "説明は以上です。楽しんでね！" }, Read(8));
		Assert.Equal(TutorialStep.Finish, Saved);
		Assert.False(Finger);
	}

	[Fact]
	public void J7_OutsideItsStepTheTutorialIgnoresScenesPlotsAndButtonsAndItsEndFreesThem()
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("しんじん");
		Farm.Enter();
		Read(2);
		foreach (var b in new[] { "toRecipeButton", "toShopButton", "toStageSelectButton", "toCharactersButton" }) Go(b, 60);
		// only the plot the finger points at opens the seeds (the finger moves on to the seed); the hut does not lead to the recipes
		Farm.Tap(Farm.Plot(6, 2));
		Assert.NotNull(EngineHost.Find("Finger(Clone)"));
		Farm.Tap(GameObject.Find("SceneObjects/Hut").transform);
		EngineHost.Step(100);
		Assert.Equal(("FARM", TutorialStep.Farm_Action_PlantBean), (Scene, TutorialManager.GetTutorialStep()));
		Farm.Tap(Farm.Plot(5, 0));
		Assert.Null(EngineHost.Find("Finger(Clone)"));
		Assert.NotNull(EngineHost.Find("Finger_UIVersion_Two(Clone)"));

		// strength seeds: the plain seeds no longer plant
		TutorialManager.ChangeTutorialStep(TutorialStep.Farm_Explain_StrengthSeed_Fukidashi);
		Harness.Load("FARM", 300);
		Read();
		Farm.Tap(Farm.Plot(5, 0));
		Farm.Press("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(5, 3));
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_NONE, Farm.Crop(5, 2).growPhase);

		// the end of the farm's explanations ends the tutorial: the menu and the shop open
		TutorialManager.ChangeTutorialStep(TutorialStep.Farm_Explain_FarmObject);
		Harness.Load("FARM", 300);
		Read(8);
		Assert.Equal(TutorialStep.Finish, Saved);
		Assert.True(PlayerHost.Click("Header/MenuButton"));
		EngineHost.Step(30);
		Assert.Single(Object.FindObjectsOfType<MenuPopUp>());
		PlayerHost.Click("MenuPopUpView(Clone)/closeButtonView");
		EngineHost.Step(30);
		Go("toShopButton");
		Assert.Equal("SHOP", Scene);
	}
}
