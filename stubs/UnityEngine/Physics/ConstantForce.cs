// Stand-in for the Unity engine's API (Unity is not on this machine): ConstantForce, forces its Rigidbody takes each fixed
// step while it is enabled.
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		public Vector3 force { get; set; }
		public Vector3 relativeForce { get; set; }
		public Vector3 torque { get; set; }
		public Vector3 relativeTorque { get; set; }

		internal void Apply(Rigidbody body)
		{
			body.AddForce(force);
			body.AddRelativeForce(relativeForce);
			body.AddTorque(torque);
			body.AddRelativeTorque(relativeTorque);
		}
	}
}
