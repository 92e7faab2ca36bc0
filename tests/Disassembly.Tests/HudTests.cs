using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Jobs 7 and 12: the level HUD (LevelGUI; LevelUI), completion and records, restart, back to the menu, screenshots.
public class HudTests : GameTest
{
	// Each part comes off as a finished drag takes it off.
	static void TakeOff(Disassemble part)
	{
		part.OnDisassemble();
		part.OnDisassemble();
	}

	static void TakeAllOff()
	{
		foreach (Disassemble part in Object.FindObjectsOfType<Disassemble>())
			TakeOff(part);
	}

	// The boot scene's music player, paused as in a level.
	static AudioSource Music()
	{
		var music = new GameObject("MusicPlayer") { tag = "DontDestroyOnLoad" };
		var source = music.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Music");
		music.AddComponent<MusicPlayer>().Pause();
		return source;
	}

	// The example's level with the OnGUI HUD.
	static void GuiLevel()
	{
		Host.RegisterScene("House0", () => LevelScene.Build(0, false));
		Host.LoadScene("House0");
		Host.Step();
	}

	// A level of one part with the UI HUD: each object or UI component the HUD's code reads, named after its field.
	static void UiLevelScene()
	{
		new GameObject("Part").AddComponent<Disassemble>();
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		var hud = new GameObject("LevelUI", typeof(RectTransform));
		hud.AddComponent<Canvas>();
		var ui = hud.AddComponent<LevelUI>();
		ui.levelName = "House 0";
		ui.mouseOrbit = camera.AddComponent<MouseOrbit>();
		ui.completeSound = Resources.Load<AudioClip>("Complete");
		foreach (FieldInfo f in typeof(LevelUI).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			if (f.Name != "adAdapter" && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(UIBehaviour))))
			{
				var go = new GameObject(f.Name, typeof(RectTransform));
				go.transform.SetParent(hud.transform, false);
				f.SetValue(ui, f.FieldType == typeof(GameObject) ? go : go.AddComponent(f.FieldType));
			}
		ui.screenShot.AddComponent<RawImage>();
		ui.screenShot.AddComponent<AspectRatioFitter>();
		ui.bottomBar.AddComponent<HorizontalLayoutGroup>();
		ui.adPanel.AddComponent<LayoutElement>();
		foreach (GameObject panel in new[] { ui.completePanel, ui.screenShotPanel, ui.exitPanel, ui.buyBombPanel, ui.timeSlider.gameObject, ui.demoText, ui.demoPanel })
			panel.SetActive(false);
	}

	static LevelUI UiLevel()
	{
		Host.RegisterScene("House0", UiLevelScene);
		Host.LoadScene("House0");
		Host.Step();
		return Object.FindObjectOfType<LevelUI>();
	}

	static void NoExceptions() { Assert.Equal("", string.Join("\n", Host.Log.Where(line => line.StartsWith("Exception")))); }

	static int[] PngSize(string file)
	{
		byte[] png = File.ReadAllBytes(file);
		return new[] { png[18] << 8 | png[19], png[22] << 8 | png[23] };
	}

	[Fact]
	public void LevelGuiShowsTheRunAndTheCompletionWithRecordsKeptAcrossAStart()
	{
		GuiLevel();
		Host.Step(30);
		TakeOff(GameObject.Find("Latch").GetComponent<Disassemble>());
		Host.Step();
		int partScore = GameManager.GetInstance().GetScore();
		Assert.True(partScore > 0);
		Assert.Equal(new[] { "label: Time: 0:01", "label: Score: " + partScore, "label: Parts: 2" }, Host.ShownTexts().GetRange(0, 3));
		TakeAllOff();
		int score = GameManager.GetInstance().GetScore();
		Host.Step(90);
		Assert.DoesNotContain("label: Demolished!", Host.ShownTexts());
		Host.Step(5);
		Assert.Equal(new[] { "label: Demolished!", "label: Best Time: 0:01  New!", "label: Time: 0:01", "label: High Score: " + score + "  New!", "label: Score: " + score }, Host.ShownTexts().GetRange(1, 5));
		Assert.True(GameObject.Find("Complete sound").GetComponent<AudioSource>().isPlaying);

		Restart();
		GuiLevel();
		Assert.True(GameManager.GetInstance().HasLevelBeenCompleted());
		Host.Step(100);
		TakeAllOff();
		Host.Step(95);
		// The score ties the record, which counts as new.
		Assert.Equal(new[] { "label: Best Time: 0:01", "label: Time: 0:03", "label: High Score: " + score + "  New!" }, Host.ShownTexts().GetRange(2, 3));
		NoExceptions();
	}

	[Fact]
	public void LevelGuiRestartsTheLevelAndGoesBackToTheMenu()
	{
		AudioSource music = Music();
		GuiLevel();
		GameManager manager = GameManager.GetInstance();
		Host.Step(30);
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Menu");
		Host.Step();
		Assert.Contains("label: Exit to main menu?", Host.ShownTexts());
		TakeOff(GameObject.Find("Latch").GetComponent<Disassemble>());
		Host.Click("Restart");
		Host.Step(5);
		// The parts the reload destroyed did not complete the level.
		Assert.Equal(DisassembleState.Assembled, GameObject.Find("Latch").GetComponent<Disassemble>().GetDisassembleState());
		Assert.Contains("label: Parts: 3", Host.ShownTexts());
		Assert.False(manager.HasLevelBeenCompleted());

		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Menu");
		Host.Step();
		Host.Click("Menu");
		Host.Step();
		Assert.Contains("label: Ultimate Demolition", Host.ShownTexts());
		Assert.Null(GameObject.Find("Cabinet"));
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.Same(manager, GameManager.GetInstance());
		Assert.True(music.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void LevelGuiScreenshotIsPreviewedAndSavedToTheAlbum()
	{
		GuiLevel();
		Host.Step(30);
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Camera");
		Assert.DoesNotContain("label: Parts: 3", Host.ShownTexts());
		Host.Step(30);
		Assert.Contains("label: Save Screenshot", Host.ShownTexts());
		Host.Click("Share");
		Assert.Contains("Share: Demolished House 0 in Disassembly 3D for Android! [" + Application.temporaryCachePath + "/Screenshot.png]", Host.Log);
		Host.Click("Save");
		Host.Step();
		string[] album = Directory.GetFiles(Path.Combine(Host.DataFolder, "album"));
		Assert.Equal(new[] { Screen.width, Screen.height }, PngSize(Assert.Single(album)));
		Assert.Contains("label: Parts: 3", Host.ShownTexts());
		NoExceptions();
	}

	static void Mouse(bool down, int frames = 1)
	{
		Host.SetMouseButton(0, down);
		Host.Step(frames);
	}

	[Fact]
	public void LevelGuiSideMenuTogglesThreeDAndTheLookPadFollowsMouseOrbit()
	{
		GuiLevel();
		Host.Step(30);
		Host.Click("MoreArrow");
		Host.Step(10);
		var orbit = GameObject.Find("Main Camera").GetComponent<MouseOrbit>();
		Host.Click("Toggle3D");
		Assert.True(orbit.IsTurnOn3D());
		Host.Click("Toggle3D");
		Assert.False(orbit.IsTurnOn3D());
		Host.Click("LessArrow");
		Host.Step(10);
		Assert.DoesNotContain("[button] Toggle3D", Host.ShownTexts());
		// A press on the pad shows its help; a double tap on its middle turns flying on.
		Host.SetMousePosition(65f, 65f);
		Mouse(true, 2);
		Assert.Contains("label: Move with your left hand", Host.ShownTexts());
		Mouse(false);
		Mouse(true);
		Mouse(false, 2);
		Assert.Contains("[button] LookFar", Host.ShownTexts());
		GameManager.GetInstance().SetShowCameraLookHelp(false);
		Mouse(true, 2);
		Assert.Contains("[button] LookFarDeadZone", Host.ShownTexts());
		Assert.DoesNotContain("label: Move with your left hand", Host.ShownTexts());
		NoExceptions();
	}

	[Fact]
	public void LevelUiShowsTheRunAndTheCompletionPanelAndReloads()
	{
		LevelUI ui = UiLevel();
		ui.loadingScreen = Host.Prefab("Loading");
		ui.loadingScreen.AddComponent<LoadingUI>();
		Host.Step(30);
		Assert.Equal(new[] { "0", "0:01", "1" }, new[] { ui.scoreText.text, ui.timeText.text, ui.partsText.text });
		TakeAllOff();
		string score = GameManager.GetInstance().GetScore().ToString();
		Host.Step(95);
		Assert.True(ui.completePanel.activeSelf);
		Assert.Equal(new[] { "0:01  New!", "0:01", score + "  New!", score }, new[] { ui.completeBestTimeText.text, ui.completeTimeText.text, ui.completeHighScoreText.text, ui.completeScoreText.text });
		Assert.True(GameObject.Find("Complete sound").GetComponent<AudioSource>().isPlaying);
		ui.OnReload();
		Host.Step(5);
		ui = Object.FindObjectOfType<LevelUI>();
		Assert.Equal(DisassembleState.Assembled, GameObject.Find("Part").GetComponent<Disassemble>().GetDisassembleState());
		Assert.Equal("1", ui.partsText.text);
		Assert.False(ui.completePanel.activeSelf);
		Assert.True(GameManager.GetInstance().HasLevelBeenCompleted());
		NoExceptions();
	}

	[Fact]
	public void LevelUiExitPanelAndBackToTheMainMenu()
	{
		AudioSource music = Music();
		var menu = new GameObject("MainMenu", typeof(RectTransform));
		menu.AddComponent<MainMenuUI>();
		Host.Step();
		menu.SetActive(false);
		LevelUI ui = UiLevel();
		ui.OnExit();
		Host.Step();
		Assert.True(ui.exitPanel.activeSelf);
		ui.OnPlay();
		Host.Step(2);
		Assert.False(ui.exitPanel.activeSelf);
		ui.OnMainMenu();
		Host.Step();
		Assert.True(menu.activeSelf);
		Assert.Null(GameObject.Find("Part"));
		Assert.Null(Object.FindObjectOfType<LevelUI>());
		Assert.NotNull(GameManager.GetInstance());
		Assert.True(music.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void LevelUiScreenshotIsPreviewedAndSavedToTheAlbum()
	{
		LevelUI ui = UiLevel();
		ui.OnScreenshot();
		Host.Step(3);
		Assert.False(ui.scorePanel.activeSelf);
		Host.Step(30);
		Assert.True(ui.scorePanel.activeSelf);
		Assert.True(ui.screenShotPanel.activeSelf);
		Texture shot = ui.screenShot.GetComponent<RawImage>().texture;
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { shot.width, shot.height });
		ui.OnScreenshotSave();
		Host.Step();
		Assert.False(ui.screenShotPanel.activeSelf);
		Assert.Equal(new[] { Screen.width, Screen.height }, PngSize(Assert.Single(Directory.GetFiles(Path.Combine(Host.DataFolder, "album")))));
		NoExceptions();
	}
}
