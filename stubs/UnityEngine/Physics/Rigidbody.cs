// Stand-in for the Unity engine's API (Unity is not on this machine): Rigidbody. It keeps its values; each fixed step a
// body that is neither kinematic nor asleep takes the forces added since the last step, gravity and drag, and moves by
// its velocity and turns by its angular velocity (no collision response).
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		const float SleepEnergy = 0.005f;
		const int SleepSteps = 20;
		const float MaxAngularVelocity = 7f;

		Vector3 velocityValue, angularVelocityValue;
		bool isKinematicValue;
		// Velocity changes from forces added since the last step.
		[NonSerialized] Vector3 pendingVelocity, pendingAngular;
		[NonSerialized] bool sleeping;
		[NonSerialized] int slowSteps;

		public Rigidbody() { Physics.bodies.Add(this); }

		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public RigidbodyInterpolation interpolation { get; set; }
		public CollisionDetectionMode collisionDetectionMode { get; set; }
		public Vector3 centerOfMass { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; WakeUp(); } }
		public Vector3 angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; WakeUp(); } }
		public bool isKinematic { get { return isKinematicValue; } set { isKinematicValue = value; WakeUp(); } }

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}

		public bool IsSleeping() { return sleeping; }
		public void WakeUp()
		{
			sleeping = false;
			slowSteps = 0;
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			pendingVelocity += Change(force, mode);
			WakeUp();
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

		// Turning: the body's inertia is taken as its mass about every axis.
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			pendingAngular += Change(torque, mode);
			WakeUp();
		}

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

		// Pushes the body away from the explosion (whose apparent centre lies upwardsModifier below
		// it), falling off linearly to nothing at radius; a radius of 0 reaches any distance.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 at = transform.position + transform.rotation * centerOfMass;
			float distance = Vector3.Distance(at, explosionPosition);
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			Vector3 direction = (at - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(direction * (explosionForce * scale), mode);
		}

		Vector3 Change(Vector3 v, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}

		// Takes the step's forces, gravity and drag into the velocities; true when the body is
		// not kinematic, so moves by itself.
		internal bool Integrate(float dt)
		{
			foreach (ConstantForce cf in GetComponents<ConstantForce>())
				if (cf.enabled)
					cf.Apply(this);
			if (!isKinematicValue && !sleeping)
			{
				Vector3 v = velocityValue + pendingVelocity;
				if (useGravity)
					v += Physics.gravity * dt;
				v *= 1f / (1f + drag * dt);
				Vector3 w = (angularVelocityValue + pendingAngular) * (1f / (1f + angularDrag * dt));
				if (w.magnitude > MaxAngularVelocity)
					w = w.normalized * MaxAngularVelocity;
				for (int i = 0; i < 3; i++)
				{
					if ((constraints & (RigidbodyConstraints)((int)RigidbodyConstraints.FreezePositionX << i)) != 0)
						v[i] = 0f;
					if ((constraints & (RigidbodyConstraints)((int)RigidbodyConstraints.FreezeRotationX << i)) != 0)
						w[i] = 0f;
				}
				velocityValue = v;
				angularVelocityValue = w;
			}
			// It falls asleep once it has moved slowly, unpushed, for SleepSteps steps.
			bool slow = pendingVelocity.sqrMagnitude == 0f && pendingAngular.sqrMagnitude == 0f
				&& 0.5f * (velocityValue.sqrMagnitude + angularVelocityValue.sqrMagnitude) < SleepEnergy;
			pendingVelocity = pendingAngular = Vector3.zero;
			slowSteps = slow ? slowSteps + 1 : 0;
			if (slowSteps >= SleepSteps)
			{
				sleeping = true;
				velocityValue = angularVelocityValue = Vector3.zero;
			}
			return !isKinematicValue;
		}

		// Places the body where its velocities take it from where it was at the step's start.
		internal void Move(Vector3 position, Quaternion rotation, float dt)
		{
			transform.position = position + velocityValue * dt;
			Vector3 w = angularVelocityValue;
			transform.rotation = w.sqrMagnitude > 0f ? Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rotation : rotation;
		}

		internal override void OnDestroyInternal() { Physics.bodies.Remove(this); }
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112,
		FreezeAll = 126
	}
}
