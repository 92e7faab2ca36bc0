// Stand-in for the Unity engine's API (Unity is not on this machine): ParticleSystem, on or off (no particles); Play and
// Stop also reach the systems under it, as Unity's do.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				p.playing = true;
		}

		public void Stop()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				p.playing = false;
		}
	}
}
