// Stand-in for the Unity engine's API (Unity is not on this machine): the physics part of each fixed step. Bodies move,
// then colliders whose boxes overlap are told once when they start touching (OnCollisionEnter, or OnTriggerEnter when
// either is a trigger) and once when they stop (OnCollisionExit / OnTriggerExit). Nothing bounces or is pushed apart.
using System.Collections.Generic;

namespace UnityEngine
{
	static partial class PlayerLoop
	{
		static HashSet<(Collider a, Collider b, bool trigger)> touching = new HashSet<(Collider, Collider, bool)>();

		static partial void PhysicsStep()
		{
			// A body keeps its own place in the world when a body above it moves, as in Unity, so
			// bodies are placed parents first, each from where it was at the step's start.
			float dt = Time.fixedDeltaTime;
			var moving = new List<(Rigidbody body, Vector3 position, Quaternion rotation, int depth)>();
			foreach (Rigidbody body in Physics.bodies.ToArray())
				if (!body.destroyed && body.gameObject.activeInHierarchy && body.Integrate(dt))
					moving.Add((body, body.transform.position, body.transform.rotation, Depth(body.transform)));
			moving.Sort((x, y) => x.depth.CompareTo(y.depth));
			var moved = new HashSet<Transform>();
			foreach (var (body, position, rotation, _) in moving)
				if (body.velocity != Vector3.zero || body.angularVelocity != Vector3.zero || Under(body.transform, moved))
				{
					body.Move(position, rotation, dt);
					moved.Add(body.transform);
				}

			var live = new List<(Collider c, Bounds box, Rigidbody body)>();
			var movers = new List<int>();
			foreach (Collider c in Physics.colliders)
				if (c.Live)
				{
					Rigidbody body = c.attachedRigidbody;
					if (body != null || c is CharacterController)
						movers.Add(live.Count);
					live.Add((c, c.WorldBounds(), body));
				}

			// Each pair has a body or controller on at least one side; a mover meets every
			// collider that is not a mover before it in the list.
			var now = new HashSet<(Collider, Collider, bool)>();
			var started = new List<(Collider, Collider, bool)>();
			var isMover = new bool[live.Count];
			foreach (int m in movers)
				isMover[m] = true;
			foreach (int m in movers)
				for (int k = 0; k < live.Count; k++)
				{
					if (k == m || (isMover[k] && k < m))
						continue;
					var (a, boxA, bodyA) = live[m];
					var (b, boxB, bodyB) = live[k];
					if (bodyA != null && bodyA == bodyB)
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(bodyA != null && !bodyA.isKinematic) && !(bodyB != null && !bodyB.isKinematic))
						continue;
					if (!boxA.Intersects(boxB))
						continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b, trigger) : (b, a, trigger);
					now.Add(key);
					if (!touching.Contains(key))
						started.Add(key);
				}

			var ended = new List<(Collider, Collider, bool)>();
			foreach (var key in touching)
				if (!now.Contains(key))
					ended.Add(key);
			touching = now;
			foreach (var (a, b, trigger) in ended)
			{
				Tell(a, b, trigger, "Exit");
				Tell(b, a, trigger, "Exit");
			}
			foreach (var (a, b, trigger) in started)
			{
				Tell(a, b, trigger, "Enter");
				Tell(b, a, trigger, "Enter");
			}
		}

		static int Depth(Transform t) { return t.parent != null ? Depth(t.parent) + 1 : 0; }

		static bool Under(Transform t, HashSet<Transform> moved)
		{
			for (Transform p = t.parent; p != null; p = p.parent)
				if (moved.Contains(p))
					return true;
			return false;
		}

		// A trigger message goes to the collider's object and to its body's object when that is
		// another; a collision message goes to the body's object (or the collider's when it has
		// no body), as in Unity, where a script on a child collider's object is not told.
		static void Tell(Collider self, Collider other, bool trigger, string phase)
		{
			if (self.destroyed)
				return;
			Rigidbody body = self.attachedRigidbody;
			if (trigger)
			{
				Messages.Send(self.gameObject, "OnTrigger" + phase, other, true);
				if (body != null && body.gameObject != self.gameObject)
					Messages.Send(body.gameObject, "OnTrigger" + phase, other, true);
			}
			else
				Messages.Send(body != null ? body.gameObject : self.gameObject, "OnCollision" + phase,
					new Collision(self, self.WorldBounds(), other, other.WorldBounds()), true);
		}

		static partial void ResetPhysics()
		{
			touching.Clear();
			Physics.colliders.Clear();
			Physics.bodies.Clear();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
		}
	}
}
