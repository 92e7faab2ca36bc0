// Stand-in for the Unity engine's API (Unity is not on this machine): scenes, built by builders the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }

		public GameObject[] GetRootGameObjects()
		{
			return PlayerLoop.LiveObjects().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray();
		}
	}

	public static class SceneManager
	{
		internal static readonly List<(string name, Action build)> builders = new List<(string, Action)>();
		static Scene active;
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static int pendingFrames;

		public static Scene GetActiveScene() { return active; }

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			Queue(sceneName, op, 2);
			return op;
		}

		static void Queue(string sceneName, AsyncOperation op, int frames)
		{
			if (sceneName == null || !builders.Exists(b => b.name == sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = sceneName;
			pendingOperation = op;
			pendingFrames = frames;
		}

		// At the end of a frame: a pending load advances, and loads once its frames have passed.
		internal static void FinishLoading()
		{
			if (pendingScene == null)
				return;
			if (pendingFrames > 0)
			{
				pendingFrames--;
				pendingOperation.progress = 0.9f / (pendingFrames + 1);
				return;
			}
			string name = pendingScene;
			AsyncOperation op = pendingOperation;
			pendingScene = null;
			Load(name);
			op.progress = 1f;
			op.isDone = true;
		}

		// Destroys the objects not kept on load, then builds the scene with its scripts woken
		// only after every object of it is in place, as when Unity loads a scene.
		internal static void Load(string sceneName)
		{
			int index = builders.FindIndex(b => b.name == sceneName);
			PlayerLoop.DestroyScene();
			active = new Scene { name = sceneName, buildIndex = index };
			PlayerLoop.Suspend();
			try
			{
				builders[index].build();
			}
			finally
			{
				PlayerLoop.Resume();
			}
			PlayerLoop.CallAll("OnLevelWasLoaded", index);
		}

		internal static void Reset()
		{
			builders.Clear();
			active = default;
			pendingScene = null;
		}
	}
}
