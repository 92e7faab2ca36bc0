// Stand-in for the Unity engine's API (Unity is not on this machine): MeshCollider, seen as a unit box scaled by its transform.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
	}
}
