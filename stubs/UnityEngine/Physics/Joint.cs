// Stand-in for the Unity engine's API (Unity is not on this machine): Joint, the link between two bodies; its values are
// kept as data (bodies are not held together).
namespace UnityEngine
{
	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 anchor { get; set; }
	}
}
