// Stand-in for the Unity engine's API (Unity is not on this machine): Renderer, which holds its materials; reading
// material or materials gives the renderer its own copies of the shared ones the first time, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		[NonSerialized] readonly List<Material> instances = new List<Material>();

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				if (shared.Length == 0)
					shared = new Material[1];
				shared[0] = value;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set { shared = (Material[])value.Clone(); }
		}

		public Material material
		{
			get { return shared.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < shared.Length; i++)
					Instance(i);
				return sharedMaterials;
			}
			set { sharedMaterials = value; }
		}

		Material Instance(int i)
		{
			Material m = shared[i];
			if (m != null && !instances.Contains(m))
			{
				m = new Material(m) { name = m.name + " (Instance)" };
				instances.Add(m);
				shared[i] = m;
			}
			return m;
		}
	}
}
