/*
 * Boots the game, clicks through the title and menu into level 0 with either HUD, then drives it
 * with clicks, frame steps and direct disassembly calls, reading the outcome from the shown texts,
 * the log, scene objects and saved files. Play does the boot; TakeOff and TakeAllOff remove parts
 * without dragging; NoExceptions and SavedToTheAlbum are the closing checks. Records kept before
 * Restart must still be there after the second Play.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The level HUD (LevelGUI; LevelUI with --ui), completion and records, restart, back to the menu,
// screenshots; from the start, through the title and the main menu into the first level.
public class HudTests : GameTest
{
	static void Play(bool ui)
	{
		// The ui flag picks the HUD for both scenes, and the menu entry clicked below differs with
		// it: House0 for LevelUI, Shack for LevelGUI.
		Host.RegisterScene("Boot", () => BootScene.Build(ui));
		Host.RegisterScene("House0", () => LevelScene.Build(0, ui));
		// A file is put in the expansion file folder before the boot scene loads.
		File.WriteAllText(Path.Combine(GooglePlayDownloader.GetExpansionFilePath(), "main.1.disassembly.obb"), "game data");
		Host.LoadScene("Boot");
		Host.Step(2);
		Host.Click("Play");
		Host.Step();
		Host.Click(ui ? "House0" : "Shack");
		Host.Step(5);
	}

	// Each part comes off as a finished drag takes it off.
	static void TakeOff(string name)
	{
		Disassemble part = GameObject.Find(name).GetComponent<Disassemble>();
		part.OnDisassemble();
		part.OnDisassemble();
	}

	static void TakeAllOff()
	{
		// These are level 0's three parts; one off leaves "Parts: 2", all three off completes the
		// level.
		foreach (string name in new[] { "Latch", "Panel", "Lamp" })
			TakeOff(name);
	}

	/// <summary>
	/// Looked up by root path on every use, so it finds the player again after a scene change.
	/// </summary>
	static AudioSource Music { get { return GameObject.Find("/MusicPlayer").GetComponent<AudioSource>(); } }

	/// <summary>
	/// Comparing the joined exception lines with an empty string makes a failure print them all.
	/// </summary>
	static void NoExceptions() { Assert.Equal("", string.Join("\n", Host.Log.Where(line => line.StartsWith("Exception")))); }

	static void SavedToTheAlbum()
	{
		// There must be exactly one file in the album. Bytes 18-19 and 22-23 are the low halves of
		// the big-endian width and height in the PNG header, which must match the screen.
		byte[] png = File.ReadAllBytes(Assert.Single(Directory.GetFiles(Path.Combine(Host.DataFolder, "album"))));
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { png[18] << 8 | png[19], png[22] << 8 | png[23] });
	}

	[Fact]
	public void LevelGuiShowsTheRunAndTheCompletionWithRecordsKeptAcrossAStart()
	{
		Play(false);
		// Thirty frames of 1/30 s make the one second shown as "Time: 0:01".
		Host.Step(30);
		TakeOff("Latch");
		Host.Step();
		int partScore = GameManager.GetInstance().GetScore();
		Assert.True(partScore > 0);
		Assert.Equal(new[] { "label: Time: 0:01", "label: Score: " + partScore, "label: Parts: 2" }, Host.ShownTexts().GetRange(0, 3));
		TakeAllOff();
		int score = GameManager.GetInstance().GetScore();
		// The completion appears after a delay: not yet after 90 frames, shown after 95.
		Host.Step(90);
		Assert.DoesNotContain("label: Demolished!", Host.ShownTexts());
		Host.Step(5);
		Assert.Equal(new[] { "label: Demolished!", "label: Best Time: 0:01  New!", "label: Time: 0:01", "label: High Score: " + score + "  New!", "label: Score: " + score }, Host.ShownTexts().GetRange(1, 5));
		Assert.True(GameObject.Find("Complete sound").GetComponent<AudioSource>().isPlaying);

		Restart();
		Play(false);
		Assert.True(GameManager.GetInstance().HasLevelBeenCompleted());
		// This run waits 100 frames before clearing, so its time is 0:03 and the best time stays
		// 0:01 without "New!".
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
		Play(false);
		GameManager manager = GameManager.GetInstance();
		// MoreArrow opens the side menu, and its ten frames let it finish opening before Menu is
		// clicked.
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Menu");
		Host.Step();
		Assert.Contains("label: Exit to main menu?", Host.ShownTexts());
		// The latch is taken off while the exit question is shown, just before Restart reloads the
		// level.
		TakeOff("Latch");
		Host.Click("Restart");
		Host.Step(5);
		// The parts the reload destroyed did not complete the level.
		Assert.Equal(DisassembleState.Assembled, GameObject.Find("Latch").GetComponent<Disassemble>().GetDisassembleState());
		Assert.Contains("label: Parts: 3", Host.ShownTexts());
		Assert.False(manager.HasLevelBeenCompleted());
		// The music player exists across scenes but plays only in the menu, as the later check
		// after going back shows.
		Assert.False(Music.isPlaying);

		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Menu");
		Host.Step();
		// The first Menu click asks for confirmation; this second one confirms, leaving the level
		// and its camera destroyed while the same GameManager carries on.
		Host.Click("Menu");
		Host.Step();
		Assert.Contains("[button] Shack", Host.ShownTexts());
		Assert.Null(GameObject.Find("Cabinet"));
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.Same(manager, GameManager.GetInstance());
		Assert.True(Music.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void LevelGuiScreenshotIsPreviewedAndSavedToTheAlbum()
	{
		Play(false);
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Camera");
		// Taking the shot hides the HUD at once; the preview with its save label appears within 30
		// frames.
		Assert.DoesNotContain("label: Parts: 3", Host.ShownTexts());
		Host.Step(30);
		Assert.Contains("label: Save Screenshot", Host.ShownTexts());
		Host.Click("Share");
		// Sharing only writes its text and the screenshot's path in the temporary cache to the
		// log.
		Assert.Contains("Share: Demolished House 0 in Disassembly 3D for Android! [" + Application.temporaryCachePath + "/Screenshot.png]", Host.Log);
		Host.Click("Save");
		Host.Step();
		SavedToTheAlbum();
		// Saving brings the HUD back.
		Assert.Contains("label: Parts: 3", Host.ShownTexts());
		NoExceptions();
	}

	/// <summary>
	/// Sets the left button and holds that state for the given number of frames.
	/// </summary>
	static void Mouse(bool down, int frames = 1)
	{
		Host.SetMouseButton(0, down);
		Host.Step(frames);
	}

	[Fact]
	public void LevelGuiSideMenuTogglesThreeDAndTheLookPadFollowsMouseOrbit()
	{
		Play(false);
		Host.Click("MoreArrow");
		Host.Step(10);
		var orbit = GameObject.Find("Main Camera").GetComponent<MouseOrbit>();
		Host.Click("Toggle3D");
		Assert.True(orbit.IsTurnOn3D());
		Host.Click("Toggle3D");
		Assert.False(orbit.IsTurnOn3D());
		// LessArrow closes the side menu, so its Toggle3D button is no longer shown.
		Host.Click("LessArrow");
		Host.Step(10);
		Assert.DoesNotContain("[button] Toggle3D", Host.ShownTexts());
		// A press on the pad shows its help; a double tap on its middle turns flying on.
		Host.SetMousePosition(65f, 65f);
		// Held for two frames on the look pad at 65,65.
		Mouse(true, 2);
		Assert.Contains("label: Move with your left hand", Host.ShownTexts());
		Mouse(false);
		// Release, press and a two-frame release: the double tap that turns flying on.
		Mouse(true);
		Mouse(false, 2);
		Assert.Contains("[button] LookFar", Host.ShownTexts());
		// With the help turned off, the same press shows the dead-zone button and no help text.
		GameManager.GetInstance().SetShowCameraLookHelp(false);
		Mouse(true, 2);
		Assert.Contains("[button] LookFarDeadZone", Host.ShownTexts());
		Assert.DoesNotContain("label: Move with your left hand", Host.ShownTexts());
		NoExceptions();
	}

	[Fact]
	public void LevelUiShowsTheRunAndTheCompletionPanelAndRestarts()
	{
		Play(true);
		Host.Step(30);
		LevelUI ui = Object.FindObjectOfType<LevelUI>();
		// Score, time and parts after one second of level 0 with nothing removed.
		Assert.Equal(new[] { "0", "0:01", "3" }, new[] { ui.scoreText.text, ui.timeText.text, ui.partsText.text });
		TakeAllOff();
		string score = GameManager.GetInstance().GetScore().ToString();
		Host.Step(95);
		Assert.True(ui.completePanel.activeSelf);
		Assert.Equal(new[] { "0:01", "0:01  New!", score, score + "  New!" }, new[] { ui.completeTimeText.text, ui.completeBestTimeText.text, ui.completeScoreText.text, ui.completeHighScoreText.text });
		Assert.True(GameObject.Find("Complete sound").GetComponent<AudioSource>().isPlaying);
		Host.Click("Restart");
		Host.Step(5);
		// Restart reloads the scene, which destroys the old LevelUI, so the new one must be found
		// again.
		ui = Object.FindObjectOfType<LevelUI>();
		Assert.Equal(DisassembleState.Assembled, GameObject.Find("Latch").GetComponent<Disassemble>().GetDisassembleState());
		Assert.Equal("3", ui.partsText.text);
		Assert.False(ui.completePanel.activeSelf);
		// Unlike a restart before finishing, the completion recorded before the reload is kept.
		Assert.True(GameManager.GetInstance().HasLevelBeenCompleted());
		NoExceptions();
	}

	[Fact]
	public void LevelUiExitPanelGoesBackToTheMainMenu()
	{
		Play(true);
		// Exit shows its question at once; Cancel hides it, while Exit then Menu goes back to the
		// main menu.
		Host.Click("Exit");
		Assert.Contains("Exit to main menu?", Host.ShownTexts());
		Host.Click("Cancel");
		Host.Step();
		Assert.DoesNotContain("Exit to main menu?", Host.ShownTexts());
		Host.Click("Exit");
		Host.Click("Menu");
		Host.Step();
		Assert.Contains("[button] House0", Host.ShownTexts());
		Assert.Null(GameObject.Find("Cabinet"));
		Assert.Null(Object.FindObjectOfType<LevelUI>());
		Assert.True(Music.isPlaying);
		NoExceptions();
	}

	[Fact]
	public void LevelUiScreenshotIsPreviewedAndSavedToTheAlbum()
	{
		Play(true);
		LevelUI ui = Object.FindObjectOfType<LevelUI>();
		Host.Click("Screenshot");
		Host.Step();
		// One frame after the click, the score panel and the weapon UI are hidden for the shot.
		Assert.False(ui.scorePanel.activeSelf);
		Assert.Null(GameObject.Find("/WeaponUI"));
		Host.Step(30);
		Assert.True(ui.screenShotPanel.activeSelf);
		Texture shot = ui.screenShot.GetComponent<UnityEngine.UI.RawImage>().texture;
		// The previewed texture has the full screen size.
		Assert.Equal(new[] { Screen.width, Screen.height }, new[] { shot.width, shot.height });
		Host.Click("Save");
		Host.Step();
		Assert.False(ui.screenShotPanel.activeSelf);
		SavedToTheAlbum();
		Assert.NotNull(GameObject.Find("/WeaponUI"));
		NoExceptions();
	}
}
