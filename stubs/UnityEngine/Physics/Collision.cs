// Stand-in for the Unity engine's API (Unity is not on this machine): Collision, what a collider's object is told when it
// starts or stops touching another (seen from its own side: collider is the other one).
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider self, Bounds selfBounds, Collider other, Bounds otherBounds)
		{
			collider = other;
			rigidbody = other.attachedRigidbody;
			Rigidbody own = self.attachedRigidbody;
			relativeVelocity = (rigidbody != null ? rigidbody.velocity : Vector3.zero) - (own != null ? own.velocity : Vector3.zero);
			// The contact lies in the middle of the overlap; its normal points out of the other
			// box toward this one, along the axis of least overlap.
			Bounds overlap = default;
			overlap.SetMinMax(Vector3.Max(selfBounds.min, otherBounds.min), Vector3.Min(selfBounds.max, otherBounds.max));
			Vector3 size = overlap.size;
			int axis = size.x <= size.y && size.x <= size.z ? 0 : size.y <= size.z ? 1 : 2;
			Vector3 normal = Vector3.zero;
			normal[axis] = selfBounds.center[axis] >= otherBounds.center[axis] ? 1f : -1f;
			contacts = new[] { new ContactPoint { point = overlap.center, normal = normal, thisCollider = self, otherCollider = other, separation = -size[axis] } };
		}

		public Collider collider { get; }
		public Rigidbody rigidbody { get; }
		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
	}
}
