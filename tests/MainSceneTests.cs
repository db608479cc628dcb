/*
 * Drives the main scene through the Game and PlayerLoop helpers. Game.Start returns the start-up
 * log, Game.Run plays scripted commands such as clicks, key presses and waits and returns the log
 * they produce, and objects are found by their scene names. Each test starts the game before it
 * inspects anything. The first test reads back state across a restart. It saves the
 * AchievementManager table and starts again on the same Game.Data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using VelbeVio.Core;
using Xunit;

public class MainSceneTests {
	/// <summary>
	/// Gathers the label of each active object under the named root that carries a Text. Objects
	/// whose direct parent is the root itself are skipped, so only labels nested at least two
	/// levels down are compared.
	/// </summary>
	static List<string> Texts(string under) {
		List<string> texts = new List<string>();
		foreach (GameObject go in PlayerLoop.ActiveObjects(GameObject.Find(under))) {
			Text text = go.GetComponent<Text>();
			if (text != null && go.transform.parent.name != under) {
				texts.Add(text.text);
			}
		}
		return texts;
	}

	[Fact]
	public void StartOpensMainKeepsManagersAndReadsTheTableBack() {
		string log = Game.Start();
		Assert.Contains("ParseAnalytics: AppOpened", log);
		Assert.NotNull(GameObject.Find("Calendar"));
		Assert.True(File.Exists(Game.Data + "/Resources/achievements.dat"));
		// Both singletons are kept from before the scene change. Later checks can then show that
		// they survived the return trip and that GameManager.instance still refers to the same
		// object.
		GameManager manager = GameManager.instance;
		AchievementManager achievements = AchievementManager.Instance;
		Game.Run("click ItemMain(Clone) 1");
		Assert.NotNull(GameObject.Find("PaintMain"));
		// Escape and then ButtonYes on the confirm dialog leave the paint screen and bring back
		// the calendar.
		Game.Run("key escape", "click ButtonYes");
		Assert.NotNull(GameObject.Find("Calendar"));
		Assert.True(manager && achievements);
		Assert.Same(manager, GameManager.instance);
		// Only one GameManager and one MenuLeft may remain after the return. A second copy would
		// mean the reload duplicated an object that is kept between scenes.
		Assert.Single(PlayerLoop.ActiveObjects().FindAll(go => go.name == "GameManager"));
		Assert.Single(PlayerLoop.ActiveObjects().FindAll(go => go.name == "MenuLeft"));

		// The change is saved and the game restarts on the same data folder, so the table must
		// come from achievements.dat. The log reports 19 entries, the edited general entry reads
		// 100 and desenho1 stays at 0.
		achievements.AchievementDic["general"][0].Percent = 100;
		achievements.SaveAchievements();
		Assert.Contains("AchievementDic 19", Game.Start(null, Game.Data));
		Assert.Equal(100, AchievementManager.Instance.AchievementDic["general"][0].Percent);
		Assert.Equal(0, AchievementManager.Instance.AchievementDic["desenho1"][0].Percent);
	}

	[Fact]
	public void MainScreenLoadsOneCellPerDrawingAndOpensThePickedOne() {
		Game.Start();
		// One cell per drawing gives 21 cells. The spinner of the last cell, index 20, must be
		// visible at first and turn during a one-second wait. After that wait every texture is 512
		// wide and every spinner is hidden.
		List<GameObject> cells = PlayerLoop.ActiveObjects(GameObject.Find("GridMain")).FindAll(go => go.name == "ItemMain(Clone)");
		Assert.Equal(21, cells.Count);
		Image load = cells[20].GetComponent<ItemMain>().load;
		Assert.True(load.gameObject.activeSelf);
		Game.Run("wait 1");
		Assert.NotEqual(0, load.transform.localEulerAngles.z);
		Assert.All(cells, cell => {
			Assert.Equal(512, cell.GetComponent<ItemMain>().ri.texture.width);
			Assert.False(cell.GetComponent<ItemMain>().load.gameObject.activeSelf);
		});
		// Click indices count from 1, so cell 3 opens desenho3.
		Game.Run("click ItemMain(Clone) 3", "wait 0.2");
		Assert.Equal("desenho3", GameManager.instance.currentDrawingName);
		Assert.Equal(512, Game.Find<RawImage>("RawImage").texture.width);
	}

	[Fact]
	public void SideMenuListsItsRowsAndSlidesInAndOut() {
		Game.Start();
		Assert.Equal(new[] { "Item", "Item", "Item", "Exit" }, Texts("GridMenu"));
		Transform panel = GameObject.Find("PanelLeft").transform;
		// PanelLeft slides from x -300 to 0 in half a second and back again, and Bg exists only
		// while the panel is open. The third argument allows three decimal places of float drift.
		Game.Run("click MenuButton", "wait 0.5");
		Assert.Equal(0, panel.localPosition.x, 3);
		Assert.NotNull(GameObject.Find("Bg"));
		Game.Run("click MenuButton", "wait 0.5");
		Assert.Equal(-300, panel.localPosition.x, 3);
		Assert.Null(GameObject.Find("Bg"));
		// DebugButton is clicked straight after opening, with no wait, and must still leave no Bg
		// behind.
		Game.Run("click MenuButton", "click DebugButton");
		Assert.Null(GameObject.Find("Bg"));
	}

	[Fact]
	public void TextsComeFromTheLocaleAndAMissingKeyIsLogged() {
		Game.Start();
		Assert.Equal("Colouring\nBook", Game.Find<Text>("Title").text);
		GameObject label = new GameObject("Label");
		label.AddComponent<Text>().text = "kept";
		// A Text with an unknown key keeps its own text, and the failure is logged within the next
		// wait.
		label.AddComponent<UITextLocale>().Key = "noSuchKey";
		Assert.Contains("Failed to localize text noSuchKey for component Label", Game.Run("wait 0.1"));
		Assert.Equal("kept", label.GetComponent<Text>().text);

		// Placeholders are numbered by argument position. [1] is a and [2] is b, so "[2] after
		// [1]" becomes "b after a".
		EvviRelLocale.Instance.Value["twoParameters"] = "[2] after [1]";
		Assert.Equal("b after a", EvviRelLocale.Instance.ValueWithParameters("twoParameters", "a", "b"));
		string locale = EvviRelLocale.Instance.Locale;
		// An unknown locale still answers Yes for yes. A strings file that has the same key twice
		// keeps the later line, Again. The saved Locale is restored so the singleton is left as it
		// was.
		EvviRelLocale.Instance.Locale = "Klingon";
		Assert.Equal("Yes", EvviRelLocale.Instance.Value["yes"]);
		File.WriteAllText(Game.Data + "/Resources/Strings/twice.txt", "yes=Yes\nyes=Again\n");
		EvviRelLocale.Instance.Locale = "twice";
		Assert.Equal("Again", EvviRelLocale.Instance.Value["yes"]);
		EvviRelLocale.Instance.Locale = locale;
	}

	[Fact]
	public void CalendarShowsTheMonthAndPicksOnlyDaysFromToday() {
		Game.Start();
		DateTime today = DateTime.Today;
		DateTime first = new DateTime(today.Year, today.Month, 1);
		Text header = Game.Find<Text>("TextHeader");
		Assert.Equal(first.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture), header.text);
		// The first seven labels form the weekday header, in the order of the grid columns.
		Assert.Equal(new[] { "D", "S", "T", "Q", "Q", "S", "S" }, Texts("GridCalendar").GetRange(0, 7));
		Calendar calendar = Game.Find<Calendar>("Calendar");
		// Day cells are named by grid position, which is the weekday of the 1st plus the day. If
		// the month starts on a Wednesday (DayOfWeek 3), day 1 is cell 4 and day 10 is cell 13.
		Func<DateTime, Text> cell = day => GameObject.Find(((int)new DateTime(day.Year, day.Month, 1).DayOfWeek + day.Day).ToString()).transform.FindChild("Text").GetComponent<Text>();
		Assert.Equal("1", cell(first).text);
		Assert.Equal(calendar.dayToday, cell(today).color);
		// Past days exist only when today is after the 1st. Clicking day 1 then must not log its
		// date.
		if (today.Day > 1) {
			Assert.Equal(calendar.dayPast, cell(today.AddDays(-1)).color);
			Assert.DoesNotContain(today.Year + " " + today.Month + " 1", Game.Run("click " + ((int)first.DayOfWeek + 1)));
		}
		// ArrowLeft is absent in the current month. Cell 42 is the last of six rows of seven, and
		// clicking it must log no error even when it falls after the month ends.
		Assert.Null(GameObject.Find("ArrowLeft"));
		Assert.DoesNotContain("Error", Game.Run("click 42"));

		DateTime next = first.AddMonths(1);
		Game.Run("click ArrowRight");
		Assert.Equal(next.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture), header.text);
		Assert.NotNull(GameObject.Find("ArrowLeft"));
		// Finds the first Sunday. If the 1st is a Friday (5), (7 - 5) % 7 adds 2 days, and if it
		// is already a Sunday the modulo adds 0.
		DateTime sunday = next.AddDays((7 - (int)next.DayOfWeek) % 7);
		Assert.Equal(calendar.daySunday, cell(sunday).color);
		// A future day logs its year, month and day, takes the selected colour and shows its
		// BgClick highlight.
		Assert.Contains(next.Year + " " + next.Month + " 1", Game.Run("click " + ((int)next.DayOfWeek + 1)));
		Assert.Equal(calendar.textDaySelect, cell(next).color);
		Assert.True(cell(next).transform.parent.FindChild("BgClick").gameObject.activeSelf);
		Game.Run("click ArrowLeft");
		Assert.Equal("1", cell(first).text);
	}

	[Fact]
	public void AchievementsPanelShowsEachNameOrTheSecretAndCloses() {
		Game.Start();
		// There are 24 entries, and the hidden one shows the secret text instead of Achievement 7.
		// That name appears, and the trophy changes from gray to yellow, once the first general
		// and desenho1 entries reach 100 and RefreshList runs.
		List<string> names = Texts("GridAchievement");
		Assert.Equal(24, names.Count);
		Assert.Contains("Achievement 24", names);
		Assert.Contains("Secret achievement", names);
		Assert.DoesNotContain("Achievement 7", names);
		Assert.Equal(Color.gray, Game.Find<Image>("Trophy").color);
		AchievementManager.Instance.AchievementDic["general"][0].Percent = 100;
		AchievementManager.Instance.AchievementDic["desenho1"][0].Percent = 100;
		Game.Find<PanelAchievement>("PanelAchievement").RefreshList();
		Game.Run("wait 0.1");
		Assert.Contains("Achievement 7", Texts("GridAchievement"));
		Assert.Equal(Color.yellow, Game.Find<Image>("Trophy").color);
		Game.Run("click CloseAchievements");
		Assert.Null(GameObject.Find("PanelAchievement"));
	}

	[Fact]
	public void AboutShowsItsTextsAndOpensTheLinksThroughThePlugin() {
		Game.Start();
		Assert.Equal("Made by the studio", Game.Find<Text>("MadeBy").text);
		Assert.Equal("Version 1.0", Game.Find<Text>("Version").text);
		// The Site and Email buttons are checked only through the log lines that their plugin
		// calls write.
		Assert.Contains("EtceteraAndroid: web view http://www.studio.example", Game.Run("click Site"));
		Assert.Contains("EtceteraAndroid: e-mail composer to contact@studio.example subject \"Colouring book\"", Game.Run("click Email"));
		Game.Run("click CloseAbout");
		Assert.Null(GameObject.Find("About"));
	}

	[Fact]
	public void DemoListHasTenRowsAndAClickRemovesOne() {
		Game.Start();
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" }, Texts("GridList"));
		// Clicking the third row logs its number and removes it, and the other rows keep their
		// labels.
		Assert.Contains("Item #3 Clicked", Game.Run("click ItemBar(Clone) 3"));
		Assert.Equal(new[] { "1", "2", "4", "5", "6", "7", "8", "9", "10" }, Texts("GridList"));
	}
}
