// Stand-in for the Unity engine's API (Unity is not on this machine): CharacterController, an upright capsule that Move
// carries about; it stops on the top of a solid collider below it and is then grounded.
using System;

namespace UnityEngine
{
	public class CharacterController : Collider
	{
		const float Skin = 0.01f;

		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		[NonSerialized] bool grounded;

		public bool isGrounded { get { return grounded; } }

		internal override Bounds LocalBox() { return new Bounds(center, new Vector3(2f * radius, MathF.Max(height, 2f * radius), 2f * radius)); }

		// The capsule stays upright whichever way its object turns.
		internal override Bounds WorldBounds()
		{
			Bounds local = LocalBox();
			return new Bounds(transform.position + local.center, Vector3.Scale(local.size, transform.lossyScale));
		}

		public CollisionFlags Move(Vector3 motion)
		{
			Bounds b = WorldBounds();
			Vector3 lo = b.min + motion, hi = b.max + motion;
			// The highest solid top under the feet (or just above them, within the skin).
			float floor = float.NegativeInfinity;
			foreach (Collider c in Physics.colliders)
			{
				if (c == this || c.isTrigger || !c.Live)
					continue;
				Bounds o = c.WorldBounds();
				if (o.max.y <= b.min.y + Skin && o.max.y > floor && o.min.x < hi.x && o.max.x > lo.x && o.min.z < hi.z && o.max.z > lo.z)
					floor = o.max.y;
			}
			if (motion.y <= 0f && b.min.y + motion.y < floor)
				motion.y = floor - b.min.y;
			grounded = b.min.y + motion.y <= floor + Skin;
			transform.position += motion;
			return grounded ? CollisionFlags.Below : CollisionFlags.None;
		}
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
}
