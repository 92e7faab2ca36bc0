// Stand-in for the Unity engine's API (Unity is not on this machine): BoxCollider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}
}
