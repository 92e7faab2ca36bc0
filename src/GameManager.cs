using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

// The level's parts, score, clock and records, and the settings; kept across scenes, and tagged so
// that LevelGUI.DestroyLevel keeps it too. Records and settings are kept in PlayerPrefs.
public class GameManager : MonoBehaviour
{
	public bool demoMode;

	private static GameManager instance;

	private int level;
	private string levelScene;
	private bool levelRunning;
	private bool recorded;
	private List<Disassemble> levelParts = new List<Disassemble>();
	private int parts;
	private int score;
	private bool timerOn;
	private float timerStart;
	private float timeCounted;

	public static GameManager GetInstance()
	{
		if (!instance)
		{
			instance = FindObjectOfType<GameManager>();
			if (!instance)
			{
				instance = new GameObject("GameManager") { tag = "DontDestroyOnLoad" }.AddComponent<GameManager>();
			}
			DontDestroyOnLoad(instance.gameObject);
		}
		return instance;
	}

	// Takes note of the level's parts still on, which alone score, and counts those that must come
	// off (all but the optional ones); starts the clock.
	public void OnLoadLevel(int level)
	{
		this.level = level;
		levelScene = SceneManager.GetActiveScene().name;
		levelRunning = true;
		levelParts.Clear();
		parts = 0;
		score = 0;
		foreach (Disassemble part in FindObjectsOfType<Disassemble>())
		{
			if (!part.GetDisassembled() && !part.GetAssembleCounted())
			{
				levelParts.Add(part);
				if (!part.isOptional)
				{
					part.SetAssembleCounted();
					parts++;
				}
			}
		}
		// A level with nothing to take off has nothing to record.
		recorded = parts == 0;
		timerOn = false;
		timeCounted = 0;
		EnableTimer(true);
	}

	// Parts that go after this (the level's objects being destroyed) no longer count.
	public void OnDestroyLevel()
	{
		EnableTimer(false);
		levelRunning = false;
	}

	public void OnDisassemble(Disassemble part)
	{
		part.SetDisassembleCounted();
		// Parts placed later (tools, weapons) and the level's parts after its end don't count.
		if (!levelRunning || parts == 0 || !levelParts.Remove(part))
		{
			return;
		}
		if (part.isScoring)
		{
			score += PartScore(part);
		}
		if (part.GetAssembleCounted())
		{
			parts--;
			if (parts == 0)
			{
				EnableTimer(false);
			}
		}
	}

	// The records are written a frame after the last part comes off, in the level's scene. A scene
	// load that destroys a level's remaining parts is followed by the next level's OnLoadLevel
	// before that, or leaves the level's scene, so it never counts as completing the level.
	protected void Update()
	{
		if (levelRunning && parts == 0 && !recorded && SceneManager.GetActiveScene().name == levelScene)
		{
			recorded = true;
			bool completedBefore = HasLevelBeenCompleted();
			if (!completedBefore || Seconds() < PlayerPrefs.GetInt(LevelKey("BestTime")))
			{
				PlayerPrefs.SetInt(LevelKey("BestTime"), Seconds());
			}
			if (!completedBefore || score > GetHiScore())
			{
				PlayerPrefs.SetInt(LevelKey("HiScore"), score);
			}
			PlayerPrefs.SetInt(LevelKey("Completed"), 1);
			PlayerPrefs.Save();
		}
	}

	// Bigger and more complex parts score more: 10 points, and 10 for each unit of size of each of
	// the part's colliders.
	private int PartScore(Disassemble part)
	{
		float size = 0;
		foreach (Collider collider in part.GetComponentsInChildren<Collider>())
		{
			size += collider.bounds.size.magnitude;
		}
		return 10 + Mathf.RoundToInt(10 * size);
	}

	public int GetParts()
	{
		return parts;
	}

	public int GetScore()
	{
		return score;
	}

	public int GetHiScore()
	{
		return PlayerPrefs.GetInt(LevelKey("HiScore"));
	}

	// The clock runs while the level does, and stops with its last part.
	public void EnableTimer(bool on)
	{
		if (on == timerOn || (on && (!levelRunning || parts == 0)))
		{
			return;
		}
		if (timerOn)
		{
			timeCounted += Time.time - timerStart;
		}
		timerStart = Time.time;
		timerOn = on;
	}

	private int Seconds()
	{
		return (int)(timeCounted + (timerOn ? Time.time - timerStart : 0));
	}

	private static string TimeString(int seconds)
	{
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}

	public string GetTimeString()
	{
		return TimeString(Seconds());
	}

	// The clock has stopped at the end, so this is the time the level took.
	public string GetEndTimeString()
	{
		return TimeString(Seconds());
	}

	public string GetBestTimeString()
	{
		return TimeString(PlayerPrefs.GetInt(LevelKey("BestTime")));
	}

	public bool HasLevelBeenCompleted()
	{
		return PlayerPrefs.GetInt(LevelKey("Completed")) == 1;
	}

	private string LevelKey(string name)
	{
		return "Level" + level + name;
	}

	public bool GetDemoMode()
	{
		return demoMode;
	}

	private static void Save(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public float GetSlowMotion()
	{
		return PlayerPrefs.GetFloat("SlowMotion", 0.25f);
	}

	public void SetSlowMotion(float scale)
	{
		PlayerPrefs.SetFloat("SlowMotion", scale);
		PlayerPrefs.Save();
	}

	public bool GetSoundOn()
	{
		return PlayerPrefs.GetInt("SoundOn", 1) == 1;
	}

	public void SetSoundOn(bool on)
	{
		Save("SoundOn", on ? 1 : 0);
	}

	public bool GetGuideDots3D()
	{
		return PlayerPrefs.GetInt("GuideDots3D", 1) == 1;
	}

	public void SetGuideDots3D(bool on)
	{
		Save("GuideDots3D", on ? 1 : 0);
	}

	public bool GetShowCameraLookHelp()
	{
		return PlayerPrefs.GetInt("ShowCameraLookHelp", 1) == 1;
	}

	public void SetShowCameraLookHelp(bool on)
	{
		Save("ShowCameraLookHelp", on ? 1 : 0);
	}

	public bool GetFocusOnSelected()
	{
		return PlayerPrefs.GetInt("FocusOnSelected", 1) == 1;
	}

	public void SetFocusOnSelected(bool on)
	{
		Save("FocusOnSelected", on ? 1 : 0);
	}

	// 0 wiggle, 1 cross-eye, 2 parallel, 3 side by side, 4 VR.
	public int GetViewingMode3D()
	{
		return PlayerPrefs.GetInt("ViewingMode3D", 0);
	}

	public void SetViewingMode3D(int mode)
	{
		Save("ViewingMode3D", mode);
	}

	// 0 low … 3 ultra (HardwareDetect's indices).
	public int GetGraphicsQuality()
	{
		return PlayerPrefs.GetInt("GraphicsQuality", HardwareDetect.BeautifulIndex);
	}

	public void SetGraphicsQuality(int quality)
	{
		Save("GraphicsQuality", quality);
	}
}
