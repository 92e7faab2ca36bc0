// Stand-in for the Unity engine's API (Unity is not on this machine): AudioSource, which records its play state (nothing
// is heard): a sound plays until its clip's length has passed in unscaled time, or for ever when it loops.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float startedAt;
		[NonSerialized] float pausedAt;
		[NonSerialized] float oneShotsEnd;

		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public bool isPlaying
		{
			get
			{
				bool main = playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);
				return main || Time.unscaledTime < oneShotsEnd;
			}
		}

		internal override void OnEnableInternal()
		{
			if (playOnAwake)
				Play();
		}

		internal override void OnDisableInternal() { Stop(); }

		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			startedAt = Time.unscaledTime - (paused ? pausedAt - startedAt : 0f);
			playing = clip != null;
			paused = false;
		}

		public void Pause()
		{
			if (!playing || !isPlaying)
				return;
			pausedAt = Time.unscaledTime;
			playing = false;
			paused = true;
		}

		public void Stop()
		{
			playing = paused = false;
			oneShotsEnd = 0f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (isActiveAndEnabled && clip != null)
				oneShotsEnd = Math.Max(oneShotsEnd, Time.unscaledTime + clip.length);
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
}
