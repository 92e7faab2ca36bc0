// Stand-in for the Unity engine's API (Unity is not on this machine): SpringJoint; its spring values are kept as data.
namespace UnityEngine
{
	public class SpringJoint : Joint
	{
		public float spring { get; set; } = 2f;
		public float damper { get; set; } = 0.2f;
		public float maxDistance { get; set; }
	}
}
