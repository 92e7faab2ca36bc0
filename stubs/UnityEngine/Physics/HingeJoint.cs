// Stand-in for the Unity engine's API (Unity is not on this machine): HingeJoint, for scenes whose parts are hinged.
namespace UnityEngine
{
	public class HingeJoint : Joint
	{
	}
}
