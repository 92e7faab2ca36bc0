using UnityEngine;


public class AchievementManager : MonoBehaviour
{
	private bool m_bRequestedStats;
	private bool m_bStatsValid;
	private bool m_bStoreStats;
	private int totalScrewsCount;
	private int totalPartsCount;
	private int totalBombCount;
	protected System.Collections.Generic.Dictionary<string, Leaderboard> leaderboards = new System.Collections.Generic.Dictionary<string, Leaderboard>();

	private static AchievementManager s_instance;
	public static AchievementManager Instance
	{
		get
		{
			// A reference to a missing instance makes a new object each time; Awake then registers
			// it and keeps it between scenes.
			return s_instance ?? new GameObject(typeof(AchievementManager).Name).AddComponent<AchievementManager>();
		}
	}

	
	// Always refer to the Instance, never the constructors.
	private void Awake()
	{
		// Ensure we have only one instance.
		if (s_instance != null) {
			// A second copy destroys itself so only the first stays registered.
			Destroy(gameObject);
			return;
		}

		// Make sure we stay between levels.
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void OnEnable()
	{
		// Make sure that we are the only survivor.
		if (s_instance == null) {
			s_instance = this;
		}

		m_bRequestedStats = false;
		m_bStatsValid = false;
	}

	private void OnDestroy()
	{
		// Make sure that we are the only survivor.
		if (s_instance != this) {
			return;
		}

		// Not initialized.
		s_instance = null;
	}

	public void RequestStats()
	{
		m_bRequestedStats = false;
	}

	public void ResetAllStats()
	{

	}

	public void IncrementStat(string statName, int incValue) {
		// Stats are counted only after m_bStatsValid is set; OnEnable clears it, and nothing shown
		// here sets it again.
		if (!m_bStatsValid) return;

		if (statName == "screw") {
			totalScrewsCount+=incValue;
		}
		if (statName == "part") {
			totalPartsCount+=incValue;
		}
		if (statName == "bomb") {
			totalBombCount+=incValue;
		}
		m_bStoreStats = true;
	}

	public void UnlockAchievement(string achName) {
		print("Achievement unlocked: "+achName);
		m_bStoreStats = true;
	}
	
	public void UpdateLeaderboard(string boardName, int score) {
	}
	
	protected class Leaderboard
	{
		public string name;
		public int score;
		public bool valid;		

		public Leaderboard(string name, int score) {
			this.name = name;
			this.score = score;
		}
	}
	
	private void Start()
	{
	}

	void Update()
	{
	}
}
