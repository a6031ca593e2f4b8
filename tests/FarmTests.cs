/*
 * Tests the farm scene through a static Farm helper that builds a logged-in save, loads FARM and
 * offers plot lookups, taps, swipes and save rereads. A plot is addressed as (line, row) in a 12
 * by 4 grid, and as the assertions show, its saved record key is FARM_DATA_ followed by line * 4 +
 * row, so plot (5, 0) is FARM_DATA_20 and (6, 0) is FARM_DATA_24. Tests edit the save, call
 * LocalSaveManager.Save and then Farm.Enter so the scene rebuilds from disk, and they call
 * Farm.Reread to check what was written rather than what is cached. Saved wall-clock timestamps
 * are moved back to simulate growth time, and the server's Now is moved back to simulate an older
 * server clock.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The farm as a player sees it: a logged-in save (tutorial done), FARM loaded, the login-bonus stamp closed.</summary>
public static class Farm
{
	/// <summary>
	/// Path prefixes end in a slash, so button and child names are appended directly.
	/// </summary>
	public const string Seeds = "Canvas/UIManager/PlantPopup/SelectPopup/";
	public const string Timer = "Canvas/UIManager/PopupObjects/TimeCounterPopup/";
	/// <summary>
	/// Looked up on every access, so after Enter reloads the scene it returns the new FieldManager.
	/// </summary>
	public static FieldManager Field => GameObject.Find("SceneObjects/Managers/SceneManager").GetComponent<FieldManager>();
	public static LocalSaveUser User => LocalSaveManager.GetData<LocalSaveUser>();
	public static LocalSaveField Saved => LocalSaveManager.GetData<LocalSaveField>();

	/// <summary>
	/// Returns the server from Harness.Fresh so tests can query it or change its clock.
	/// </summary>
	public static GameServer.Server Open(Action<LocalSaveUser> setup = null)
	{
		var server = Harness.Fresh(withServer: true);
		Harness.NewUser("のうか");
		TutorialManager.EndTutorialStep();
		// The setup edits the save before Save, and Enter comes last because the loaded FARM reads
		// the save from disk.
		setup?.Invoke(User);
		LocalSaveManager.Save();
		Enter();
		return server;
	}

	/// <summary>Loads FARM (the save is read from disk) and closes the login-bonus stamp if one is shown.</summary>
	public static void Enter()
	{
		// 300 frames let the scene finish loading before the stamp's close button is pressed.
		Harness.Load("FARM", 300);
		PlayerHost.Click("LoginBonusPopUp(Clone)/BackPanel/CloseButton");
		EngineHost.Step(30);
	}

	public static bool SeedPopupOpen => Harness.Shown(Seeds + "SelectBean");
	/// <summary>
	/// Plots are indexed [line, row], 12 lines of 4 rows; waste-land plots are not Farm_Action.
	/// </summary>
	public static BaseFarmObject Plot(int line, int row) => Field.m_fieldData.baseFarmObjectList[line, row];
	/// <summary>
	/// The cast throws InvalidCastException on a plot that is not Farm_Action, such as waste land.
	/// </summary>
	public static Farm_Action Crop(int line, int row) => (Farm_Action)Plot(line, row);
	public static Vector2 OnScreen(Component c) => Camera.main.WorldToScreenPoint(c.transform.position);
	/// <summary>
	/// Taps at the object's screen point, then steps the given frames; with 0 frames nothing is
	/// stepped, which the scene-change test needs.
	/// </summary>
	public static void Tap(Component c, int frames = 20) { var p = OnScreen(c); EngineHost.Tap(p.x, p.y); EngineHost.Step(frames); }

	/// <summary>Taps the first plot, then presses the seed button and slides the finger over the plots to the last one.</summary>
	public static void Plant(string seedButton, BaseFarmObject from, BaseFarmObject to, bool strength = false)
	{
		Tap(from);
		// The strength toggle switches the popup to strength seeds before the button is pressed.
		if (strength) { PlayerHost.Click(Seeds + "SelectBean/SelectKyouka"); EngineHost.Step(10); }
		Press(seedButton, from, to);
	}

	/// <summary>Presses a seed button of the open popup and slides the finger from one plot to another.</summary>
	public static void Press(string seedButton, BaseFarmObject from, BaseFarmObject to)
	{
		// The seed button found under Seeds is passed along with the plots' screen points; to
		// plant a single plot, the same plot is given as from and to.
		EngineHost.Drag(OnScreen(from), OnScreen(to), 5, EngineHost.Find(Seeds + seedButton));
		EngineHost.Step(5);
	}

	/// <summary>Taps a growing plot, the timer's shorten button and one of the ways to shorten (the confirmation is left open).</summary>
	public static void Shorten(BaseFarmObject plot, string button)
	{
		Tap(plot);
		// The shorten button opens the choice of ways; the button argument then picks one, which
		// asks for confirmation.
		PlayerHost.Click(Timer + "TimeCounter/ElapseButton");
		EngineHost.Step(10);
		PlayerHost.Click(Timer + "BackPanel/" + button);
		EngineHost.Step(10);
	}

	/// <summary>Taps an object, first sliding the view (and holding still before lifting, so it does not glide) if it is off screen.</summary>
	public static void TapInView(Component c)
	{
		// Horizontal distance of the object from x 375.
		float dx = OnScreen(c).x - 375;
		// An object within 300 pixels is tapped directly.
		if (Math.Abs(dx) > 300)
		{
			// The finger starts half the distance on one side of 375 and moves the full distance
			// in ten Moved steps: for dx 700 it begins at 725 and ends at 25, a 700-pixel slide
			// against the object's offset.
			EngineHost.Touch(375 + dx / 2, 150, TouchPhase.Began); EngineHost.Step();
			for (int i = 1; i <= 10; i++) { EngineHost.Touch(375 + dx / 2 - dx * i / 10, 150, TouchPhase.Moved); EngineHost.Step(); }
			EngineHost.Touch(375 - dx / 2, 150, TouchPhase.Stationary); EngineHost.Step();
			EngineHost.Touch(375 - dx / 2, 150, TouchPhase.Ended); EngineHost.Step(10);
		}
		Tap(c);
	}

	/// <summary>
	/// Every open popup message is returned, so a test can look for one among several.
	/// </summary>
	public static string[] Popups() => UnityEngine.Object.FindObjectsOfType<PopUpMenu>().Select(p => p.messageView.GetComponent<Text>().text).ToArray();

	/// <summary>
	/// Dropping the cached save and loading it again makes assertions read what was written to
	/// disk.
	/// </summary>
	public static void Reread() { LocalSaveManager.Reset(); LocalSaveManager.Load(); }
}

public class FarmTests
{
	[Fact]
	public void J9_GridIsBuiltFromTheSaveAndACropPlantedEarlierIsRestored()
	{
		Farm.Open(u => u.ReleaseFieldLine = 2);
		for (int line = 0; line < 12; line++)
			for (int row = 0; row < 4; row++)
				Assert.Equal(line >= 4 && line <= 7 ? Field_Define.FIELD_TYPE.FIELD_FARM : Field_Define.FIELD_TYPE.FIELD_WASTE_LAND, Farm.Plot(line, row).getFieldType());
		// 48 plot objects: 12 lines times 4 rows.
		Assert.Equal(48, GameObject.Find("SceneObjects/FarmField").transform.childCount);

		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(5, 0));
		// the clock moves on by 200 s (of the crop's 300)
		var saved = Farm.Saved.farmDataList["FARM_DATA_20"];
		// Moving the saved planting timestamp back simulates elapsed time; Save and then Enter
		// rebuild the crop from it.
		saved.timeStampString = DateTime.Parse(saved.timeStampString).AddSeconds(-200).ToString();
		LocalSaveManager.Save();
		Farm.Enter();
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_MIDDLE, Farm.Crop(5, 0).growPhase);
		Assert.Equal(Beans_Define.SEED_KIND.DAIZU_FIVE_MIN, Farm.Crop(5, 0).getFarmData().seedKind);
		Assert.NotNull(Farm.Crop(5, 0).transform.Find("SpriteStudioView/Bean"));
		// The neighbouring plot was not swiped and stays empty.
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_NONE, Farm.Crop(6, 0).growPhase);
		Assert.Equal(48, Farm.Saved.baseFarmList.Count);
	}

	[Fact]
	public void J10_SeedPopupChoosesSeedAndTimeTheSwipePlantsAndStrengthSeedsAreSpent()
	{
		Farm.Open();
		// The seed popup stays closed until a farm plot is tapped.
		Assert.False(Farm.SeedPopupOpen);
		Farm.Tap(Farm.Plot(5, 0));
		Assert.True(Farm.SeedPopupOpen);
		// Pressing TimeChange twice and then the coffee button plants the one-hour coffee on (5,
		// 0) alone.
		for (int i = 0; i < 2; i++) PlayerHost.Click(Farm.Seeds + "SelectBean/TimeChange");
		Farm.Press("SelectBean/SelectCoffee", Farm.Plot(5, 0), Farm.Plot(5, 0));
		Farm.Tap(Farm.Plot(5, 2));
		PlayerHost.Click(Farm.Seeds + "SelectBean/Time30");
		// Sliding from (5, 2) to (6, 2) plants both plots, records 22 and 26.
		Farm.Press("SelectBean/SelectAzuki", Farm.Plot(5, 2), Farm.Plot(6, 2));
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 3), Farm.Plot(5, 3));
		// The strength popup plants bronze on (5, 1) and (6, 1), records 21 and 25, spending
		// strength seeds.
		Farm.Plant("SelectKyoukaColor/Bronze", Farm.Plot(5, 1), Farm.Plot(6, 1), strength: true);

		Farm.Reread();
		Assert.Equal(6, Farm.User.ItemAmount["ISE00010"]);
		// Only planted records are kept, ordered by position id, so the tuple list compares in a
		// fixed order.
		var planted = Farm.Saved.farmDataList.Values.Where(f => f.seedKind != Beans_Define.SEED_KIND.NONE).OrderBy(f => f.fieldPosID);
		Assert.Equal(new[] { (20, Beans_Define.SEED_KIND.COFFEE_ONE_HOUR), (21, Beans_Define.SEED_KIND.BRONZE), (22, Beans_Define.SEED_KIND.AZUKI_THIRTY_MIN),
			(23, Beans_Define.SEED_KIND.DAIZU_FIVE_MIN), (25, Beans_Define.SEED_KIND.BRONZE), (26, Beans_Define.SEED_KIND.AZUKI_THIRTY_MIN) }, planted.Select(f => (f.fieldPosID, f.seedKind)));
		// The saved planting end lies between 59 and 60 minutes ahead, allowing for time spent
		// during the test.
		Assert.InRange((DateTime.Parse(Farm.Saved.plantEndTime) - DateTime.Now).TotalMinutes, 59, 60);
		// Reread reloads the save but leaves the scene as it was, so the live crop still shows
		// GROW_START.
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_START, Farm.Crop(6, 1).growPhase);
	}

	[Fact]
	public void J10_CancelledPopupLetsPlotsBeTappedAgainAndMissingSeedsOrPlantedPlotsSpendNothing()
	{
		// One ISE00010 strength seed, enough for exactly one bronze plot.
		Farm.Open(u => u.ItemAmount["ISE00010"] = 1);
		Farm.Tap(Farm.Plot(5, 0));
		// Tapping the backdrop closes the popup; another plot must then open it again without
		// logged errors.
		PlayerHost.Click("Canvas/UIManager/PlantPopup/BackPanel");
		EngineHost.Step(20);
		Assert.False(Farm.SeedPopupOpen);
		Farm.Tap(Farm.Plot(6, 0));
		Assert.True(Farm.SeedPopupOpen);
		Assert.Empty(EngineHost.Errors);

		// The slide from (6, 0) onto (5, 0) plants daizu on both.
		Farm.Press("SelectBean/SelectDaizu", Farm.Plot(6, 0), Farm.Plot(5, 0));
		// Bronze sliding from (5, 1) across (5, 0) plants only the empty plot and spends the
		// single seed; (5, 0) keeps its daizu.
		Farm.Plant("SelectKyoukaColor/Bronze", Farm.Plot(5, 1), Farm.Plot(5, 0), strength: true);
		Assert.Equal(0, Farm.User.ItemAmount["ISE00010"]);
		Assert.Equal(Beans_Define.SEED_KIND.DAIZU_FIVE_MIN, Farm.Crop(5, 0).getFarmData().seedKind);
		// With no silver seeds, the popup reports none and (6, 1) stays empty.
		Farm.Plant("SelectKyoukaColor/Silver", Farm.Plot(6, 1), Farm.Plot(6, 1), strength: true);
		Assert.Contains("種がありません。", Farm.Popups());
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_NONE, Farm.Crop(6, 1).growPhase);
	}

	[Fact]
	public void J11_CropsGrowTheTimerCountsDownAndATicketFinishesOnePlot()
	{
		// One IGU00001 ticket, which the one-plot shorten spends.
		Farm.Open(u => u.ItemAmount["IGU00001"] = 1);
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(6, 0));
		Farm.Tap(Farm.Crop(5, 0));
		// A five-minute crop just planted shows 0:04:xx or 0:05:xx and an almost empty gauge.
		Assert.Matches("^0:0[45]:[0-5][0-9]$", EngineHost.Find(Farm.Timer + "TimeCounter/TimeViewText").GetComponent<Text>().text);
		Assert.InRange(UnityEngine.Object.FindObjectOfType<TimeCounterPopup>().timeGaugeImageObject.GetComponent<Image>().fillAmount, 0, 0.01f);
		PlayerHost.Click(Farm.Timer + "TimeCounter/ElapseButton");
		EngineHost.Step(10);
		PlayerHost.Click(Farm.Timer + "BackPanel/OneBlockItemButton");
		EngineHost.Step(10);
		Assert.Contains("時短の札を1枚使って、この畑の時間を短くしますか？", Farm.Popups());
		PlayerHost.Click("はい");
		EngineHost.Step(10);
		// Only the tapped plot finishes; (6, 0), planted in the same slide, keeps growing.
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_FINISH, Farm.Crop(5, 0).growPhase);
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_START, Farm.Crop(6, 0).growPhase);
		Assert.Equal(0, Farm.User.ItemAmount["IGU00001"]);

		// the clock moves on: a minute after planting the crop sprouts (ReduceDeltaTime checks every second)
		Farm.Saved.farmDataList["FARM_DATA_24"].timeStampString = DateTime.Now.AddSeconds(-58.5).ToString();
		LocalSaveManager.Save();
		// Entering again rebuilds the crops from the moved timestamp; the finished plot stays
		// finished.
		Farm.Enter();
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_FINISH, Farm.Crop(5, 0).growPhase);
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_START, Farm.Crop(6, 0).growPhase);
		// Growth follows the wall clock, so the loop sleeps 100 ms of real time between steps, up
		// to 40 times, until the sprout appears.
		for (int i = 0; i < 40 && Farm.Crop(6, 0).growPhase == Beans_Define.GROW_PHASE.GROW_START; i++) { System.Threading.Thread.Sleep(100); EngineHost.Step(30); }
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_LITTLE, Farm.Crop(6, 0).growPhase);
	}

	[Fact]
	public void J11_KobanShortensThroughTheServerIsKeptOnDiskAndTooFewOffersTheShop()
	{
		// With no IGU00002, shortening falls back to koban.
		var server = Farm.Open(u => u.ItemAmount["IGU00002"] = 0);
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(6, 0));
		Farm.Shorten(Farm.Plot(5, 0), "OneBlockItemButton");
		Assert.Contains("小判1枚で畑１つの時間を短縮しますか？", Farm.Popups());
		PlayerHost.Click("はい");
		EngineHost.Step(10);
		// One koban is spent: 10 - 1 = 9.
		Assert.Equal(9, Farm.User.FreeKoban);
		// After FARM loads again, the count is still 9.
		Farm.Enter();
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_FINISH, Farm.Crop(5, 0).growPhase);
		Assert.Equal(9, Farm.User.FreeKoban);

		Farm.Shorten(Farm.Plot(6, 0), "AllBlocksItemButton");
		Assert.Contains("小判8枚で畑全体の時間を短縮しますか？", Farm.Popups());
		PlayerHost.Click("はい");
		EngineHost.Step(10);
		// The all-plots shorten costs 8: 9 - 8 = 1.
		Assert.Equal(1, Farm.User.FreeKoban);
		// The server's own free_gold agrees, read back with the user's id and auth code.
		Assert.Equal(1, (long)Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "4", ["user_id"] = Farm.User.UserId.ToString(), ["auth_code"] = Farm.User.AuthCode })["free_gold"]);
		Farm.Enter();
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_FINISH, Farm.Crop(6, 0).growPhase);

		// With one koban left, the 8-koban shorten is refused and the offered shop opens, while
		// the crop keeps growing.
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 1), Farm.Plot(5, 1));
		Farm.Shorten(Farm.Plot(5, 1), "AllBlocksItemButton");
		Assert.Contains("小判が足りません。", Farm.Popups());
		PlayerHost.Click("ショップへ");
		EngineHost.Step(5);
		Assert.NotNull(EngineHost.Find("NewPurchaseShopPopUpView(Clone)"));
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_START, Farm.Crop(5, 1).growPhase);
	}

	[Fact]
	public void J12_SwipingRipePlotsHarvestsBeansAndStrengthBeansAndABeanFliesToTheHut()
	{
		Farm.Open();
		// Two daizu plots and one bronze plot, all finished by the all-plots shorten.
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(6, 0));
		Farm.Plant("SelectKyoukaColor/Bronze", Farm.Plot(5, 1), Farm.Plot(5, 1), strength: true);
		Farm.Shorten(Farm.Plot(5, 0), "AllBlocksItemButton");
		PlayerHost.Click("はい");
		EngineHost.Step(30);
		// Each drag harvests the ripe plots it crosses, with one flying bean object per plot:
		// three in all.
		EngineHost.Drag(Farm.OnScreen(Farm.Plot(5, 0)), Farm.OnScreen(Farm.Plot(6, 0)));
		EngineHost.Drag(Farm.OnScreen(Farm.Plot(5, 1)), Farm.OnScreen(Farm.Plot(5, 1)));
		var bean = UnityEngine.Object.FindObjectsOfType<BeanFly2>();
		Assert.Equal(3, bean.Length);

		Farm.Reread();
		Assert.Equal(10320, Farm.User.ItemAmount["IBE00001"]);
		Assert.Equal(1, Farm.User.ItemAmount["IPU00001"]);
		// Records 20, 21 and 24 are plots (5, 0), (5, 1) and (6, 0), emptied by the harvest.
		foreach (var id in new[] { 20, 21, 24 }) Assert.Equal(Beans_Define.SEED_KIND.NONE, Farm.Saved.farmDataList["FARM_DATA_" + id].seedKind);
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_NONE, Farm.Crop(5, 0).growPhase);
		var hut = GameObject.Find("SceneObjects/Hut/EndPosition").transform.position;
		EngineHost.Step(60);
		// After 60 frames the first bean is nearer the hut's end position than the plot it left;
		// after 60 more, all beans have arrived and been removed.
		Assert.True(Vector2.Distance(bean[0].transform.position, hut) < Vector2.Distance(Farm.Crop(5, 0).transform.position, hut));
		EngineHost.Step(60);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<BeanFly2>());
	}

	[Fact]
	public void J12_SpiritBonusesRaiseTheHarvestAndAFullStoreKeepsTheCrop()
	{
		// Seeds Unity's random generator before the farm and its spirits are built.
		UnityEngine.Random.InitState(1);
		Farm.Open(u =>
		{
			u.ItemAmount["ISE00011"] = 1;
			// 9999 IPU00002 fills that store, so the silver harvest below has nowhere to go.
			u.ItemAmount["IPU00002"] = 9999;
			// Both spirits are set to status 10 for the level-10 bonus rates.
			foreach (var id in new[] { "CSP00002", "CSP00010" }) LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[id] = new LocalSaveSpirit.SpiritStatus(10, 0);
		});
		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(5, 0));
		Farm.Plant("SelectKyoukaColor/Bronze", Farm.Plot(5, 1), Farm.Plot(5, 1), strength: true);
		Farm.Plant("SelectKyoukaColor/Silver", Farm.Plot(6, 1), Farm.Plot(6, 1), strength: true);
		Farm.Shorten(Farm.Plot(5, 0), "AllBlocksItemButton");
		PlayerHost.Click("はい");
		EngineHost.Step(30);
		// a roll of 4 (under the level-10 rates 5 and 7) doubles the beans and makes five strength beans of one
		foreach (var plot in new[] { Farm.Plot(5, 0), Farm.Plot(5, 1) }) { UnityEngine.Random.InitState(14); EngineHost.Drag(Farm.OnScreen(plot), Farm.OnScreen(plot)); }
		// One doubled daizu plot gives the same 10320 as two plain plots in the harvest test.
		Assert.Equal(10320, Farm.User.ItemAmount["IBE00001"]);
		Assert.Equal(5, Farm.User.ItemAmount["IPU00001"]);

		// Harvesting silver with the store full shows a popup and leaves both the count and the
		// ripe crop as they were.
		EngineHost.Drag(Farm.OnScreen(Farm.Plot(6, 1)), Farm.OnScreen(Farm.Plot(6, 1)));
		Assert.Contains("これ以上持てません。", Farm.Popups());
		Assert.Equal(9999, Farm.User.ItemAmount["IPU00002"]);
		Assert.Equal(Beans_Define.GROW_PHASE.GROW_FINISH, Farm.Crop(6, 1).growPhase);
	}

	[Fact]
	public void J13_TheHoeOpensTheNextFieldLineOnEachSideWhichStaysOpenAndWithoutAHoeNothingOpens()
	{
		// Two hoes, one for each line opened.
		Farm.Open(u => u.ItemAmount["IFU00001"] = 2);
		foreach (var (waste, open) in new[] { (4, new[] { 4, 5, 6 }), (7, new[] { 4, 5, 6, 7 }) })
		{
			Farm.Tap(Farm.Plot(waste, 0));
			// The popup text includes the hoes held: 2 before the first use and 1 before the
			// second.
			Assert.Contains("鍬を使って荒れ地を開拓しますか？\n\n鍬の所持数 " + (waste == 4 ? 2 : 1) + " 本", Farm.Popups());
			PlayerHost.Click("使用する");
			// 120 frames let the opening finish before its result popup is checked.
			EngineHost.Step(120);
			Assert.Contains("荒れ地を開拓しました！", Farm.Popups());
			PlayerHost.Click("閉じる");
			EngineHost.Step(30);
			// Column 3 of each line is Farm_Action exactly for the lines expected to be open.
			for (int line = 0; line < 12; line++)
				Assert.Equal(open.Contains(line), Farm.Plot(line, 3) is Farm_Action);
		}
		Farm.Reread();
		// ReleaseFieldLine ends at 2 and both hoes are spent.
		Assert.Equal(2, Farm.User.ReleaseFieldLine);
		Assert.Equal(0, Farm.User.ItemAmount["IFU00001"]);
		Farm.Enter();
		Assert.True(Farm.Plot(7, 2) is Farm_Action);
		Farm.Tap(Farm.Plot(8, 0));
		Assert.Contains("鍬を持っていません。", Farm.Popups());
		PlayerHost.Click("閉じる");
		EngineHost.Step(30);
		Assert.Equal(2, Farm.User.ReleaseFieldLine);
		Assert.False(Farm.Plot(8, 0) is Farm_Action);
	}

	[Fact]
	public void J14_SpiritsGiveAPresentWaterTheCropsAndShowAMovieForBeans()
	{
		UnityEngine.Random.InitState(2);
		// Three owned spirits, each appearing as a FarmChara_Motion on the farm.
		Farm.Open(u => { foreach (var id in new[] { "CSP00001", "CSP00004", "CSP00006" }) LocalSaveManager.GetData<LocalSaveSpirit>().SpiritStatusList[id] = new LocalSaveSpirit.SpiritStatus(1, 0); });
		Farm.Enter();
		// Local helper returning the first spirit object of the given motion type.
		T Spirit<T>() where T : FarmChara_Motion => UnityEngine.Object.FindObjectOfType<T>();
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<FarmChara_Motion>().Length);

		// The present bubble may sit off screen, so TapInView slides the view first.
		Farm.TapInView(Spirit<FarmChara_Motion_AddPresent>().fukidashi.transform);
		Assert.Contains(Farm.Popups(), t => t.StartsWith("精霊からの贈り物\n\n大豆："));
		Assert.Equal("2", EngineHost.Find("Canvas/UIManager/PresentBox/Text").GetComponent<Text>().text);
		// lastPresentTime is set to now, within 5 seconds.
		Assert.InRange((DateTime.Now - Farm.Saved.lastPresentTime).TotalSeconds, 0, 5);
		PlayerHost.Click("閉じる");
		EngineHost.Step(120);
		Assert.False(Spirit<FarmChara_Motion_AddPresent>().fukidashi.activeSelf);

		Farm.TapInView(Spirit<FarmChara_Motion_Movie>().fukidashi.transform);
		Assert.Contains("動画を見て豆を手に入れますか？", Farm.Popups());
		// Beans of the three kinds are summed, since the reward kind is not fixed.
		int beans = new[] { "IBE00001", "IBE00002", "IBE00003" }.Sum(id => Farm.User.ItemAmount[id]);
		PlayerHost.Click("はい");
		EngineHost.Step(60);
		Assert.Contains(Farm.Popups(), t => t.EndsWith("を500個手に入れました。"));
		Assert.Equal(beans + 500, new[] { "IBE00001", "IBE00002", "IBE00003" }.Sum(id => Farm.User.ItemAmount[id]));
		PlayerHost.Click("閉じる");
		EngineHost.Step(30);

		Farm.Plant("SelectBean/SelectDaizu", Farm.Plot(5, 0), Farm.Plot(5, 0));
		var planted = DateTime.Parse(Farm.Crop(5, 0).getFarmData().timeStampString);
		var water = Spirit<FarmChara_Motion_Watering>();
		// Waits up to 500 rounds of 30 frames for the watering bubble.
		for (int i = 0; i < 500 && !water.fukidashi.activeSelf; i++) EngineHost.Step(30);
		Farm.TapInView(water.fukidashi.transform);
		Farm.Reread();
		// Watering moves the crop's planting timestamp back 12 seconds, which shortens its
		// remaining time.
		Assert.Equal(planted.AddSeconds(-12), DateTime.Parse(Farm.Saved.farmDataList["FARM_DATA_20"].timeStampString));
	}

	[Fact]
	public void J15_HutCatAndStallOrTheFooterLeadToRecipeShopAndStageSelect()
	{
		// Each entry pairs a way into another scene with the scene it must reach: tapping the hut,
		// cat or stall, or calling the footer's handlers directly.
		var ways = new (Action, string)[] {
			(() => Farm.Tap(GameObject.Find("SceneObjects/Hut").transform, 0), "RECIPE"),
			(() => Farm.Tap(GameObject.Find("SceneObjects/Cat/CatObject").transform, 0), "SHOP"),
			(() => Farm.Tap(GameObject.Find("SceneObjects/Yatai").transform, 0), "ACTION_SELECT"),
			(() => UnityEngine.Object.FindObjectOfType<FooterController>().OnClickFooterRecipeButton(), "RECIPE"),
			(() => UnityEngine.Object.FindObjectOfType<FooterController>().OnClickFooterShopButton(), "SHOP"),
			(() => UnityEngine.Object.FindObjectOfType<FooterController>().OnClickFooterActionButton(), "ACTION_SELECT") };
		foreach (var (go, scene) in ways)
		{
			// Open starts a fresh farm for every way, so no scene change carries into the next.
			Farm.Open();
			go();
			EngineHost.Step(20);
			// 20 frames in, the scene is still FARM; after 130 more, the target scene is active.
			Assert.Equal("FARM", SceneManager.GetActiveScene().name);
			EngineHost.Step(130);
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void J15_SwipingTheFarmMovesTheCameraOnlyWithinItsSpace()
	{
		Farm.Open();
		var cam = Camera.main.transform;
		// 5 * aspect is taken as half the view width; for aspect 0.5 that is 2.5, and the asserts
		// then hold camera x between -5.5 and 5.5.
		float half = 5 * Camera.main.aspect;
		// A 200-pixel swipe to the left moves the camera right, staying between 1 and 8 - half.
		EngineHost.Drag(new Vector2(500, 150), new Vector2(300, 150));
		EngineHost.Step(60);
		Assert.InRange(cam.position.x, 1, 8 - half);
		// Three long swipes push the camera to the right limit, and five the other way push it to
		// the left limit, both checked to 3 decimals.
		for (int i = 0; i < 3; i++) { EngineHost.Drag(new Vector2(700, 150), new Vector2(50, 150)); EngineHost.Step(60); }
		Assert.Equal(8 - half, cam.position.x, 3);
		for (int i = 0; i < 5; i++) { EngineHost.Drag(new Vector2(50, 150), new Vector2(700, 150)); EngineHost.Step(60); }
		Assert.Equal(-8 + half, cam.position.x, 3);
	}

	[Fact]
	public void J16_LoginFillsNewsPresentsAndFriendNoticesOverwritesKobanAndShowsTheBonus()
	{
		// Local koban values of 99 and 5 are written before login, so the server's overwrite can
		// be seen.
		var server = Harness.Fresh(withServer: true);
		var me = Harness.NewUser("のうか");
		TutorialManager.EndTutorialStep();
		Farm.User.FreeKoban = 99;
		Farm.User.ChargedKoban = 5;
		LocalSaveManager.Save();
		// Local helper posting a request as the given user, using its user_id and auth_code; to
		// fills both friend_user_code and send_user_code, and item adds item_id with item_count 3.
		Newtonsoft.Json.Linq.JObject Phone(string action, Newtonsoft.Json.Linq.JObject from, string to = null, string item = null)
		{
			var form = new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = action, ["user_id"] = (string)from["user_id"], ["auth_code"] = (string)from["auth_code"] };
			if (to != null) form["friend_user_code"] = form["send_user_code"] = to;
			if (item != null) { form["item_id"] = item; form["item_count"] = "3"; }
			return Harness.Post(form);
		}
		// Two more users are created directly on the server.
		var friend = Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = "となり" });
		var other = Harness.Post(new System.Collections.Generic.Dictionary<string, string> { ["action_id"] = "1", ["user_name"] = "むこう" });
		// The first sends a request to this player and this player sends one to the second;
		// bl_result must be true each time.
		Assert.True((bool)Phone("5", friend, (string)me["user_code"])["bl_result"]);
		Assert.True((bool)Phone("5", me, (string)other["user_code"])["bl_result"]);
		// A gift of IBE00002 from the first user.
		Assert.True((bool)Phone("18", friend, (string)me["user_code"], "IBE00002")["bl_result"]);
		// a gift sent eight days ago, still listed by a server whose clock is behind, has expired on the phone
		server.Now = () => DateTime.Now.AddDays(-8);
		Assert.True((bool)Phone("18", other, (string)me["user_code"], "IBE00003")["bl_result"]);
		// During login the server clock runs two days behind.
		server.Now = () => DateTime.Now.AddDays(-2);

		Harness.Load("FARM", 30);
		// Loading FARM fills the static lists: one news item, and the presents sorted by item id
		// without the expired IBE00003 gift.
		Assert.Equal(new[] { "サービスを開始しました。" }, FarmAPIManager.messageList.Select(m => m.news_text));
		Assert.Equal(new[] { "IBE00001", "IBE00002" }, FarmAPIManager.presentList.Select(p => p.item_id).OrderBy(i => i));
		// friendNoticeList holds the user who asked this player, and friendRequestList holds the
		// user this player asked.
		Assert.Equal("となり", FarmAPIManager.friendNoticeList.Single().user_name);
		Assert.Equal("むこう", FarmAPIManager.friendRequestList.Single().user_name);
		// Badge texts show the counts 1, 2 and 1.
		foreach (var (badge, n) in new[] { ("MessageBox", "1"), ("PresentBox", "2"), ("FriendRequest", "1") })
			Assert.Equal(n, EngineHost.Find("Canvas/UIManager/" + badge + "/Text").GetComponent<Text>().text);
		Assert.NotNull(EngineHost.Find("LoginBonusPopUp(Clone)"));
		Farm.Reread();
		// The local 99 and 5 were overwritten by the server's 10 and 0.
		Assert.Equal(10, Farm.User.FreeKoban);
		Assert.Equal(0, Farm.User.ChargedKoban);
		// The login bonus saved locally is IBE00001, with login_days at 0.
		Assert.Equal("IBE00001", LocalSaveManager.GetData<LocalSavePresent>().loginBonusList.Single().item_id);
		Assert.Equal(0, LocalSaveManager.GetData<LocalSavePresent>().loginBonusData.login_days);
	}
}
