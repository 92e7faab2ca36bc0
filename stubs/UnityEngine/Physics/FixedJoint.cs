// Stand-in for the Unity engine's API (Unity is not on this machine): FixedJoint, for scenes whose parts are joined.
namespace UnityEngine
{
	public class FixedJoint : Joint
	{
	}
}
