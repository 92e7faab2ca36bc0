// Stand-in for the Unity engine's API (Unity is not on this machine): the legacy ParticleEmitter, which keeps whether it emits.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
