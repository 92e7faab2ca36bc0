/*
 * Fires copies of a projectile prefab, one per OnBomb call. Each copy is placed at the first
 * active dummy, which is then hidden, and blast effects and sound play. OnBomb reschedules itself
 * repeatCount times, repeatDelay apart. The first shot sets the game's slow-motion time scale and
 * notifies listeners; the last notifies completion and destroys the launcher after 5 s.
 */
using UnityEngine;

[AddComponentMenu("Objects/ProjectilLauncher")]
public class ProjectileLauncher : MonoBehaviour {
	public GameObject projectilePrefab;
	public GameObject[] projectileDummy;
	public ParticleSystem[] launchBlast;
	public AudioClip launchSound;
	
	public int repeatCount;
	public float repeatDelay;
	
	private int repeat;
	
	//launch listeners
	public GameObject[] launchListeners = new GameObject[0];
	
	GameObject projectile;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnBomb() {
		projectile = (GameObject)Instantiate(projectilePrefab, projectilePrefab.transform.position, projectilePrefab.transform.rotation);
		// Copies the prefab's world scale as the local scale, since the copy is created without a
		// parent.
		projectile.transform.localScale = projectilePrefab.transform.lossyScale;
		foreach (GameObject go in projectileDummy) {
			// Stops at the first active dummy, so each shot uses up one; once none are left, the
			// copy keeps the prefab's pose.
			if (go && go.activeSelf) {
				go.SetActive(false);
				projectile.transform.position = go.transform.position;
				projectile.transform.rotation = go.transform.rotation;
				break;
			}
		}
		projectile.SetActive(true);
		projectile.SendMessage("OnLaunch");
		
		foreach (ParticleSystem blast in launchBlast) {
			blast.Play();
		}
		
		if (launchSound) {
			AudioSource audsrc = GetComponent<AudioSource>();
			audsrc.PlayOneShot(launchSound);
		}
		if (repeat == 0) {
			Time.timeScale = GameManager.GetInstance().GetSlowMotion();
			foreach (GameObject go in launchListeners) {
				go.SendMessage("OnLaunchBegin", SendMessageOptions.DontRequireReceiver);			
			}
		}
		if (repeat < repeatCount) {
			repeat++;
			Invoke("OnBomb", repeatDelay);
		}
		// Checked only when no shot is left to schedule, so the last shot completes; the extra
		// increment stops any further round.
		else if (repeat == repeatCount) {
			repeat++;
			foreach (GameObject go in launchListeners) {
				go.SendMessage("OnLaunchComplete", SendMessageOptions.DontRequireReceiver);			
			}
			
			Destroy(gameObject, 5.0f);
		}
	}
}
