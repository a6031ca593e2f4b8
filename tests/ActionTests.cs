using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ActionTests
{
	const string Wheel = "Canvas/Card/Background/CardController";

	/// <summary>A logged-in player past the tutorial; the save is changed as earlier play would have left it.</summary>
	static void Player(Action<LocalSaveUser> save = null)
	{
		Harness.Fresh(withServer: true);
		Harness.NewUser("はなこ");
		TutorialManager.EndTutorialStep();
		UnityEngine.Random.InitState(1);
		save?.Invoke(LocalSaveManager.GetData<LocalSaveUser>());
		LocalSaveManager.Save();
	}

	static void Own(string spirit) { LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[spirit] = new LocalSaveSpirit.SpiritStatus(1, 0); }
	static void Team(int i, params string[] recipes) { LocalSaveManager.GetData<LocalSaveTeam>().TeamList[i].RecipeIDList = recipes.Concat(new string[4]).Take(4).ToArray(); }
	static void Cleared(params string[] stages) { foreach (var s in stages) LocalSaveManager.GetData<LocalSaveStage>().ScoreData[s] = 200; }

	/// <summary>A finger pressing a scene object at a screen point: the touch, and the pointer events its EventTrigger gets.</summary>
	static void Press(GameObject go, Vector2 at) { Swipe(go, at, at); }
	static void Swipe(GameObject go, Vector2 from, Vector2 to)
	{
		var d = new PointerEventData(EventSystem.current) { position = from, pressPosition = from };
		EngineHost.Touch(from.x, from.y, TouchPhase.Began); EngineHost.Step();
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler);
		if (from != to) { EngineHost.Touch(to.x, to.y, TouchPhase.Moved); EngineHost.Step(); ExecuteEvents.Execute(go, d, ExecuteEvents.dragHandler); }
		EngineHost.Touch(to.x, to.y, TouchPhase.Ended); EngineHost.Step();
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.Execute(go, d, ExecuteEvents.pointerClickHandler);
	}

	static Transform Axis(string name) => GameObject.Find(Wheel + "/" + name).transform;
	static string Pattern(Transform card) => card.Find("Unopen").gameObject.activeSelf ? "locked" : card.Find("Pattern").GetComponent<Image>().sprite.name;
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	static bool Active(string path) => GameObject.Find(path)?.activeInHierarchy == true;

	/// <summary>The stage select hands the stage, team and spirit over, as its party popup does, and the battle loads and opens.</summary>
	static ActionGameManager Battle(string stage, string spirit, params string[] recipes)
	{
		Harness.Load("ACTION_SELECT", 2);
		SelectToActionData.SetStageID(stage);
		SelectToActionData.SetRecipe(recipes.Select(LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase).ToArray());
		SelectToActionData.SetSpirit(LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase(spirit));
		Harness.Load("ACTION", 120);
		return UnityEngine.Object.FindObjectOfType<ActionGameManager>();
	}

	static Transform FoodButtons => GameObject.Find("FooterMenu/buttonArea").transform;
	static void SendDishes() { foreach (Transform b in FoodButtons) EngineHost.Click(b.gameObject); }
	static void TapTile(ActionGameManager gm, int row, int col)
	{
		var p = Camera.main.WorldToScreenPoint(gm.stageField.loadTiles[row, col].transform.position);
		EngineHost.Tap(p.x, p.y);
	}

	[Fact]
	public void J17_TheWheelTurnsARegionOpensItsStagesAndStartGoesToTheBattleWithStageTeamAndSpirit()
	{
		Player(user =>
		{
			Cleared(Enumerable.Range(1, 10).Select(i => "AST010" + i.ToString("00")).Concat(new[] { "AST02001", "AST02002" }).ToArray());
			user.StageId = "AST02003";
			user.ItemAmount["IBE00002"] = 5;
			Team(0, "CFR00101", "CFR00301");
			Team(1, "CFR00201");
			Own("CSP00002"); Own("CSP00003"); Own("CSP00005");
		});
		Harness.Load("ACTION_SELECT", 60);
		var regions = Axis("RegionAxis");
		Assert.Equal(new[] { "EASY_CLEAR", "EASY_NOT_CLEAR", "locked" }, regions.Cast<Transform>().Take(3).Select(Pattern));
		Assert.Equal(10f, regions.eulerAngles.z, 1);	// the region in progress faces the player

		var swipe = GameObject.Find(Wheel + "/SwipeArea");
		ExecuteEvents.Execute(swipe, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
		EngineHost.Drag(new Vector2(600, 800), new Vector2(300, 800));
		EngineHost.Step(60);
		Assert.InRange(regions.eulerAngles.z, 20f, 90f);
		Press(swipe, regions.GetChild(2).position);	// locked
		Assert.Equal(Mode.REGION, UnityEngine.Object.FindObjectOfType<CardController>().mode);
		Press(swipe, regions.GetChild(1).position);
		EngineHost.Step(60);
		var stages = Axis("Mask/StageAxis");
		Assert.Equal(new[] { "EASY_CLEAR", "EASY_CLEAR", "EASY_NOT_CLEAR", "locked" }, stages.Cast<Transform>().Take(4).Select(Pattern));
		EngineHost.Drag(new Vector2(600, 800), new Vector2(450, 800));
		EngineHost.Step(60);
		Assert.InRange(stages.GetChild(3).position.x, 300f, 700f);
		Press(swipe, stages.GetChild(3).position);	// locked
		Assert.False(Active("Canvas/PartyPopup"));
		Press(swipe, stages.GetChild(2).position);
		EngineHost.Step(5);

		Assert.Equal("東北 参 初級", Text("Canvas/PartyPopup/StageName"));
		Assert.Equal(new[] { "-15", "0", "-15", "10285", "5", "1985" }, new[] { "daizuDifference", "azukiDifference", "coffeeDifference", "daizuAfter", "azukiAfter", "coffeeAfter" }.Select(t => Text("Canvas/PartyPopup/BeanCounter/" + t + "Amount")));
		Assert.False(Active("Canvas/PartyPopup/Start/Guard"));
		var teams = GameObject.Find("Canvas/PartyPopup/TeamList");
		Swipe(teams, new Vector2(720, 300), new Vector2(20, 300));
		Assert.Equal("-5", Text("Canvas/PartyPopup/BeanCounter/azukiAfterAmount"));
		Assert.True(Active("Canvas/PartyPopup/Start/Guard"));	// short of azuki
		Swipe(teams, new Vector2(20, 300), new Vector2(720, 300));
		Assert.False(Active("Canvas/PartyPopup/Start/Guard"));
		Assert.Equal("ノヅチ", Text("Canvas/PartyPopup/Spirit/seireiName"));
		Assert.True(PlayerHost.Click("Canvas/PartyPopup/Spirit/Tab1"));
		Assert.Equal("インタイ", Text("Canvas/PartyPopup/Spirit/seireiName"));
		Assert.True(PlayerHost.Click("Canvas/PartyPopup/Start"));
		EngineHost.Step(60);

		Assert.Equal("ACTION", SceneManager.GetActiveScene().name);
		var gm = UnityEngine.Object.FindObjectOfType<ActionGameManager>();
		Assert.Equal("AST02003", gm.selectStageId);
		Assert.Equal(new[] { "CFR00101", "CFR00301", null, null }, gm.usedRecipeTeam.Select(r => r?.id));
		Assert.Equal("CSP00005", gm.usedSpirit.seireiID);
	}
}
