// The game's screens as prefabs, wired to each other as the editor wires them: each screen opens the others through
// its fields. Built once; prefabs live outside the scenes.
using System.Linq;
using UnityEngine;

public static class Screens
{
	public static GUISkin skin;
	/// <summary>
	/// These stay null until Make runs, and Wire copies whatever they hold at the time it is
	/// called.
	/// </summary>
	public static GameObject title, menu, help, about, preview, settings;

	public static void Make()
	{
		// A live title screen means the set is already built; a destroyed one makes Make build all
		// six again.
		if (title)
			return;
		skin = Art.Skin();
		title = Screen<TitleScreen>("TitleScreen", "Play", "Settings", "Help", "About");
		menu = Screen<MainMenu>("MainMenu", "Back", "Menu", "Shop", "Lifetime", "ValuePack");
		// Fifteen icons, Level0 to Level14, one for each House scene.
		menu.GetComponent<MainMenu>().levelIcons = Enumerable.Range(0, 15).Select(i => "Level" + i).ToArray();
		help = Screen<HelpScreen>("HelpScreen", "Back", "3D", "Screenshot", "Explode", "SlowMotion", "HowToPlay", "Walking", "Eye", "Hand", "Explosives", "Weapons", "Undo", "LookPad", "Flying");
		about = Screen<AboutScreen>("AboutScreen", "Back", "Facebook", "RateUs", "MoreGames");
		preview = Screen<ItemPreview>("ItemPreview", "Back", "Buy", "Restore");
		settings = SettingsScreen.Make();
		// Wiring waits until all six exist, so each screen, itself included, gets every other one.
		foreach (GameObject screen in new[] { title, menu, help, about, preview, settings })
			Wire(screen.GetComponent<BaseGUI>());
	}

	static GameObject Screen<T>(string name, params string[] icons) where T : BaseGUI
	{
		GameObject prefab = Host.Prefab(name);
		prefab.AddComponent<T>().icons = icons;
		return prefab;
	}

	/// <summary>
	/// Copies the shared skin and screens, so a GUI wired before Make runs gets nulls.
	/// </summary>
	public static void Wire(BaseGUI screen)
	{
		screen.guiSkin = skin;
		screen.titleScreen = title;
		screen.mainMenu = menu;
		screen.settingsScreen = settings;
		screen.helpScreen = help;
		screen.aboutScreen = about;
		screen.itemPreview = preview;
	}
}
