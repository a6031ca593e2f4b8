/*
 * Drives the stage-select and battle scenes end to end through simulated input, then checks screen
 * state, scene changes and the local save. Each test starts from Player, which resets the harness,
 * creates a user past the tutorial, seeds Unity's random generator and lets a callback edit the
 * save before it is written. Own, Team and Cleared are called inside that callback so the one Save
 * writes their edits too. Battle skips the party popup by filling SelectToActionData while
 * ACTION_SELECT is loaded and then loading ACTION. Frames advance through EngineHost.Step, so
 * assertions sit between explicit frame counts, and FightToTheEnd plays a battle at double speed
 * until its phase leaves ACTIVE for the clear tests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ActionTests
{
	/// <summary>
	/// Root path of the card wheel; Axis appends a child name, and the swipe area and stage axis
	/// are also found under it, so a change to this hierarchy breaks every lookup built from it.
	/// </summary>
	const string Wheel = "Canvas/Card/Background/CardController";

	/// <summary>A logged-in player past the tutorial; the save is changed as earlier play would have left it.</summary>
	static void Player(Action<LocalSaveUser> save = null)
	{
		// Order matters: the harness is reset, a user is created and the tutorial ended before the
		// callback edits the save, and Save comes last so the edits are written before any scene
		// is loaded.
		Harness.Fresh(withServer: true);
		Harness.NewUser("はなこ");
		TutorialManager.EndTutorialStep();
		// Reseeding Unity's random generator here makes the scenes' later random draws repeat
		// between runs.
		UnityEngine.Random.InitState(1);
		// The callback receives the user save, but Own, Team and Cleared called from it edit other
		// save sections, which the single Save below writes as well.
		save?.Invoke(LocalSaveManager.GetData<LocalSaveUser>());
		LocalSaveManager.Save();
	}

	/// <summary>
	/// Adds or overwrites the spirit's status with (1, 0); the skill test reads this as level 1.
	/// </summary>
	static void Own(string spirit) { LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[spirit] = new LocalSaveSpirit.SpiritStatus(1, 0); }
	/// <summary>
	/// Pads the recipe IDs to exactly four slots: Team(0, "CFR00101", "CFR00301") concatenates four
	/// nulls and takes four, giving CFR00101, CFR00301, null, null, the shape the battle later
	/// reports; more than four IDs are cut to four.
	/// </summary>
	static void Team(int i, params string[] recipes) { LocalSaveManager.GetData<LocalSaveTeam>().TeamList[i].RecipeIDList = recipes.Concat(new string[4]).Take(4).ToArray(); }
	/// <summary>
	/// Records a score of 200 for each stage, overwriting any score already there; a stage listed
	/// twice is simply written twice.
	/// </summary>
	static void Cleared(params string[] stages) { foreach (var s in stages) LocalSaveManager.GetData<LocalSaveStage>().ScoreData[s] = 200; }

	/// <summary>
	/// Press and release at the same screen point, so the object gets a press with no slide.
	/// </summary>
	static void Press(GameObject go, Vector2 at) { PlayerHost.Press(go, at, at); }
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so reading transform then
	/// throws.
	/// </summary>
	static Transform Axis(string name) => GameObject.Find(Wheel + "/" + name).transform;
	/// <summary>
	/// The Unopen overlay is checked first, so a locked card reports locked without reading its
	/// Pattern sprite; otherwise the sprite name carries the clear state.
	/// </summary>
	static string Pattern(Transform card) => card.Find("Unopen").gameObject.activeSelf ? "locked" : card.Find("Pattern").GetComponent<Image>().sprite.name;
	static string Text(string path) => GameObject.Find(path).GetComponent<Text>().text;
	/// <summary>
	/// False both when the object is missing and when it is inactive, since GameObject.Find only
	/// returns active objects.
	/// </summary>
	static bool Active(string path) => GameObject.Find(path)?.activeInHierarchy == true;

	/// <summary>The stage select hands the stage, team and spirit over, as its party popup does, and the battle loads and opens.</summary>
	static ActionGameManager Battle(string stage, string spirit, params string[] recipes)
	{
		// ACTION_SELECT is loaded first so the handover data is set from the select scene, as the
		// party popup would set it.
		Harness.Load("ACTION_SELECT", 2);
		SelectToActionData.SetStageID(stage);
		// Each recipe ID is looked up through the recipe save; the array keeps the order given,
		// which becomes the battle's team order.
		SelectToActionData.SetRecipe(recipes.Select(LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase).ToArray());
		SelectToActionData.SetSpirit(LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase(spirit));
		// ACTION then reads the stage, recipes and spirit from SelectToActionData.
		Harness.Load("ACTION", 2);
		return UnityEngine.Object.FindObjectOfType<ActionGameManager>();
	}

	/// <summary>
	/// One child per recipe in the team: two recipes give two buttons, as the battle test asserts.
	/// </summary>
	static Transform FoodButtons => GameObject.Find("FooterMenu/buttonArea").transform;
	/// <summary>
	/// Clicks every dish button once; a button still charging from an earlier send adds no dish.
	/// </summary>
	static void SendDishes() { foreach (Transform b in FoodButtons) EngineHost.Click(b.gameObject); }
	static void TapTile(ActionGameManager gm, int row, int col)
	{
		// loadTiles is indexed [row, col]; the tile's world position becomes a screen point so the
		// tap goes through the same input path as a finger. Row 0, column 4 sets selectedStart to
		// 4.
		var p = Camera.main.WorldToScreenPoint(gm.stageField.loadTiles[row, col].transform.position);
		EngineHost.Tap(p.x, p.y);
	}

	[Fact]
	public void J17_TheWheelTurnsARegionOpensItsStagesAndStartGoesToTheBattleWithStageTeamAndSpirit()
	{
		// The save is shaped as if the first region were fully cleared and the second cleared up
		// to AST02003, the stage in play.
		Player(user =>
		{
			// Range 1..10 with two-digit padding gives AST01001 through AST01010, then the two
			// cleared stages of the second region follow.
			Cleared(Enumerable.Range(1, 10).Select(i => "AST010" + i.ToString("00")).Concat(new[] { "AST02001", "AST02002" }).ToArray());
			user.StageId = "AST02003";
			// Five of IBE00002, which the popup's bean counter shows as the azuki amount.
			user.ItemAmount["IBE00002"] = 5;
			Team(0, "CFR00101", "CFR00301");
			// Team 1 holds a recipe whose cost these five azuki cannot cover, which the team swipe
			// shows later.
			Team(1, "CFR00201");
			// Three owned spirits give the popup's spirit tabs something to switch between.
			Own("CSP00002"); Own("CSP00003"); Own("CSP00005");
		});
		// Sixty frames let the wheel settle at the region in progress.
		Harness.Load("ACTION_SELECT", 60);
		var regions = Axis("RegionAxis");
		// The first three cards of the axis read as region 1 cleared, region 2 in play and region
		// 3 locked.
		Assert.Equal(new[] { "EASY_CLEAR", "EASY_NOT_CLEAR", "locked" }, regions.Cast<Transform>().Take(3).Select(Pattern));
		Assert.Equal(10f, regions.eulerAngles.z, 1);	// the region in progress faces the player

		var swipe = GameObject.Find(Wheel + "/SwipeArea");
		// A swipe from x 600 to 300 turns the wheel; the angle is read only after the spin has
		// settled.
		PlayerHost.Press(swipe, new Vector2(600, 800), new Vector2(300, 800));
		EngineHost.Step(60);
		Assert.InRange(regions.eulerAngles.z, 18f, 30f);	// turned on, the locked region comes to the top
		// Pressing the locked region leaves the controller in region mode, so no stage list opens.
		Press(swipe, regions.GetChild(2).position);
		Assert.Equal(Mode.REGION, UnityEngine.Object.FindObjectOfType<CardController>().mode);
		// Swiping the other way brings region 2 back; its card must be on screen before it is
		// pressed.
		PlayerHost.Press(swipe, new Vector2(300, 800), new Vector2(600, 800));
		EngineHost.Step(60);
		Assert.InRange(regions.GetChild(1).position.x, 100f, 650f);
		Press(swipe, regions.GetChild(1).position);
		EngineHost.Step(60);
		// Stage cards of the opened region read two cleared, AST02003 in play and the next locked,
		// matching the save built above.
		var stages = Axis("Mask/StageAxis");
		Assert.Equal(new[] { "EASY_CLEAR", "EASY_CLEAR", "EASY_NOT_CLEAR", "locked" }, stages.Cast<Transform>().Take(4).Select(Pattern));
		PlayerHost.Press(swipe, new Vector2(650, 800), new Vector2(350, 800));
		EngineHost.Step(60);
		Assert.InRange(stages.GetChild(3).position.x, 300f, 700f);
		Press(swipe, stages.GetChild(3).position);	// locked
		Assert.False(Active("Canvas/PartyPopup"));
		// The open stage brings up the party popup after a few frames.
		Press(swipe, stages.GetChild(2).position);
		EngineHost.Step(5);

		Assert.Equal("東北 参 初級", Text("Canvas/PartyPopup/StageName"));
		// The difference and after-amount texts for the three beans are read in one pass; with
		// team 0 azuki costs nothing, so its after-amount stays at the 5 set in the save.
		Assert.Equal(new[] { "-15", "0", "-15", "10285", "5", "1985" }, new[] { "daizuDifference", "azukiDifference", "coffeeDifference", "daizuAfter", "azukiAfter", "coffeeAfter" }.Select(t => Text("Canvas/PartyPopup/BeanCounter/" + t + "Amount")));
		Assert.False(Active("Canvas/PartyPopup/Start/Guard"));
		var teams = GameObject.Find("Canvas/PartyPopup/TeamList");
		// Dragging the team list from x 720 to 20 moves to team 1; its recipe costs 10 azuki, so 5
		// - 10 shows as -5 and the Guard covers Start.
		PlayerHost.Press(teams, new Vector2(720, 300), new Vector2(20, 300));
		Assert.Equal("-5", Text("Canvas/PartyPopup/BeanCounter/azukiAfterAmount"));
		Assert.True(Active("Canvas/PartyPopup/Start/Guard"));	// short of azuki
		Assert.False(PlayerHost.Click("Canvas/PartyPopup/Start"));	// the Guard over Start takes the finger
		// Frames are stepped to prove the refused press started no scene change.
		EngineHost.Step(60);
		Assert.Equal("ACTION_SELECT", SceneManager.GetActiveScene().name);
		// Dragging back returns to team 0, which the battle later receives.
		PlayerHost.Press(teams, new Vector2(20, 300), new Vector2(720, 300));
		Assert.False(Active("Canvas/PartyPopup/Start/Guard"));
		Assert.Equal("ノヅチ", Text("Canvas/PartyPopup/Spirit/seireiName"));
		// Tab1 switches to another owned spirit, and that spirit, CSP00005, is the one that
		// reaches the battle.
		Assert.True(PlayerHost.Click("Canvas/PartyPopup/Spirit/Tab1"));
		Assert.Equal("インタイ", Text("Canvas/PartyPopup/Spirit/seireiName"));
		// Start is clickable again now that team 0 is chosen and no Guard is active.
		Assert.True(PlayerHost.Click("Canvas/PartyPopup/Start"));
		EngineHost.Step(60);

		Assert.Equal("ACTION", SceneManager.GetActiveScene().name);
		var gm = UnityEngine.Object.FindObjectOfType<ActionGameManager>();
		Assert.Equal("AST02003", gm.selectStageId);
		// The two-recipe team arrives padded to four slots; r?.id keeps the empty slots as null.
		Assert.Equal(new[] { "CFR00101", "CFR00301", null, null }, gm.usedRecipeTeam.Select(r => r?.id));
		Assert.Equal("CSP00005", gm.usedSpirit.seireiID);
	}

	[Fact]
	public void J17_DifficultyButtonsSwitchOnlyWithinTheReleasedModes()
	{
		// With no save changes, Easy and Normal are released and Hard is not.
		Player();
		Harness.Load("ACTION_SELECT", 90);
		var cards = UnityEngine.Object.FindObjectOfType<CardController>();
		Assert.Equal(new[] { false, false, true }, new[] { "Easy", "Normal", "Hard" }.Select(b => Active("Canvas/Mode/" + b + "/NotRelease")));
		// Click returns false both for an unreleased mode and for the mode already shown.
		Assert.False(PlayerHost.Click("Canvas/Mode/Hard"));
		Assert.False(PlayerHost.Click("Canvas/Mode/Easy"));	// the mode shown
		// Switching needs 90 frames before currentDiff and the cards reflect it.
		Assert.True(PlayerHost.Click("Canvas/Mode/Normal"));
		EngineHost.Step(90);
		Assert.Equal(Difficulty.NORMAL, cards.currentDiff);
		Assert.All(Axis("RegionAxis").Cast<Transform>(), c => Assert.Equal("locked", Pattern(c)));	// a mode above the one in play
		Assert.Equal("NormalOn", GameObject.Find("Canvas/Mode/Normal").GetComponent<Image>().sprite.name);
		Assert.True(PlayerHost.Click("Canvas/Mode/Easy"));
		EngineHost.Step(90);
		Assert.Equal(Difficulty.EASY, cards.currentDiff);
		Assert.Equal("EASY_NOT_CLEAR", Pattern(Axis("RegionAxis").GetChild(0)));

		// Player resets the harness again, so this part starts from a new user whose stage in play
		// is AST01201.
		Player(user => user.StageId = "AST01201");	// in play on a mode that is not released: the released one opens
		Harness.Load("ACTION_SELECT", 5);
		// The controller is found again, since the reload replaced the scene's objects.
		Assert.Equal(Difficulty.NORMAL, UnityEngine.Object.FindObjectOfType<CardController>().currentDiff);
	}

	[Fact]
	public void J18_TheBattleOpensThenDishesGoDownThePickedLaneAndFightTheOgresFromTheNests()
	{
		// The lambda ignores the user save; Own edits the spirit save, which Player's Save writes.
		Player(user => Own("CSP00005"));
		var gm = Battle("AST01001", "CSP00005", "CFR00101", "CFR00201");
		Assert.Equal(new[] { 10290, 1990, 1990 }, new[] { "IBE00001", "IBE00002", "IBE00003" }.Select(i => LocalSaveManager.GetData<LocalSaveUser>().ItemAmount[i]));
		// The field has nine rows of tiles along its first dimension.
		Assert.Equal(9, gm.stageField.loadTiles.GetLength(0));
		Assert.Equal("3:00", Text("SceneObjects/Managers/SceneManager/timerView"));
		// At 93 frames the opening still plays; by 105 the phase is ACTIVE and both overlays are
		// gone.
		EngineHost.Step(93);
		Assert.True(Active("SceneObjects/Managers/SceneManager/openingAnimationCanvas"));
		Assert.NotEqual(ActionGameManager.PHASE.ACTIVE, gm.phase);
		EngineHost.Step(12);
		Assert.Equal(ActionGameManager.PHASE.ACTIVE, gm.phase);
		Assert.False(Active("SceneObjects/Managers/SceneManager/openingAnimationCanvas"));
		Assert.False(Active("SceneObjects/Managers/SceneManager/CantTapView"));

		// Column 4 of row 0 picks lane 4 as the dish start.
		TapTile(gm, 0, 4);
		Assert.Equal(4, gm.stageField.selectedStart);
		Assert.Equal(2, FoodButtons.childCount);
		// The sequence is click, one frame, click again: the second press lands while the button
		// charges, so only one dish exists.
		EngineHost.Click(FoodButtons.GetChild(0).gameObject);
		EngineHost.Step();
		EngineHost.Click(FoodButtons.GetChild(0).gameObject);	// charging
		var food = Assert.Single(gm.foodList);
		// One ogre has spawned by now, at one of the two nests' x positions.
		var ogre = Assert.Single(gm.ogreList);
		Assert.Equal(5.5f, food.transform.position.x);
		Assert.Contains(ogre.transform.position.x, new[] { gm.nest1Object, gm.nest2Object }.Select(n => n.transform.position.x));
		// Minimap markers are the Images named Handle under the map mask; colors are compared as
		// strings so both sides use the same rounding, and their order follows the hierarchy.
		var markers = gm.map.mask.GetComponentsInChildren<Image>().Where(i => i.name == "Handle").Select(i => i.color.ToString()).ToArray();
		Assert.Equal(new[] { new Color(251 / 255f, 1, 0).ToString(), new Color(0, 75 / 255f, 1).ToString() }, markers);	// ogre yellow, dish blue
		// After 90 more frames the dish has climbed past y 4.5 and the timer has dropped a few
		// seconds.
		EngineHost.Step(90);
		Assert.True(food.transform.position.y > 4.5f);
		Assert.Matches("^2:5[5-7]$", Text("SceneObjects/Managers/SceneManager/timerView"));
		// Steps 15 frames at a time, up to 40 times, stopping as soon as the ogre's life leaves
		// 20.
		for (int i = 0; i < 40 && ogre.GetLife() == 20; i++) EngineHost.Step(15);
		Assert.True(ogre.GetLife() < 20 && food.GetLife() < 38);	// blows exchanged
	}

	/// <summary>The EventSystem's click on a UI object pressed at screen x (the footer and stall lie over the screen's bottom).</summary>
	static void Click(string path, float x) { ExecuteEvents.Execute(GameObject.Find(path), new PointerEventData(EventSystem.current) { position = new Vector2(x, 100), pressPosition = new Vector2(x, 100) }, ExecuteEvents.pointerClickHandler); }
	/// <summary>
	/// Returns the message of the last PopUpMenu found, or null when none is open.
	/// </summary>
	static string PopupText() => UnityEngine.Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).LastOrDefault();

	[Fact]
	public void J18_TheLaneIsPickedByThirdsOfTheLaneAreaFooterAndStall()
	{
		Player();
		var gm = Battle("AST01001", null, "CFR00101");
		// 110 frames carry the battle past its opening, which ends between frames 93 and 105.
		EngineHost.Step(110);
		var lanes = new System.Collections.Generic.List<int>();
		// Each position is tapped in turn and the chosen lane read right away: taps at x 100, 375
		// and 650 on the lane area pick lanes 0, 2 and 4.
		foreach (var x in new[] { 100f, 375f, 650f }) { EngineHost.Tap(x, 200); lanes.Add(gm.stageField.selectedStart); }
		foreach (var x in new[] { 100f, 375f, 650f }) { Click("FooterMenu", x); lanes.Add(gm.stageField.selectedStart); }
		// The stall is clicked in a different order, 650, 100 and 375, so the result 4, 0, 2 shows
		// the lane follows x and not the click count.
		foreach (var x in new[] { 650f, 100f, 375f }) { Click("FooterMenu/Yatai", x); lanes.Add(gm.stageField.selectedStart); }
		Assert.Equal(new[] { 0, 2, 4, 0, 2, 4, 4, 0, 2 }, lanes);
	}

	[Fact]
	public void J18_SpeedCyclesAndPauseStopsTheBattleUntilResumedOrRetired()
	{
		Player();
		var gm = Battle("AST01001", null, "CFR00101");
		EngineHost.Step(110);
		var speeds = new System.Collections.Generic.List<string>();
		// Each press moves the speed to the next step and swaps the button sprite; three presses
		// go 1.5, 2 and back to 1.
		for (int i = 0; i < 3; i++) { PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView"); speeds.Add(Time.timeScale + " " + GameObject.Find("SceneObjects/Managers/SceneManager/ChangeSpeedView").GetComponent<Image>().sprite.name); }
		Assert.Equal(new[] { "1.5 SpeedOneHalf", "2 SpeedTwo", "1 SpeedNomal" }, speeds);

		SendDishes();
		EngineHost.Step(30);
		// The first dish's transform is kept so its height can be compared across the pause.
		var food = gm.foodList[0].transform;
		Assert.True(PlayerHost.Click("Canvas/PauseButton"));
		EngineHost.Step(10);
		Assert.Equal("一時停止中です。", PopupText());
		// the popup's backdrop takes the finger: no dish is sent, no second pause popup opens
		int sent = gm.foodList.Count;
		SendDishes();
		PlayerHost.Click("Canvas/PauseButton");
		EngineHost.Step(10);
		Assert.Equal((sent, 1), (gm.foodList.Count, UnityEngine.Object.FindObjectsOfType<PopUpMenu>().Length));
		// Timer text and dish height are snapshotted; if either moves during the 60 paused frames,
		// the tuple comparison fails.
		var (timer, y) = (Text("SceneObjects/Managers/SceneManager/timerView"), food.position.y);
		EngineHost.Step(60);
		Assert.Equal((timer, y), (Text("SceneObjects/Managers/SceneManager/timerView"), food.position.y));
		Assert.True(PlayerHost.Click("ゲーム再開"));
		EngineHost.Step(60);
		Assert.Equal(ActionGameManager.PHASE.ACTIVE, gm.phase);
		// Once resumed, the dish climbs past its paused height.
		Assert.True(food.position.y > y);

		PlayerHost.Click("Canvas/PauseButton");
		EngineHost.Step(10);
		// Retire asks for confirmation in a second popup before the battle is left.
		Assert.True(PlayerHost.Click("リタイア"));
		EngineHost.Step(10);
		Assert.StartsWith("撤退しますか？", PopupText());
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(60);
		// Confirming retire ends in the FARM scene.
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J18_AFullGaugeRunsTheSpiritSkillWhoseEffectEndsAndTheGaugeRecharges()
	{
		// Each pass rebuilds the player, so the two spirits run in separate fresh games; CSP00009
		// is checked for onePunch and CSP00007 for extra life.
		foreach (var spirit in new[] { "CSP00009", "CSP00007" })
		{
			Player(user => Own(spirit));
			var gm = Battle("AST01001", spirit, "CFR00101");
			var gauge = GameObject.Find("SceneObjects/Managers/SceneManager/spilitBackImage").GetComponent<Image>();
			EngineHost.Step(110);
			// Pressing the skill icon before the gauge is full opens nothing.
			PlayerHost.Click("SceneObjects/Managers/SceneManager/spilitSkillImage");	// not full yet
			Assert.False(Active("SceneObjects/Managers/SceneManager/SpiritView"));
			while (gauge.fillAmount < 1) EngineHost.Step(30);
			// x 375 picks lane 2, as the lane test shows.
			EngineHost.Tap(375, 200);
			SendDishes();
			EngineHost.Step();
			var food = gm.foodList.Last();
			// Base life of the first recipe, before any skill bonus.
			int life = gm.usedRecipeTeam[0].life;
			Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/spilitSkillImage"));
			Assert.True(Active("SceneObjects/Managers/SceneManager/SpiritView"));
			// Twelve frames later the skill view has closed, and for CSP00009 the dish already on
			// the field has onePunch set.
			EngineHost.Step(12);
			Assert.False(Active("SceneObjects/Managers/SceneManager/SpiritView"));
			Assert.Equal(spirit == "CSP00009", food.onePunch);	// one punch: dishes hit double
			EngineHost.Step(12 * 30);
			SendDishes();	// a dish sent while the skill lasts gets it too
			EngineHost.Step();
			food = gm.foodList.Last();
			Assert.Equal(spirit == "CSP00009", food.onePunch);
			Assert.Equal(spirit == "CSP00007" ? life + 10 : life, food.GetLife());	// hp up: dishes get 10 more
			Assert.Equal(0, gauge.fillAmount);	// no charge while the skill lasts (15 s at level 1)
			// After further frames the effect has ended and the gauge is charging again.
			EngineHost.Step(4 * 30);
			Assert.False(food.onePunch);
			Assert.True(gauge.fillAmount > 0);
		}
	}

	/// <summary>Dishes down the lane that leads to the boss, at double speed, until the battle ends; then the clear.</summary>
	static void FightToTheEnd(ActionGameManager gm, Action everyStep = null)
	{
		// Skips the opening and picks lane 4 from row 0, column 4; the two speed presses then give
		// 2x, following the speed cycle.
		EngineHost.Step(110);
		TapTile(gm, 0, 4);
		PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView");
		PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView");
		// At most 400 rounds of 15 frames, 6000 frames in all, sending dishes and running the
		// callback each round, stopping once the phase leaves ACTIVE.
		for (int i = 0; i < 400 && gm.phase == ActionGameManager.PHASE.ACTIVE; i++) { EngineHost.Step(15); SendDishes(); everyStep?.Invoke(); }
		// Extra frames let the clear popups open.
		EngineHost.Step(30);
	}

	[Fact]
	public void J19_BeatingTheBossClearsTheStageSavesScoreAndRewardsAndShowsTheNewSpirit()
	{
		Player(user => Own("CSP00001"));
		var gm = Battle("AST01001", "CSP00001", "CFR00101", "CFR00201");
		FightToTheEnd(gm);
		// The new-spirit popup opens before the clear view.
		Assert.Equal("新たな精霊が仲間になりました！！", PopupText());
		// Reset and Load reread the save from disk, so the checks below see what the clear
		// actually wrote.
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		// The stage in play advances, and the score is stored both for the stage and in
		// TotalPoint; 210L matches TotalPoint's long type so the tuples compare equal.
		Assert.Equal(("AST01002", 210, 210L), (user.StageId, LocalSaveManager.GetData<LocalSaveStage>().ScoreData["AST01001"], user.TotalPoint));
		Assert.Equal(1, user.ItemAmount["IFU00001"]);
		// A recipe and a spirit absent from the starting save are now present.
		Assert.NotNull(LocalSaveManager.GetData<LocalSaveRecipe>().GetRecipeBase("CFR00401"));
		Assert.NotNull(LocalSaveManager.GetData<LocalSaveSpirit>().GetSpiritBase("CSP00005"));
		// Closing the spirit popup opens the clear view.
		Assert.True(PlayerHost.Click("はい"));
		EngineHost.Step(20);
		Assert.Equal("210", Text("SceneObjects/Managers/SceneManager/StageClearView/scoreTextView"));
		// All texts under the item list are collected so the rewards can be checked regardless of
		// order.
		var items = GameObject.Find("SceneObjects/Managers/SceneManager/StageClearView/itemListView").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
		Assert.Contains("鍬×1", items);
		Assert.Contains("納豆ごはん", items);
		Assert.Equal("インタイ", Text("SceneObjects/Managers/SceneManager/StageClearView/spiritView/Name"));
		Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/StageClearView/FarmBackButton"));
		EngineHost.Step(60);
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J19_ClearingTheLastStageLeadsToTheEndingWhoseCreditsEndAtTheTitle()
	{
		// The stage in play is set to AST10010, the stage fought here.
		Player(user => { user.StageId = "AST10010"; Own("CSP00009"); });
		var gm = Battle("AST10010", "CSP00009", "CFR00101", "CFR00201", "CFR00301");
		FightToTheEnd(gm);
		Assert.True(PlayerHost.Click("はい"));	// the new spirit
		EngineHost.Step(20);
		Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/StageClearView/FarmBackButton"));
		EngineHost.Step(60);
		// Leaving the clear view after this stage goes to ENDING instead of FARM.
		Assert.Equal("ENDING", SceneManager.GetActiveScene().name);
		// Skipping the credits brings up a final popup whose button leads to TITLE.
		Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/EndingCanvas/SkipButton"));
		EngineHost.Step(90);
		Assert.StartsWith("ゲームクリアおめでとうございます！", PopupText());
		Assert.True(PlayerHost.Click("終わり"));
		EngineHost.Step(60);
		Assert.Equal("TITLE", SceneManager.GetActiveScene().name);
		// The save is reread to confirm endingFlg was written to disk.
		LocalSaveManager.Reset();
		LocalSaveManager.Load();
		Assert.Equal(1, LocalSaveManager.GetData<LocalSaveUser>().endingFlg);
	}

	[Fact]
	public void J19_AtTimeUpContinueSpendsKobanAndRefillsOrOffersTheShopAndRetireGoesToTheFarm()
	{
		Player();
		// No spirit is chosen; Battle passes null to GetSpiritBase.
		var gm = Battle("AST01001", null, "CFR00101");
		EngineHost.Step(110);
		// Round 0 checks a paid continue; round 1 runs out of koban and breaks after the
		// confirmation.
		for (int round = 0; round < 2; round++)
		{
			// Two speed presses give 2x so time runs out sooner; the game-over check then finds
			// the speed reset to 1.
			PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView");
			PlayerHost.Click("SceneObjects/Managers/SceneManager/ChangeSpeedView");
			while (!Active("SceneObjects/Managers/SceneManager/GameOverView")) EngineHost.Step(30);
			Assert.Equal((1f, "0:00"), (Time.timeScale, Text("SceneObjects/Managers/SceneManager/timerView")));
			var hp = GameObject.Find("SceneObjects/Managers/SceneManager/hitPointBar").GetComponent<Slider>();
			Assert.True(hp.value < 100);	// ogres reached the bottom
			Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/GameOverView/ContinueButton"));
			EngineHost.Step(10);
			Assert.StartsWith("小判8枚で復活しますか？", PopupText());
			Assert.True(PlayerHost.Click("はい"));
			EngineHost.Step(30);
			// In the second round the confirmation leads to the not-enough popup, so the refill
			// checks are skipped.
			if (round > 0) break;
			// After a continue the phase is ACTIVE again, with full hit points and the timer
			// restarted.
			Assert.Equal((ActionGameManager.PHASE.ACTIVE, 100f, "2:59"), (gm.phase, hp.value, Text("SceneObjects/Managers/SceneManager/timerView")));
			Assert.False(Active("SceneObjects/Managers/SceneManager/GameOverView"));
		}
		Assert.Equal(2, LocalSaveManager.GetData<LocalSaveUser>().FreeKoban);	// 10 - 8 for the first continue
		Assert.Equal("小判が足りません。", PopupText());	// the second
		// The shop button opens the purchase popup, which is closed to return to the game-over
		// view.
		Assert.True(PlayerHost.Click("小判ショップ"));
		EngineHost.Step(30);
		Assert.True(PlayerHost.Click("NewPurchaseShopPopUpView(Clone)/CloseButton"));
		EngineHost.Step();
		// Retiring from the game-over view goes to FARM.
		Assert.True(PlayerHost.Click("SceneObjects/Managers/SceneManager/GameOverView/RetireButton"));
		EngineHost.Step(60);
		Assert.Equal("FARM", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void J19_AStageClearedAgainScoresWithoutTheFirstClearBonusOrItemAndKeepsTheProgress()
	{
		// AST01001 already has a score and the stage in play is AST01005, further ahead, so the
		// replay must not move progress back.
		Player(user => { user.StageId = "AST01005"; Cleared("AST01001"); Own("CSP00005"); });
		var gm = Battle("AST01001", "CSP00005", "CFR00101", "CFR00201");
		int leftStanding = 0;	// dishes at the boss that it no longer fights
		// Each round adds 1 when the boss's phase is MOVE while a dish with life above 0 still has
		// the boss in its enemyList.
		FightToTheEnd(gm, () => leftStanding += gm.bossObject.phase == ActionCharacter.PHASE.MOVE && gm.foodList.Any(f => f.GetLife() > 0 && f.enemyList.Contains(gm.bossObject)) ? 1 : 0);
		Assert.Equal(0, leftStanding);
		Assert.True(Active("SceneObjects/Managers/SceneManager/StageClearView"));	// no new spirit to tell of
		// The replay shows and stores 110 and grants no IFU00001, where the first clear gave 210
		// and one.
		Assert.Equal("110", Text("SceneObjects/Managers/SceneManager/StageClearView/scoreTextView"));
		Assert.Equal("なし", Text("SceneObjects/Managers/SceneManager/StageClearView/spiritView/Name"));
		var user = LocalSaveManager.GetData<LocalSaveUser>();
		Assert.Equal(("AST01005", 110, 0), (user.StageId, LocalSaveManager.GetData<LocalSaveStage>().ScoreData["AST01001"], user.ItemAmount["IFU00001"]));
	}
}
