/*
 * Boots to the main menu on a fixed 1280x720 screen, then walks its screens by clicking named
 * controls, each click followed by a frame, and checks the shown texts and the log. The store
 * tests set IAPCombo's test answer; the paid test resets it in finally, so a failed assert can't
 * leave a paid answer for later tests. Settings are checked again after Restart to show they are
 * kept.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The store page, help and about, settings, achievements.
public class MenuTests : GameTest
{
	static void Start()
	{
		Host.SetScreen(1280, 720, 160f);
		Host.RegisterScene("Boot", () => BootScene.Build(false));
		File.WriteAllText(Path.Combine(GooglePlayDownloader.GetExpansionFilePath(), "main.1.disassembly.obb"), "game data");
		Host.LoadScene("Boot");
		Host.Step(2);
	}

	/// <summary>
	/// Matches a whole shown line, such as "[toggle] Sound: on".
	/// </summary>
	static bool Shown(string text) { return Host.ShownTexts().Contains(text); }

	// A click, then a frame for the screen it opens to start and show.
	static void Click(string name)
	{
		// Fails with the control's name when the click finds nothing to press.
		Assert.True(Host.Click(name), name);
		Host.Step();
	}

	[Fact]
	public void StoreUnpaidShowsTheBillingErrorAndBackReturns()
	{
		Start();
		Click("Settings");
		Click("Restore purchases");
		Assert.True(Shown("label: Restore"));
		Assert.False(Shown("[toggle] Sound: on"));
		// Without a paid answer, restoring reports the store-unavailable error.
		Click("Restore");
		Assert.True(Shown("label: Error"));
		Assert.True(Shown("label: " + IAPCombo.StoreUnavailableError));
		Click("Back");
		Assert.True(Shown("[toggle] Sound: on"));
		Assert.False(Shown("label: Restore"));
	}

	[Fact]
	public void StorePaidForTheTestRestoresThePurchases()
	{
		IAPCombo.AnswerPaidForTest(true);
		try
		{
			Start();
			Click("Settings");
			Click("Restore purchases");
			Click("Restore");
			Assert.True(Shown("label: Success"));
			Assert.True(Shown("label: All previous purchases restored"));
		}
		finally
		{
			IAPCombo.AnswerPaidForTest(false);
		}
	}

	[Fact]
	public void SettingsAreKeptAcrossANewStart()
	{
		Start();
		Click("Settings");
		Assert.False(Shown("Restart the game to change the graphics"));
		Click("Sound");
		Click("Focus on selected");
		Click("Parallel");
		Click("Ultra");
		// Setting the slider to the middle shows as "50 %" after the restart, and it is one of the
		// changes that ask for a restart.
		Object.FindObjectOfType<Scrollbar>().value = 0.5f;
		Assert.True(Shown("Restart the game to change the graphics"));
		Assert.False(GameObject.Find("/MusicPlayer").GetComponent<AudioSource>().isPlaying);
		// Escape leaves settings for the main menu.
		Host.PressKey("Escape");
		Host.Step();
		Assert.True(Shown("[button] Settings"));
		Assert.False(Shown("[toggle] Sound: off"));

		Restart();
		Start();
		Click("Settings");
		foreach (string text in new[] { "[toggle] Sound: off", "[toggle] Focus on selected: off", "[toggle] Guide dots: on", "[toggle] Parallel: on", "3D for parallel viewing", "[toggle] Ultra: on", "50 %" })
			Assert.True(Shown(text), text);
		Assert.False(Shown("[toggle] Wiggle: on"));
		Assert.False(Shown("Restart the game to change the graphics"));
		Click("Low");
		Click("Ultra");	// back to the level saved when the screen opened
		Host.PressKey("Escape");
		Host.Step();
		Click("Settings");
		Assert.True(Shown("[toggle] Ultra: on"));
	}

	[Fact]
	public void AboutLinksOpenTheirAddressesAndBackReturns()
	{
		Start();
		Click("About");
		Click("Facebook");
		Click("RateUs");
		// One frame of scroll wheel between the clicks scrolls the About page before MoreGames is
		// clicked.
		Host.SetAxis("Mouse ScrollWheel", -1f);
		Host.Step();
		Host.SetAxis("Mouse ScrollWheel", 0f);
		Click("MoreGames");
		// Each link only writes its address to the log.
		Assert.Contains("OpenURL: http://www.facebook.com/examplegamepage", Host.Log);
		Assert.Contains("OpenURL: market://details?id=com.example.demolition3d", Host.Log);
		Assert.Contains("OpenURL: market://details?id=com.example.Disassembly3D", Host.Log);
		Click("Back");
		Assert.True(Shown("[button] About"));
	}

	[Fact]
	public void AchievementManagerIsOneThatOutlivesScenes()
	{
		// Loading this empty scene replaces the current scene's objects.
		Host.RegisterScene("Empty", () => { });
		AchievementManager first = AchievementManager.Instance;
		Assert.Same(first, AchievementManager.Instance);
		Host.LoadScene("Empty");
		Host.Step();
		// A second AchievementManager added later is gone a frame on, while the first survives the
		// scene load and stays the instance.
		var second = new GameObject("Second").AddComponent<AchievementManager>();
		Host.Step();
		Assert.True(first);
		Assert.False(second);
		Assert.Same(first, AchievementManager.Instance);
		// An unlock is written to the log by its name.
		first.UnlockAchievement("Demolisher");
		Assert.Contains("Achievement unlocked: Demolisher", Host.Log);
	}
}
