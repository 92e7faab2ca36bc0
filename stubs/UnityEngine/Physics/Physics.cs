// Stand-in for the Unity engine's API (Unity is not on this machine): Physics, gravity and the queries (rays and
// spheres) against the colliders' world boxes, honouring layer masks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = -1;

		// Every collider and body made, in the order made, until destroyed.
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		// The nearest collider the ray enters within maxDistance (one it starts inside is not met).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default;
			bool found = false;
			foreach (Collider c in colliders)
				if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && HitBox(c, c.WorldBounds(), ray, found ? hitInfo.distance : maxDistance, ref hitInfo))
					found = true;
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var found = new List<Collider>();
			foreach (Collider c in colliders)
				if (c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && c.WorldBounds().SqrDistance(position) <= radius * radius)
					found.Add(c);
			return found.ToArray();
		}

		// A hit on the face of the box where the ray enters it, when that lies within maxDistance.
		internal static bool HitBox(Collider c, Bounds box, Ray ray, float maxDistance, ref RaycastHit hit)
		{
			if (!box.IntersectRay(ray, out float distance) || distance < 0f || distance > maxDistance)
				return false;
			Vector3 o = ray.origin, d = ray.direction, lo = box.min, hi = box.max, normal = Vector3.zero;
			float entry = float.NegativeInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (MathF.Abs(d[i]) < 1e-12f)
					continue;
				float t = ((d[i] > 0f ? lo[i] : hi[i]) - o[i]) / d[i];
				if (t > entry)
				{
					entry = t;
					normal = Vector3.zero;
					normal[i] = d[i] > 0f ? -1f : 1f;
				}
			}
			hit = new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c };
			return true;
		}
	}
}
