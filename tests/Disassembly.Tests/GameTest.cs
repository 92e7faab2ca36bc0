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
}
