// Stand-in for the Unity engine's API (Unity is not on this machine): LayerMask and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; each new name gets the next free user layer from 8 on.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			int index = System.Array.IndexOf(names, layerName);
			if (index >= 0)
				return index;
			for (int i = 8; i < 32; i++)
				if (names[i] == "")
				{
					names[i] = layerName;
					return i;
				}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer >= 0)
					m |= 1 << layer;
			}
			return m;
		}
	}
}
