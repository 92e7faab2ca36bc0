// Stand-in for the Unity engine's API (Unity is not on this machine): Resources. The game's art and sounds are missing, so
// a load gives a placeholder named after the last part of the path: a blank 64x64 texture, a sprite of one, or a
// one-second sound; the same path and type give the same object again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (loaded.TryGetValue((path, systemTypeInstance), out Object o) && o)
				return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (systemTypeInstance == typeof(AudioClip))
				o = new AudioClip { length = 1f };
			else if (systemTypeInstance == typeof(Sprite))
				o = new Sprite { texture = new Texture2D(64, 64) { name = name } };
			else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
				o = new Texture2D(64, 64);
			else
				return null;
			o.name = name;
			loaded[(path, systemTypeInstance)] = o;
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}
}
