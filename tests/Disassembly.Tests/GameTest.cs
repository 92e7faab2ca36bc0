using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player anew, with its own data folder.
public abstract class GameTest : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "disassembly-tests", Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Reset();
		Host.DataFolder = folder;
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(folder))
			Directory.Delete(folder, true);
	}

	// A new start of the program on the same device: the same data folder, nothing else kept.
	protected static void Restart() { Host.Reset(); }

	// A mouse button pressed or released, and a frame for the game to see it.
	protected static void Press(int button, bool down)
	{
		Host.SetMouseButton(button, down);
		Host.Step();
	}

	// A part as a level holds one: a box on the layer taps reach, selectable, given its body when loose.
	protected static Disassemble Part(string name, Vector3 position)
	{
		var go = new GameObject(name) { layer = LayerMask.NameToLayer("Weapon") };
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		go.AddComponent<TouchAnim>();
		go.AddComponent<PrepRigidbody>();
		return go.AddComponent<Disassemble>();
	}
}
