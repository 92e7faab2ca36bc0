/*
 * Simulates a cup filling with liquid. While it is switched on and held upright (and, if a target
 * collider is set, overlapping it), each physics step raises and optionally stretches the liquid
 * object and adds to volume. Tipping the cup over while it holds any volume spawns splash effects
 * and sound, hides the liquid and restores the starting position and scale. Start must record that
 * starting transform before the first spill.
 */
using UnityEngine;

[AddComponentMenu("Objects/Liquid")]
public class Liquid : MonoBehaviour {
	public GameObject liquid;
	public bool canOn = true;
	public GameObject[] liquidListeners = new GameObject[0];
	public ParticleEmitter liquidSplash;
	public ParticleSystem liquidSplashSystem;
	public AudioClip splashSoundClip;
	
	public GameObject targetCollider;
	
	public Vector3 cupUpAxis = Vector3.up;
	
	public float maxVolume, minVolume;
	public float fillRate, scaleRate;
	public float volume = 0.485f;
	
	private Vector3 oriLiquidPosition, oriLiquidScale;
	private bool isOn = false;
	
	protected void Start() {
		if (liquid) {	
			oriLiquidPosition = liquid.transform.localPosition;
			oriLiquidScale = liquid.transform.localScale;
		}
	}
	
	protected void FixedUpdate() {
		if (isOn) {
			if (targetCollider) {
				// Filling needs both a bounds overlap with the target and the cup's up axis, taken
				// into world space, pointing above the horizontal.
				if (targetCollider.GetComponent<Collider>().bounds.Intersects(GetComponent<Collider>().bounds) &&
					Vector3.Dot(transform.TransformDirection(cupUpAxis),Vector3.up) > 0/*orientation of target and cup*/) {
					FillCup();
				}
			} else {
				if (Vector3.Dot(transform.TransformDirection(cupUpAxis),Vector3.up) > 0/*orientation of target and cup*/) {
					FillCup();
				}
			}
		}
		
		//inverse: liquidtarget transform.up = cup transform.down
		if (liquid && volume > 0 && Vector3.Dot(transform.TransformDirection(cupUpAxis), Vector3.down) > 0/*orientation of target and cup*/) {
			if (liquidSplash) {
				ParticleEmitter splash = ((ParticleEmitter)Instantiate(liquidSplash, liquidSplash.transform.position, liquidSplash.transform.rotation));
				splash.emit = true;
				splash.transform.parent = transform;
			}
			if (liquidSplashSystem) {
				ParticleSystem splash = ((ParticleSystem)Instantiate(liquidSplashSystem, liquidSplashSystem.transform.position, liquidSplashSystem.transform.rotation));
				splash.gameObject.SetActive(true);
				splash.Play();
			}
			
			UnityStandardAssets.Water.WaterTile[] watertile = liquid.GetComponentsInChildren<UnityStandardAssets.Water.WaterTile>();
			foreach (UnityStandardAssets.Water.WaterTile t in watertile) {
				t.gameObject.GetComponent<Renderer>().enabled = false;
			}
			liquid.GetComponent<Renderer>().enabled = false;
			liquid.transform.localPosition = oriLiquidPosition;
			liquid.transform.localScale = oriLiquidScale;
			
			// Zeroing volume makes the spill happen once per tip-over; it cannot repeat until
			// FillCup adds volume again.
			volume = 0;
			
			if (splashSoundClip) {
				GameObject go = new GameObject("Splash sound");
				AudioSource audiosrc = go.AddComponent<AudioSource>();
				go.transform.position = transform.position;
				audiosrc.playOnAwake = false;
				audiosrc.clip = splashSoundClip;
				audiosrc.rolloffMode = AudioRolloffMode.Linear;
				audiosrc.spatialBlend = 1.0f;
				audiosrc.Play();
				Destroy(go, audiosrc.clip.length);
			}
		}
	}
	
	public void OnLinkedTouch(bool onState) {
		if (!canOn) return;
		isOn = onState;
	}
	
	void FillCup() {
		//don't overfill
		if (volume > maxVolume) {
			return;
		}
		
		// Below minVolume nothing is added and the liquid stays hidden. Volume only grows past
		// this check, so if minVolume is above 0, a cup reset to 0 by a spill never refills.
		if (volume < minVolume) {
			UnityStandardAssets.Water.WaterTile[] watertile = liquid.GetComponentsInChildren<UnityStandardAssets.Water.WaterTile>();
			foreach (UnityStandardAssets.Water.WaterTile t in watertile) {
				t.gameObject.GetComponent<Renderer>().enabled = false;
			}
			
			if ( liquid.GetComponent<Renderer>().enabled ) liquid.GetComponent<Renderer>().enabled = false;
			return;
		}
		
		UnityStandardAssets.Water.WaterTile[] shownTiles = liquid.GetComponentsInChildren<UnityStandardAssets.Water.WaterTile>();
		foreach (UnityStandardAssets.Water.WaterTile t in shownTiles) {
			t.gameObject.GetComponent<Renderer>().enabled = true;
		}
		if (!liquid.GetComponent<Renderer>().enabled) liquid.GetComponent<Renderer>().enabled = true;
		// Each step moves the liquid up by fillRate on its local axes and adds scaleRate to its
		// height, and both count toward volume. Example: fillRate 0.01 and scaleRate 0.005 add
		// 0.015 per step, so from 0.485 a maxVolume of 0.6 is passed after 8 steps.
		liquid.transform.Translate(0, fillRate, 0);
		volume += fillRate;
		if (Mathf.Abs(scaleRate) > 0) {
			liquid.transform.localScale += new Vector3(0, scaleRate, 0);
			volume += scaleRate;
		}
		
		// Reached only when negative rates drop volume below minVolume; listeners are then told
		// they are disassembled.
		if (volume < minVolume) {
			foreach (GameObject g in liquidListeners)
			{
				g.SendMessage("OnLinkedDisassemble", DisassembleState.Disassembled, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
