// Stand-in for the Unity engine's API (Unity is not on this machine): Material, a table of shader property values by name.
// Colours and vectors are kept as Vector4, a texture's scale and offset as the vector "<name>_ST" (scale xy, offset zw).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader shaderValue;
		Dictionary<string, object> props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shaderValue = source.shaderValue;
			props = new Dictionary<string, object>(source.props);
			name = source.name;
		}

		internal override Object CloneAsset() { return new Material(this); }

		public Shader shader
		{
			get { return shaderValue; }
			set
			{
				shaderValue = value;
				foreach (var p in value.Defaults())
					props.TryAdd(p.Key, p.Value);
			}
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return props.GetValueOrDefault("_MainTex") as Texture; } set { props["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>
		/// Unity's HasProperty asks the material's shader; here it is true for any name stored, so
		/// calling SetFloat with a name the shader lacks makes it true.
		/// </summary>
		public bool HasProperty(string name) { return props.ContainsKey(name); }

		public Color GetColor(string name) { return GetVector(name); }
		public void SetColor(string name, Color value) { props[name] = (Vector4)value; }
		public Vector4 GetVector(string name) { return props.GetValueOrDefault(name) is Vector4 v ? v : Vector4.zero; }
		public void SetVector(string name, Vector4 value) { props[name] = value; }
		public float GetFloat(string name) { return props.GetValueOrDefault(name) is float f ? f : 0f; }
		public void SetFloat(string name, float value) { props[name] = value; }

		Vector4 ST(string name) { return props.GetValueOrDefault(name + "_ST") is Vector4 v ? v : new Vector4(1f, 1f, 0f, 0f); }

		public Vector2 GetTextureOffset(string name) { Vector4 st = ST(name); return new Vector2(st.z, st.w); }
		public Vector2 GetTextureScale(string name) { return ST(name); }

		public void SetTextureOffset(string name, Vector2 value)
		{
			Vector4 st = ST(name);
			props[name + "_ST"] = new Vector4(st.x, st.y, value.x, value.y);
		}

		public void SetTextureScale(string name, Vector2 value)
		{
			Vector4 st = ST(name);
			props[name + "_ST"] = new Vector4(value.x, value.y, st.z, st.w);
		}
	}
}
