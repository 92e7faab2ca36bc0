// Stand-in for the Unity engine's API (Unity is not on this machine): Collider, a box in the world that rays, overlap
// tests and the contact pass see (each kind of collider gives its own box).
namespace UnityEngine
{
	public class Collider : Component
	{
		public Collider() { Physics.colliders.Add(this); }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		// Empty while the collider is off or its object inactive, as in Unity.
		public Bounds bounds { get { return Live ? WorldBounds() : default; } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		// The collider's box in its own space; MeshCollider keeps this unit box.
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.one); }

		// The world box around the local box as the transform places, turns and scales it.
		internal virtual Bounds WorldBounds()
		{
			Bounds local = LocalBox();
			Vector3 lo = local.min, hi = local.max;
			var world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
			for (int i = 1; i < 8; i++)
				world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
			return world;
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			return Live && Physics.HitBox(this, WorldBounds(), ray, maxDistance, ref hitInfo);
		}

		internal override void OnDestroyInternal() { Physics.colliders.Remove(this); }
	}
}
