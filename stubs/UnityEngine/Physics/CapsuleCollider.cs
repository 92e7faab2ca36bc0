// Stand-in for the Unity engine's API (Unity is not on this machine): CapsuleCollider, seen as the box around the capsule.
using System;

namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// The capsule's axis: 0 x, 1 y, 2 z.
		public int direction { get; set; } = 1;

		internal override Bounds LocalBox()
		{
			Vector3 size = Vector3.one * (2f * radius);
			size[direction] = MathF.Max(height, 2f * radius);
			return new Bounds(center, size);
		}
	}
}
