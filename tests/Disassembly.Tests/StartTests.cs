/*
 * Drives the game from the boot scene through the test host and checks what the player sees and
 * hears. Most cases run once for each screen set, chosen by the ui flag. Start registers the boot
 * scene and fifteen level scenes, and can write the expansion data file. It then loads the boot
 * scene. Every test calls Start before it clicks, presses keys or steps frames, and a test that
 * restarts must call Start again.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start-up gate, the title, the main menu and level loading, the music; in both screen sets.
public class StartTests : GameTest
{
	/// <summary>
	/// ui picks the screen set for every scene built here. data set to false leaves the expansion
	/// file unwritten, so the gate finds nothing.
	/// </summary>
	static void Start(bool ui, bool data = true)
	{
		Host.RegisterScene("Boot", () => BootScene.Build(ui));
		for (int level = 0; level < 15; level++)
		{
			// Copies the loop variable so each builder keeps its own level number rather than the
			// last value of level.
			int number = level;
			Host.RegisterScene("House" + level, () => LevelScene.Build(number, ui));
		}
		if (data)
			File.WriteAllText(Path.Combine(GooglePlayDownloader.GetExpansionFilePath(), "main.1.disassembly.obb"), "game data");
		Host.LoadScene("Boot");
		// Two frames let the boot scene finish starting before a test reads the screen.
		Host.Step(2);
	}

	/// <summary>
	/// Looked up by root path on each read, so it throws if no music player was made.
	/// </summary>
	static AudioSource Music { get { return GameObject.Find("/MusicPlayer").GetComponent<AudioSource>(); } }

	[Theory, InlineData(false), InlineData(true)]
	public void GateWithTheDataFileOpensTheTitleAndTheMusic(bool ui)
	{
		Start(ui);
		Assert.Contains("[button] Play", Host.ShownTexts());
		Assert.True(Music.isPlaying);
		Assert.Null(GameObject.Find("/Loader"));
	}

	[Theory, InlineData(false), InlineData(true)]
	public void GateWithoutTheDataFileAsksForItAndWaits(bool ui)
	{
		Start(ui, false);
		// Ninety frames give the gate time to ask for the download, and the title must still not
		// appear.
		Host.Step(90);
		Assert.Contains(Host.ShownTexts(), t => t.EndsWith("Downloading data files, please wait..."));
		Assert.DoesNotContain("[button] Play", Host.ShownTexts());
		Assert.Contains("Expansion file download requested", Host.Log);
		Assert.Null(GameObject.Find("/MusicPlayer"));
	}

	// 1920x1200 is one of the splash sizes; 1600x1200 has none, and the two screen sets know different sizes.
	[Theory, InlineData(false, "Title2048x1536"), InlineData(true, "Title2732x2048")]
	public void TitlePicksTheSplashForTheScreenAndBackQuits(bool ui, string closest)
	{
		Host.SetScreen(1920, 1200, 160f);
		Start(ui);
		// Changing the screen after start makes the title pick again. The log must then hold both
		// the exact match and the closest size the set knows.
		Host.SetScreen(1600, 1200, 160f);
		Host.Step();
		Host.SetScreen(1280, 720, 160f);
		Assert.Contains("Splash image: Title1920x1200", Host.Log);
		Assert.Contains("Splash image: " + closest, Host.Log);
		Host.PressKey("Escape");
		Assert.True(Host.Quitting);
	}

	[Theory, InlineData(false, "Shack", "Beach Tower"), InlineData(true, "House0", "House2")]
	public void LevelButtonLoadsTheLevelWhileTheMusicPausesUntilBackInTheMenu(bool ui, string button, string another)
	{
		Start(ui);
		Host.Click("Play");
		Host.Step(2);
		Assert.True(Host.Click(button));
		// The music pauses on the click itself, before the loading screen shows.
		Assert.False(Music.isPlaying);
		Host.Step(2);
		Assert.Contains(Host.ShownTexts(), t => t.EndsWith("Loading..."));
		if (ui)
			Assert.True(Object.FindObjectOfType<LoadingUI>().progressBar.fillAmount > 0f);
		Host.Step(30);
		// Both first buttons lead to House0, whatever their label.
		Assert.Equal("House0", SceneManager.GetActiveScene().name);
		Assert.Contains("Load level 0", Host.Log);
		Host.PressKey("Escape");
		Host.Step();
		Assert.True(Host.Click("Menu"));
		Host.Step(2);
		Assert.True(Music.isPlaying);
		// Coming back from a level shows the level list again, not the title.
		Assert.Contains("[button] " + button, Host.ShownTexts());
		Assert.True(Host.Click(another));
		Host.Step(30);
		Assert.Equal("House2", SceneManager.GetActiveScene().name);
		Host.PressKey("Escape");
		Host.Step();
		Host.Click("Menu");
		Host.Step(2);
		Host.Click("Back");
		Host.Step(2);
		Assert.Contains("[button] Play", Host.ShownTexts());
	}

	[Fact]
	public void MusicStaysSilentWhileTheSoundIsOffAlsoAfterANewStart()
	{
		Start(true);
		Host.Click("Settings");
		Host.Click("Sound");
		Assert.False(Music.isPlaying);
		// The sound stays off across the restart, so the second start must read it back.
		Restart();
		Start(true);
		Assert.Contains("[button] Play", Host.ShownTexts());
		Assert.False(Music.isPlaying);
	}
}
