// The boot scene: the start-up gate, the title waiting for it, the music player and the purchase manager.
using UnityEngine;
using UnityEngine.EventSystems;

public static class BootScene
{
	public static void Build(bool ui)
	{
		Screens.Make();
		var music = new GameObject("MusicPlayer") { tag = "DontDestroyOnLoad" };
		music.AddComponent<AudioSource>().clip = Art.Sound("Music");
		music.AddComponent<MusicPlayer>();
		music.SetActive(false);
		new GameObject("PurchaseManager") { tag = "DontDestroyOnLoad" }.AddComponent<PurchaseManager>();
		new GameObject("EventSystem").AddComponent<EventSystem>();	// the UI screens' input (the OnGUI title's settings too)
		if (ui)
		{
			UiScreens.Boot(music);
			return;
		}
		var title = Object.Instantiate(Screens.title);
		title.name = "TitleScreen";
		title.SetActive(false);
		var loader = new GameObject("Loader").AddComponent<LoaderGUI>();
		Screens.Wire(loader);
		loader.icons = new string[0];
		loader.titleScreen = title;
		loader.musicPlayer = music;
	}
}
