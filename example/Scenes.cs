/*
 * Builds the game's two scenes in code: Register hands one builder per scene name to PlayerLoop,
 * and each builder creates the GameObjects, adds the game's components and fills their public
 * fields by hand. Every UI object comes from Ui, which makes a RectTransform object with a local
 * position and a size. Label, Click and List build on Ui, adding a text, an image button or a
 * vertical list. Templates for cloned rows and cells are built with no parent and passed through
 * Prefab before a component's field is set to them. Object names matter, since Program's click and
 * show commands find objects by name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene_Main and Scene_Paint, built in code as the Unity scenes hold them: each object with its
/// components and fields, the prefabs, and the buttons joined to what they call.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Only registers the builders; Program.Start calls this before
	/// Application.LoadLevel("Scene_Main").
	/// </summary>
	public static void Register() {
		PlayerLoop.RegisterScene("Scene_Main", BuildMain);
		PlayerLoop.RegisterScene("Scene_Paint", BuildPaint);
	}

	static void BuildMain() {
		GameObject managerObject = new GameObject("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<Ads>();
		// Components are added first and their public fields set afterwards, so each field is
		// filled in by a separate line after its AddComponent call.
		manager.colorClick = new Color(1, 0.8f, 0.4f);
		manager.dialog = DialogPrefab();
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		new GameObject("SceneLoad_Main").AddComponent<SceneLoad_Main>();

		// The scene has two objects called Canvas-like roots: MenuLeft at (0, 0) and Canvas at
		// (360, 640), which is half of 720 by 1280. Both hold a label with the key mainTitle.
		GameObject menuObject = Ui("MenuLeft", null, 0, 0, 720, 1280);
		menuObject.AddComponent<Canvas>();
		MenuLeft menu = menuObject.AddComponent<MenuLeft>();
		menu.topBarText = Label("TopBar", menuObject.transform, "mainTitle");
		Click("MenuButton", menuObject.transform, menu.OpenMenu);
		Click("DebugButton", menuObject.transform, menu.LeDebug);
		// Bg is an ordinary image button; only its GameObject is kept, in menu.bg.
		menu.bg = Click("Bg", menuObject.transform, menu.CloseMenu).gameObject;
		menu.panelLeft = Ui("PanelLeft", menuObject.transform, -300, 0, 300, 600);
		menu.panelLeft.AddComponent<ScrollRect>();
		menu.grid = List("GridMenu", menu.panelLeft.transform, 10);
		GameObject itemMenu = Ui("ItemMenu", null, 0, 0, 300, 80);
		itemMenu.AddComponent<ItemMenu>().text = Label("Text", itemMenu.transform);
		menu.itemBar = Prefab(itemMenu);

		GameObject canvas = Ui("Canvas", null, 360, 640, 720, 1280);
		canvas.AddComponent<Canvas>();
		Label("Title", canvas.transform, "mainTitle");

		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.AddComponent<Camera>();
		MenuMain menuMain = cameraObject.AddComponent<MenuMain>();
		menuMain.grid = Ui("GridMain", canvas.transform, 0, 300, 700, 600);
		menuMain.grid.AddComponent<GridLayoutGroup>();
		GameObject cell = Ui("ItemMain", null, 0, 0, 160, 160);
		ItemMain item = cell.AddComponent<ItemMain>();
		item.ri = Ui("Picture", cell.transform).AddComponent<RawImage>();
		item.load = Ui("Load", cell.transform).AddComponent<Image>();
		// The persistent listener is given a fixed string argument, here an empty one.
		cell.AddComponent<Button>().onClick.AddPersistentListener<string>(item.Click, "");
		menuMain.itemMain = Prefab(cell);

		GameObject calendarObject = Ui("Calendar", canvas.transform, 0, -300, 700, 800);
		Calendar calendar = calendarObject.AddComponent<Calendar>();
		calendar.textHeader = Label("TextHeader", calendarObject.transform);
		// No listener is given to the arrows, so the two buttons start with no persistent call.
		calendar.arrowLeft = Click("ArrowLeft", calendarObject.transform, null).gameObject;
		calendar.arrowRight = Click("ArrowRight", calendarObject.transform, null).gameObject;
		calendar.grid = Ui("GridCalendar", calendarObject.transform, 0, 0, 700, 700);
		// Seven 91-wide day cells with six gaps of 10 take 7 × 91 + 6 × 10 = 697, within the
		// grid's width of 700.
		calendar.grid.AddComponent<GridLayoutGroup>().spacing = new Vector2(10, 10);
		// Each cloned day cell gets its children from this template: a Text label and a BgClick
		// image.
		GameObject day = Ui("ItemDay", null, 0, 0, 91, 91);
		day.AddComponent<Image>();
		day.AddComponent<Button>();
		Label("Text", day.transform);
		Ui("BgClick", day.transform).AddComponent<Image>();
		calendar.itemD = Prefab(day);
		calendar.textWeek = Color.white;
		calendar.bgWeek = Color.gray;
		calendar.textDay = Color.black;
		calendar.bgDay = Color.white;
		calendar.textDaySelect = Color.white;
		calendar.bgDaySelect = new Color(0, 0.4f, 1);
		calendar.dayPast = Color.gray;
		calendar.daySunday = new Color(1, 0, 0);
		calendar.dayToday = new Color(0, 0.6f, 0);

		GameObject achievements = Ui("PanelAchievement", canvas.transform, 0, 0, 600, 800);
		PanelAchievement panel = achievements.AddComponent<PanelAchievement>();
		Label("AchievementsTitle", achievements.transform, "achievementsTitle");
		panel.grid = List("GridAchievement", achievements.transform, 10);
		Click("CloseAchievements", achievements.transform, panel.Close);
		GameObject row = Ui("ItemAchievement", null, 0, 0, 600, 60);
		ItemAchievement itemAchievement = row.AddComponent<ItemAchievement>();
		itemAchievement.text = Label("Text", row.transform);
		itemAchievement.trophy = Ui("Trophy", row.transform).AddComponent<Image>();
		panel.itemBar = Prefab(row);

		GameObject aboutObject = Ui("About", canvas.transform, 0, 0, 600, 400);
		About about = aboutObject.AddComponent<About>();
		Label("AboutTitle", aboutObject.transform, "aboutTitle");
		about.madeBy = Label("MadeBy", aboutObject.transform);
		about.version = Label("Version", aboutObject.transform);
		Click("CloseAbout", aboutObject.transform, about.Close);
		Click("Site", aboutObject.transform, about.LinkIndiana);
		Click("Email", aboutObject.transform, about.BtnEmailUs);

		GameObject listObject = Ui("VerticalList", canvas.transform, 0, 0, 600, 600);
		VerticalList list = listObject.AddComponent<VerticalList>();
		list.grid = List("GridList", listObject.transform, 5);
		GameObject bar = Ui("ItemBar", null, 0, 0, 600, 50);
		ItemBar itemBar = bar.AddComponent<ItemBar>();
		itemBar.name = Label("Text", bar.transform);
		bar.AddComponent<Button>().onClick.AddPersistentListener(itemBar.OnClick);
		list.itemBar = Prefab(bar);
	}

	/// <summary>
	/// The picture's centre stands at screen point (256, 256) while the paint canvas has scale 1.
	/// </summary>
	static void BuildPaint() {
		// Scene_Paint also has objects named Main Camera and Canvas. The camera here is
		// orthographic, so Program's show command prints its orthographicSize rather than its
		// fieldOfView.
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.AddComponent<Camera>().isOrthoGraphic = true;
		cameraObject.AddComponent<PinchZoom>();

		GameObject canvasPaint = Ui("CanvasPaint", null, 0, 0, 512, 512);
		GameObject scroll = Ui("ScrollView", canvasPaint.transform, 0, 0, 512, 512);
		// Content sits at (256, 256) inside a scroll view at the origin, so the picture at its
		// centre sits at the point where Program's pinch command centres its two touches.
		GameObject content = Ui("Content", scroll.transform, 256, 256, 512, 512);
		GameObject picture = Ui("RawImage", content.transform, 0, 0, 512, 512);
		picture.AddComponent<RawImage>();

		GameObject canvas = Ui("Canvas", null, 0, 0, 512, 512);
		GameObject paintObject = new GameObject("PaintMain");
		PaintMain paint = paintObject.AddComponent<PaintMain>();
		AchievementCheck check = paintObject.AddComponent<AchievementCheck>();
		paint.canvas = canvas.AddComponent<Canvas>();
		paint.canvasPaint = canvasPaint.AddComponent<Canvas>();
		paint.scrollView = scroll.AddComponent<ScrollRect>();
		paint.imageContent = (RectTransform)content.transform;
		// A click on the object named RawImage runs paint.Paint. Program's mouse command sets
		// Input.mousePosition ahead of such a click.
		picture.AddComponent<Button>().onClick.AddPersistentListener(paint.Paint);
		Click("ButtonMove", canvas.transform, paint.ClickBtnMove);
		Click("ButtonPaint", canvas.transform, paint.ClickBtnPaint);
		paint.buttonToTint = Click("ButtonTint", canvas.transform, paint.ClickBtnTint);
		Click("ButtonUndo", canvas.transform, paint.UndoPaint);
		Click("ButtonClose", canvas.transform, paint.BtnClose);
		Click("ButtonGarbage", canvas.transform, paint.BtnGarbage);
		paint.textApagar = Label("TextApagar", canvas.transform);
		GameObject effect = Ui("ClickEffect", null, 0, 0, 40, 40);
		effect.AddComponent<Image>();
		paint.clickEffect = Prefab(effect);

		// y 600 lies beyond the 256 half-height of the 512-high canvas.
		GameObject banner = Ui("CompleteAchievement", canvas.transform, 0, 600, 512, 100);
		CompleteAchievement complete = banner.AddComponent<CompleteAchievement>();
		GameObject container = Ui("Container", banner.transform, 0, 0, 512, 100);
		complete.container = (RectTransform)container.transform;
		complete.text = Label("Text", container.transform);
		// The AchievementCheck is given the banner object, not its CompleteAchievement component.
		check.completeAchievement = banner;

		GameObject tintObject = Ui("MenuTint", canvas.transform, 0, 0, 512, 512);
		MenuTint menuTint = tintObject.AddComponent<MenuTint>();
		// With x 316 and width 120, MenuTint.Start derives a closed x of 316 and an open x of 316
		// − 120 = 196.
		menuTint.panelTint = Ui("PanelTint", tintObject.transform, 316, 0, 120, 512);
		menuTint.grid = Ui("GridTint", menuTint.panelTint.transform, 0, 0, 120, 512);
		menuTint.grid.AddComponent<GridLayoutGroup>();
		GameObject swatch = Ui("ItemTint", null, 0, 0, 60, 60);
		ItemTint itemTint = swatch.AddComponent<ItemTint>();
		itemTint.imageColor = Ui("Color", swatch.transform).AddComponent<Image>();
		swatch.AddComponent<Button>().onClick.AddPersistentListener(itemTint.Click);
		menuTint.itemTint = Prefab(swatch);
	}

	/// <summary>
	/// The prefab GameManager.CreateDialog instantiates.
	/// </summary>
	static GameObject DialogPrefab() {
		GameObject dialogObject = Ui("Dialog", null, 0, 0, 512, 300);
		dialogObject.AddComponent<Image>();
		Dialog dialog = dialogObject.AddComponent<Dialog>();
		dialog.text = Label("DialogText", dialogObject.transform);
		// The dialog buttons get no listener here. Dialog.Awake adds close, yes and no handlers to
		// them instead.
		dialog.buttonOk = Click("ButtonOk", dialogObject.transform, null);
		// Each of the three buttons has its own child named Text.
		dialog.textOk = Label("Text", dialog.buttonOk.transform);
		dialog.buttonYes = Click("ButtonYes", dialogObject.transform, null);
		dialog.textYes = Label("Text", dialog.buttonYes.transform);
		dialog.buttonNo = Click("ButtonNo", dialogObject.transform, null);
		dialog.textNo = Label("Text", dialog.buttonNo.transform);
		// Load carries the TweenLoad component. Dialog.SetLoad shows this object, and the other
		// two modes hide it.
		dialog.load = Ui("Load", dialogObject.transform);
		dialog.load.AddComponent<Image>();
		dialog.load.AddComponent<TweenLoad>();
		return Prefab(dialogObject);
	}

	/// <summary>
	/// Returns the same object, so a field can be assigned from the call in one line.
	/// </summary>
	static GameObject Prefab(GameObject go) {
		PlayerLoop.MakePrefab(go);
		return go;
	}

	static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 40) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		// The object starts at the scene root. SetParent keeps its world position, so the local
		// position is set afterwards; the given x and y then hold as local coordinates whatever
		// the parent's position and scale.
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	/// <summary>
	/// A text, filled from the locale where a key is given.
	/// </summary>
	static Text Label(string name, Transform parent, string key = null) {
		GameObject go = Ui(name, parent);
		if (key != null) {
			// UITextLocale is added before the Text, and only when a key is given; a null key
			// leaves a plain Text.
			go.AddComponent<UITextLocale>().Key = key;
		}
		return go.AddComponent<Text>();
	}

	static Button Click(string name, Transform parent, UnityAction onClick) {
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		if (onClick != null) {
			button.onClick.AddPersistentListener(onClick);
		}
		return button;
	}

	static GameObject List(string name, Transform parent, float spacing) {
		// Lists are 300 wide and 0 high, with only the spacing between rows given.
		GameObject go = Ui(name, parent, 0, 0, 300, 0);
		go.AddComponent<VerticalLayoutGroup>().spacing = spacing;
		return go;
	}
}
