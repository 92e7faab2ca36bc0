// Stand-in for the Unity engine's API (Unity is not on this machine): Light, which keeps its values (nothing is lit).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}
}
