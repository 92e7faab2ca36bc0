// The UnityEngine.UI screen set (`--ui`): the boot scene's start-up gate, title, main menu and loading screen, and a
// level's HUD with its weapon bar, each screen a canvas wired as the editor wires it: buttons call the screens' methods.
// A call the editor makes with an argument (a level's name, a slot) is a small lambda over that one call.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UiScreens
{
	/// <summary>
	/// The one loading screen prefab, made by MakeLoading and handed to the main menu, the level
	/// HUD and the weapon bar.
	/// </summary>
	static GameObject loading;

	/// <summary>
	/// Each screen is built before the one that points at it: first the menu, then the title that
	/// opens it, then the loader that opens the title. The title's settings link is null unless
	/// Screens.Make ran first.
	/// </summary>
	public static void Boot(GameObject music)
	{
		MakeLoading();
		var menu = Root<MainMenuUI>("MainMenuUI");
		menu.loadingScreen = loading;
		Button("Back", menu.transform, 1f, 1f, -60f, -30f, menu.OnBackButton);
		for (int i = 0; i < 15; i++)
		{
			// A fresh local on each pass, so each button's lambda loads its own scene rather than
			// the loop's last one.
			string scene = "House" + i;
			// Five buttons per row: i % 5 - 2 puts the columns at x -200 to 200, and i / 5 puts
			// the rows at y 60, 0 and -60, so House7 lands at (0, 0).
			Button(scene, menu.transform, 0.5f, 0.5f, (i % 5 - 2) * 100f, 60f - i / 5 * 60f, () => menu.OnLevelButton(scene));
		}
		// The menu and title start inactive; of the three roots, only the loader stays active.
		menu.gameObject.SetActive(false);
		var title = Root<TitleUI>("TitleUI");
		Stretch(Ui("Splash", title.transform, typeof(RawImage)));
		title.mainMenu = menu.gameObject;
		title.settingsScreen = Screens.settings;
		Button("Play", title.transform, 0.5f, 0f, -100f, 60f, title.OnPlay);
		Button("Settings", title.transform, 0.5f, 0f, 0f, 60f, title.OnSettings);
		title.exitButton = Button("Exit", title.transform, 0.5f, 0f, 100f, 60f, title.OnExit).gameObject;
		title.gameObject.SetActive(false);
		var loader = Root<LoaderUI>("Loader");
		loader.statusText = Label("Status", loader.transform, "", 0.5f, 0.5f, 0f, 0f).gameObject;
		loader.titleScreen = title.gameObject;
		loader.musicPlayer = music;
	}

	static void MakeLoading()
	{
		// A live prefab is reused; a destroyed one is rebuilt.
		if (loading)
			return;
		loading = Host.Prefab("LoadingUI");
		loading.AddComponent<RectTransform>();
		loading.AddComponent<Canvas>();
		Label("Loading", loading.transform, "Loading...", 0.5f, 0.5f, 0f, 40f);
		loading.AddComponent<LoadingUI>().progressBar = Ui("Progress", loading.transform, 0.5f, 0.5f, 0f, 0f, 400f, 20f, typeof(Image)).GetComponent<Image>();
	}

	// The HUD: time, score and parts at the top, the buttons on the right above the look pad, the dialogs (hidden), and
	// the weapon bar along the bottom, clear of the screen's centre where the player taps.
	public static void Hud(int level, GameObject camera, GameObject[] weapons)
	{
		MakeLoading();
		var hud = Root<LevelUI>("LevelUI");
		Transform t = hud.transform;
		hud.level = level;
		hud.levelName = "House " + level;
		hud.mouseOrbit = camera.GetComponent<MouseOrbit>();
		hud.completeSound = Art.Sound("Complete");
		hud.cameraSound = Art.Sound("Camera");
		hud.loadingScreen = loading;
		hud.itemPreview = Screens.preview;
		// Anchored top left with its middle 160 right and 50 down, the 300 by 80 panel spans x 10
		// to 310 and 10 to 90 below the top.
		hud.scorePanel = Ui("Score panel", t, 0f, 1f, 160f, -50f, 300f, 80f);
		hud.timeText = Field(hud.scorePanel.transform, "Time", 20f);
		hud.scoreText = Field(hud.scorePanel.transform, "Score", -20f);
		hud.partsPanel = Ui("Parts panel", t, 1f, 1f, -260f, -30f, 300f, 40f);
		hud.partsText = Field(hud.partsPanel.transform, "Parts", 0f);
		hud.expanderButton = Button("Exit", t, 1f, 1f, -60f, -30f, hud.OnExit).gameObject;
		hud.adPanel = Ui("Ad panel", t, typeof(LayoutElement));
		hud.timeSlider = Ui("Time slider", t, 0.5f, 1f, 0f, -100f, 400f, 40f, typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
		hud.timeSlider.onValueChanged.AddListener(hud.OnTimeSlider);
		hud.timeSlider.gameObject.SetActive(false);
		// Anchored at the right middle: its middle is 60 in from the right edge and 40 above the
		// screen's middle, at 100 by 200.
		hud.bottomPanel = Ui("Bottom panel", t, 1f, 0.5f, -60f, 40f, 100f, 200f);
		// The bar fills the panel, and its HorizontalLayoutGroup lays out its children in a row,
		// so the layout replaces the dy values given to these buttons.
		hud.bottomBar = Stretch(Ui("Bottom bar", hud.bottomPanel.transform, typeof(HorizontalLayoutGroup)));
		Transform bar = hud.bottomBar.transform;
		hud.screenshotButton = Button("Screenshot", bar, 0.5f, 0.5f, 0f, 60f, hud.OnScreenshot).gameObject;
		Button("3D", bar, 0.5f, 0.5f, 0f, 0f, hud.On3D);
		hud.bombExplodeButton = Button("Bomb", bar, 0.5f, 0.5f, 0f, -60f, hud.OnBomb).gameObject;
		// A null click adds no listener, so these two buttons call nothing when pressed.
		hud.bombLockButton = Button("BombLocked", bar, 0.5f, 0.5f, 0f, -60f, null).gameObject;
		hud.bombUnlockButton = Button("BombUnlock", bar, 0.5f, 0.5f, 0f, -60f, null).gameObject;
		// The three look pads share one place: 200 square, with their middle 130 from the right
		// and bottom edges, so each spans 30 to 230 in from those edges.
		hud.cameraLook = Ui("Look pad", t, 1f, 0f, -130f, 130f, 200f, 200f, typeof(Image));
		hud.cameraLookFlyMode = Ui("Look pad fly mode", t, 1f, 0f, -130f, 130f, 200f, 200f, typeof(Image));
		hud.cameraLookFly = Ui("Look pad fly", t, 1f, 0f, -130f, 130f, 200f, 200f, typeof(Image));
		// The out argument fills hud.exitPanel directly; the returned transform takes the dialog's
		// buttons.
		Transform exit = Dialog(hud, "Exit panel", "Exit to main menu?", out hud.exitPanel);
		Button("Menu", exit, 0.5f, 0.5f, -100f, -40f, hud.OnMainMenu);
		Button("Restart", exit, 0.5f, 0.5f, 0f, -40f, hud.OnReload);
		Button("Cancel", exit, 0.5f, 0.5f, 100f, -40f, hud.OnPlay);
		Transform done = Dialog(hud, "Complete panel", "Demolished!", out hud.completePanel);
		hud.completeTimeText = Field(done, "Your time", 80f);
		hud.completeBestTimeText = Field(done, "Best time", 50f);
		hud.completeScoreText = Field(done, "Your score", 20f);
		hud.completeHighScoreText = Field(done, "High score", -10f);
		Button("Menu", done, 0.5f, 0.5f, -50f, -60f, hud.OnMainMenu);
		Button("Restart", done, 0.5f, 0.5f, 50f, -60f, hud.OnReload);
		Transform shot = Dialog(hud, "Screenshot panel", "", out hud.screenShotPanel);
		hud.screenShot = Ui("Screenshot image", shot, 0.5f, 0.5f, 0f, 20f, 320f, 180f, typeof(RawImage), typeof(AspectRatioFitter));
		Button("Save", shot, 0.5f, 0.5f, -100f, -100f, hud.OnScreenshotSave);
		Button("Share", shot, 0.5f, 0.5f, 0f, -100f, hud.OnScreenshotShare);
		Button("Close", shot, 0.5f, 0.5f, 100f, -100f, hud.OnScreenshotExit);
		Button("Back", Dialog(hud, "Buy bomb panel", "Unlock bombs by completing the level", out hud.buyBombPanel), 0.5f, 0.5f, 0f, -40f, hud.OnBombBack);
		WeaponBar(camera, hud.gameObject, weapons);
	}

	static void WeaponBar(GameObject camera, GameObject hud, GameObject[] weapons)
	{
		// A root canvas of its own, beside the HUD's canvas rather than inside it.
		var w = Root<WeaponUI>("WeaponUI");
		Transform t = w.transform;
		w.gameObject.AddComponent<AudioSource>();
		w.buttonSound = Art.Sound("Button");
		w.loadingScreen = loading;
		w.itemPreview = Screens.preview;
		w.weaponList = weapons.Select(x => x.GetComponent<Weapon>()).ToArray();
		w.listeners = new[] { camera, hud };
		w.adPanel = Ui("Ad panel", t, typeof(LayoutElement));
		// Ui sets both anchors to the bottom left. Widening anchorMax to the right edge after
		// that, with a zero pivot, makes the bar start 110 in and 10 up, stand 90 high, and end 50
		// short of the right edge (110 - 160 = -50).
		w.buttonBar = Ui("Button bar", t, 0f, 0f, 110f, 10f, -160f, 90f, typeof(GridLayoutGroup));
		var rt = (RectTransform)w.buttonBar.transform;
		rt.anchorMax = new Vector2(1f, 0f);
		rt.pivot = Vector2.zero;
		// The GridLayoutGroup places every child of the bar, Undo included, in 80 by 80 cells,
		// replacing the x of 50 + 90 i given to each button.
		w.buttonBar.GetComponent<GridLayoutGroup>().cellSize = new Vector2(80f, 80f);
		w.weaponButtons = new WeaponButton[weapons.Length];
		for (int i = 0; i < weapons.Length; i++)
		{
			// Copied on each pass so each click lambda selects its own slot.
			int slot = i;
			// The lowered product tag, such as weapon_dynamite, names the button and is also the
			// Resources path of its sprite; Resources.Load gives null if nothing is there.
			string icon = w.weaponList[i].productTag.ToLowerInvariant();
			GameObject go = Ui(icon, rt, 0f, 0.5f, 50f + 90f * i, 0f, 80f, 80f, typeof(Image), typeof(Button), typeof(WeaponButton));
			go.GetComponent<Button>().onClick.AddListener(() => w.SetSelectedWeapon(slot));
			var b = w.weaponButtons[i] = go.GetComponent<WeaponButton>();
			b.WeaponIndex = i;
			b.buttonKeyCode = KeyCode.Alpha1 + i;
			b.buttonGraphic = go.GetComponent<Image>();
			b.highlightGraphic = Stretch(Ui("Highlight", go.transform, typeof(Image))).GetComponent<Image>();
			b.buttonIcon = Stretch(Ui("Icon", go.transform, typeof(Image))).GetComponent<Image>();
			b.WeaponSprite = Resources.Load<Sprite>(icon);
		}
		Button("Undo", rt, 0f, 0.5f, 50f + 90f * weapons.Length, 0f, w.OnUndo);
		// With its middle 300 right and 160 up and a size of 360 by 100, the panel spans x 120 to
		// 480 and y 110 to 210, just above the bar's top at 100.
		w.detailPanel = Ui("Detail panel", t, 0f, 0f, 300f, 160f, 360f, 100f, typeof(Image));
		Transform detail = w.detailPanel.transform;
		w.weaponNameUI = Label("Weapon name", detail, "", 0.5f, 1f, 0f, -20f).gameObject;
		w.weaponPowerUI = Label("Weapon power", detail, "", 0.5f, 1f, 0f, -50f).gameObject;
		w.placementText = Label("Placement", detail, "Tap to place it", 0.5f, 0f, 0f, 20f).gameObject;
		w.buyButton = Button("Shop", detail, 0.5f, 0f, 0f, 20f, w.OnBuyBomb).gameObject;
		Button("Less", detail, 0f, 0.5f, 30f, 0f, w.OnLeftArrow);
		Button("More", detail, 1f, 0.5f, -30f, 0f, w.OnRightArrow);
		w.detailPanel.SetActive(false);
	}

	static T Root<T>(string name) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform), typeof(Canvas));
		return go.AddComponent<T>();
	}

	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		return SettingsScreen.Ui(name, parent, components);
	}

	// A UI object of that size, its middle at (x, y) of its parent (0..1) moved by (dx, dy) units.
	static GameObject Ui(string name, Transform parent, float x, float y, float dx, float dy, float w, float h, params Type[] components)
	{
		GameObject go = Ui(name, parent, components);
		var rt = (RectTransform)go.transform;
		rt.anchorMin = rt.anchorMax = new Vector2(x, y);
		rt.anchoredPosition = new Vector2(dx, dy);
		rt.sizeDelta = new Vector2(w, h);
		return go;
	}

	static GameObject Stretch(GameObject go)
	{
		// A zero sizeDelta with corner anchors makes the rect equal to its parent's, given the
		// zero anchoredPosition that new objects from Ui have.
		var rt = (RectTransform)go.transform;
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.sizeDelta = Vector2.zero;
		return go;
	}

	static Text Label(string name, Transform parent, string text, float x, float y, float dx, float dy)
	{
		var label = Ui(name, parent, x, y, dx, dy, 140f, 30f, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	// A label and, beside it, the text the screen fills in.
	static Text Field(Transform panel, string name, float dy)
	{
		Label(name + " label", panel, name, 0.5f, 0.5f, -70f, dy);
		return Label(name, panel, "", 0.5f, 0.5f, 70f, dy);
	}

	static Button Button(string name, Transform parent, float x, float y, float dx, float dy, UnityAction click)
	{
		var button = Ui(name, parent, x, y, dx, dy, 80f, 40f, typeof(Image), typeof(Button)).GetComponent<Button>();
		if (click != null)
			button.onClick.AddListener(click);
		return button;
	}

	// A hidden dialog over the screen's middle, with its message.
	static Transform Dialog(LevelUI hud, string name, string message, out GameObject panel)
	{
		// The dialog is 480 by 300 and centred on the HUD; its message sits 30 below the top.
		panel = Ui(name, hud.transform, 0.5f, 0.5f, 0f, 0f, 480f, 300f, typeof(Image));
		Label("Message", panel.transform, message, 0.5f, 1f, 0f, -30f);
		panel.SetActive(false);
		return panel.transform;
	}
}
