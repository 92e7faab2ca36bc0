// Stand-in for the Unity engine's API (Unity is not on this machine): the host's side of it, which Unity itself would be.
// The example and the tests use it to register scenes, run frames, give input and read the screen and the log.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class Host
	{
		static readonly List<string> log = new List<string>();
		static int logRead;

		// Filled in by the engine's areas (IMGUI, UI): what the screen shows.
		static partial void AddGuiTexts(List<string> texts);
		static partial void AddUiTexts(List<string> texts);

		// The folder under which persistentDataPath and temporaryCachePath lie.
		public static string DataFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Disassembly");

		// Echoes each log line to the console as it is written.
		public static bool EchoLog { get; set; }

		public static float FrameStep { get { return Time.FrameStep; } set { Time.FrameStep = value; } }

		public static bool Quitting { get { return Application.isQuitting; } }

		// The name of the control being clicked, taken by the UI or IMGUI area that has it: the
		// press is in the first of the click's two frames, the release in the second.
		internal static string pendingClick;
		internal static bool clickReleasing;
		internal static bool clickTaken;

		public static void RegisterScene(string name, Action build) { SceneManager.builders.Add((name, build)); }

		public static void LoadScene(string name) { SceneManager.Load(name); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !Application.isQuitting; i++)
				PlayerLoop.Frame();
		}

		// A prefab: an object kept as an asset, outside the scene, that the game instantiates.
		public static GameObject Prefab(string name) { return new GameObject(name) { isAsset = true }; }

		// Clicks the IMGUI control or UI object of that name, pressed in one frame and released in
		// the next; false when none took it.
		public static bool Click(string name)
		{
			pendingClick = name;
			clickTaken = false;
			clickReleasing = false;
			Step();
			clickReleasing = true;
			Step();
			pendingClick = null;
			clickReleasing = false;
			return clickTaken;
		}

		public static List<string> ShownTexts()
		{
			var texts = new List<string>();
			AddGuiTexts(texts);
			AddUiTexts(texts);
			return texts;
		}

		public static IReadOnlyList<string> Log { get { return log; } }

		// The log lines written since the last call.
		public static List<string> TakeLog()
		{
			List<string> lines = log.GetRange(logRead, log.Count - logRead);
			logRead = log.Count;
			return lines;
		}

		internal static void WriteLog(string line)
		{
			log.Add(line);
			if (EchoLog)
				Console.WriteLine(line);
		}

		// Ends every object and forgets every scene, time, input and PlayerPrefs read: a new start of the player.
		public static void Reset()
		{
			PlayerLoop.Reset();
			SceneManager.Reset();
			Time.Reset();
			PlayerPrefs.Unload();
			Application.isQuitting = false;
			log.Clear();
			logRead = 0;
		}
	}
}
