// Stand-in for the Unity engine's API (Unity is not on this machine): Shader, known by name; it gives a new material the
// properties its kind of shader has (all have _Color and _MainTex; bumped ones _BumpMap, detail ones _DetailTex, Standard
// _BumpMap and _DetailAlbedoMap).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		internal static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader s))
				found[name] = s = new Shader { name = name };
			return s;
		}

		internal Dictionary<string, object> Defaults()
		{
			var props = new Dictionary<string, object> { ["_Color"] = (Vector4)Color.white };
			AddTexture(props, "_MainTex");
			if (name.Contains("Bumped") || name.StartsWith("Standard"))
				AddTexture(props, "_BumpMap");
			if (name.Contains("Detail"))
				AddTexture(props, "_DetailTex");
			if (name.StartsWith("Standard"))
				AddTexture(props, "_DetailAlbedoMap");
			return props;
		}

		static void AddTexture(Dictionary<string, object> props, string name)
		{
			props[name] = null;
			props[name + "_ST"] = new Vector4(1f, 1f, 0f, 0f);
		}
	}
}
