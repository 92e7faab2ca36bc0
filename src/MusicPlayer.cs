using UnityEngine;

// The menus' music on "/MusicPlayer": its AudioSource's clip in a loop, paused in levels and
// silent while the sound setting is off.
public class MusicPlayer : MonoBehaviour
{
	private bool paused;

	protected void Awake()
	{
		DontDestroyOnLoad(gameObject);
		AudioSource source = GetComponent<AudioSource>();
		source.loop = true;
		// RefreshState alone starts it, so it stays silent while the sound is off.
		source.playOnAwake = false;
	}

	protected void OnEnable()
	{
		RefreshState();
	}

	public void Play()
	{
		paused = false;
		RefreshState();
	}

	public void Pause()
	{
		paused = true;
		RefreshState();
	}

	public void RefreshState()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (!paused && GameManager.GetInstance().GetSoundOn())
		{
			if (!source.isPlaying)
			{
				source.Play();
			}
		}
		else
		{
			source.Pause();
		}
	}
}
