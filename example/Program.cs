// The start. A Unity game has no main(): Unity loads its scenes and calls its scripts. This program plays that host's
// part and no more: it registers the scenes the game loads (built from the game's own components), places the game's
// expansion data file as an installed game has it, loads the boot scene, then reads commands from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		bool ui = args.Contains("--ui");
		Host.RegisterScene("Boot", () => BootScene.Build(ui));
		for (int level = 0; level < 15; level++)
		{
			int number = level;
			Host.RegisterScene("House" + level, () => LevelScene.Build(number, ui));
		}
		string expansion = GooglePlayDownloader.GetExpansionFilePath();
		if (expansion != "")	// a device without storage has none
			File.WriteAllText(Path.Combine(expansion, "main.1.disassembly.obb"), "game data");
		Host.LoadScene("Boot");
		Host.Step(2);
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0)
				Run(words);
		}
	}

	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Run(string[] words)
	{
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "frames":
				Host.Step((int)Number(words[1]));
				break;
			case "click":
				if (!Host.Click(rest))
					Console.WriteLine("nothing named " + rest + " to click");
				break;
			case "key":
				Host.PressKey(words[1], words.Length > 2 ? (int)Number(words[2]) : 1);
				break;
			case "mouse":
				Host.SetMousePosition(Number(words[1]), Number(words[2]));
				Host.Step();
				break;
			case "down":
			case "up":
				Host.SetMouseButton((int)Number(words[1]), words[0] == "down");
				Host.Step();
				break;
			case "axis":
				Host.SetAxis(string.Join(" ", words.Skip(1).Take(words.Length - 2)), Number(words[words.Length - 1]));
				break;
			case "show":
				foreach (string text in Host.ShownTexts())
					Console.WriteLine(text);
				foreach (string log in Host.TakeLog())
					Console.WriteLine("log: " + log);
				break;
			case "scene":
				foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.GetComponent<Disassemble>() || t.GetComponent<Camera>()))
				{
					Disassemble part = t.GetComponent<Disassemble>();
					Console.WriteLine(t.name + " " + t.position + (part ? " " + part.GetDisassembleState() : ""));
				}
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				Console.WriteLine("commands: frames N, click NAME, key NAME [N], mouse X Y, down B, up B, axis NAME VALUE, show, scene, quit");
				break;
		}
	}
}
