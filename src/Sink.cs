/*
 * Simulates the water level in a sink. The level rises when the tap is on and falls when the
 * stopper is out. The level is tracked in `volume` and shown by sliding the `liquid` object
 * vertically by the same amount. `OnTapOnOff` and `OnLinkedMovement` set the two inputs, and
 * `FixedUpdate` applies them every physics step. `FillSink` also switches the ripple and drain
 * effects and reports changes to `sinkListeners` through `OnSinkEmpty` and `OnSinkVolume`
 * messages. Tipping the sink over or breaking it empties it at once through `WaterSplash`.
 */
using UnityEngine;

[AddComponentMenu("Objects/Sink")]
public class Sink : MonoBehaviour {
	/// <summary>
	/// Each listener receives `OnSinkEmpty` and `OnSinkVolume` messages; a listener without those
	/// methods is ignored because of `DontRequireReceiver`.
	/// </summary>
	public GameObject[] sinkListeners = new GameObject[0];
	public GameObject liquid;
	public float maxVolume = 0.5f;
	public float fillRate = 0.0005f;
	public float drainRate = 0.001f;
	public Vector3 cupUpAxis;
	public ParticleEmitter liquidSplash;
	public ParticleSystem liquidSplashSystem;
	public AudioClip splashSoundClip;
    public GameObject waterRipple;
    public GameObject waterDrain;
    public float rippleMin = 0.02f;
    public float rippleMax = 0.5f;

    /// <summary>
    /// True while the drain is plugged; `FillSink` subtracts `drainRate` only when this is false.
    /// </summary>
    private bool stopperOn = true;
	/// <summary>
	/// The liquid's local position at zero volume; refilling after a splash starts again from here.
	/// </summary>
	private Vector3 emptyLiquidPosition;
	private bool tapOn;
	private bool sinkBroken;
    /// <summary>
    /// Target for the water distortion strength: `rippleMin` while the level is steady, `rippleMax`
    /// while it is changing.
    /// </summary>
    private float rippleTo;
	public float minVolume;
	public float volume;

	// Use this for initialization
	protected void Start () {
		// The liquid is assumed to start raised by the inspector's initial `volume`, so
		// subtracting it gives the empty position. For example, a local y of 0.3 with `volume` 0.1
		// gives an empty y of 0.2.
		emptyLiquidPosition = liquid.transform.localPosition - new Vector3(0, volume, 0);
	}

	public void OnExplode() {
		OnBreak();
	}

	/// <summary>
	/// Once broken, `FillSink` stops changing the level, so the sink cannot fill again.
	/// </summary>
	public void OnBreak() {
		sinkBroken = true;

		// splash ahead of time
		if (volume > 0) {
			WaterSplash();
		}
	}

	/// <summary>
	/// Any linked movement beyond 0.01 counts as the stopper being pulled; anything less puts it
	/// back.
	/// </summary>
	public void OnLinkedMovement(float distance) {
		if (distance > 0.01) {
			if (stopperOn) {
				stopperOn = false;
			}
		} else {
			if (!stopperOn) {
				stopperOn = true;
			}
		}
	}

	public void OnTapOnOff(bool on) {
		tapOn = on;
	}

	// FixedUpdate is called once per physics step
	protected void FixedUpdate () {
		// Filling runs before the spill check, so a step that tips the sink still adds its water
		// before everything splashes out.
		FillSink();
		RippleWater();

		// check if cup is up side down
		if (volume > 0 && Vector3.Dot(transform.TransformDirection(cupUpAxis), Vector3.down) > 0) {
			// A positive dot product means the transformed up axis points more than 90 degrees
			// away from world up, so any water pours out.
			WaterSplash();
		}
	}

	/// <summary>
	/// Spawns whichever splash effects are assigned, resets the liquid to empty, plays a one-off
	/// sound and notifies listeners that the sink is empty.
	/// </summary>
	private void WaterSplash() {
		if (liquidSplash) {
			ParticleEmitter splash = (ParticleEmitter) Instantiate(liquidSplash, liquidSplash.transform.position, liquidSplash.transform.rotation);
			splash.emit = true;
		}
		if (liquidSplashSystem) {
            ParticleSystem splash = (ParticleSystem)Instantiate(liquidSplashSystem, liquidSplashSystem.transform.position, liquidSplashSystem.transform.rotation);
            splash.Play();
		}

		// The liquid object is hidden and moved back to its empty position, so the next fill in
		// `FillSink` re-shows it and rises from zero.
		liquid.SetActive(false);
		liquid.transform.localPosition = emptyLiquidPosition;
		volume = 0;

		// play splash sound clip
		if (splashSoundClip) {
			GameObject splashSound = new GameObject("Splash sound");
			AudioSource splashSource = splashSound.AddComponent<AudioSource>();
			splashSound.transform.position = transform.position; 
			splashSource.playOnAwake = false;
			splashSource.clip = splashSoundClip;
			splashSource.rolloffMode = AudioRolloffMode.Linear;
			splashSource.Play();
			// The temporary sound object is destroyed once the clip has finished playing.
			Destroy(splashSound, splashSource.clip.length);
		}

		foreach (GameObject go in sinkListeners) {
			go.SendMessage("OnSinkEmpty", true, SendMessageOptions.DontRequireReceiver);
		}
	}

    /// <summary>
    /// Eases the y component of the water material's `_DistortParams` toward `rippleTo` at 0.05 per
    /// second. Because it edits `sharedMaterial`, every renderer using that material is affected.
    /// </summary>
    private void RippleWater() {
        UnityStandardAssets.Water.WaterBase waterBase = liquid.GetComponent<UnityStandardAssets.Water.WaterBase>();
        if (waterBase) {
            Vector4 distort = waterBase.sharedMaterial.GetVector("_DistortParams");
            distort.y = Mathf.MoveTowards(distort.y, rippleTo, 0.05f * Time.deltaTime);
            waterBase.sharedMaterial.SetVector("_DistortParams", distort);
        }
    }

	/// <summary>
	/// Computes the net change per step. With the defaults, tap on and stopper in gives +0.0005,
	/// stopper out alone gives −0.001, and both together give −0.0005, so the sink drains.
	/// </summary>
	private void FillSink() {
		float volumeChange = 0;

		if (tapOn) {
			volumeChange += fillRate;
		}
		if (!stopperOn) {
			volumeChange -= drainRate;
		}
        // A steady level also switches off the ripple and drain objects below, even when the sink
        // is broken.
        rippleTo = volumeChange == 0 ? rippleMin : rippleMax;
		
		if (volumeChange == 0) {
            if (waterRipple) {
				waterRipple.SetActive(false);
			}
            if (waterDrain) {
				waterDrain.SetActive(false);
			}
			return;
		} else if (sinkBroken) {
			// When the sink is broken, the level and the effect objects are left unchanged.
			return;
		}

		// show water
		if (volumeChange > 0 && !liquid.activeSelf) {
			// The first rising step after the sink is empty shows the water and tells listeners
			// the sink is no longer empty.
			liquid.SetActive(true);

			foreach (GameObject go in sinkListeners) {
				go.SendMessage("OnSinkEmpty", false, SendMessageOptions.DontRequireReceiver);
			}
		}
		if (volumeChange > 0) {
            if (waterRipple && !waterRipple.activeSelf) {
				waterRipple.SetActive(true);
			}
            if (waterDrain && waterDrain.activeSelf) {
				waterDrain.SetActive(false);
			}
		}

		// hide water
		if (volumeChange < 0 && volume <= 0.001f) {
			// Near empty while draining, the water is hidden once and the step returns without
			// changing `volume`, so it can stay at a small positive value up to 0.001.
			if (liquid.activeSelf) {
				liquid.SetActive(false);

				foreach (GameObject go in sinkListeners) {
					go.SendMessage("OnSinkEmpty", true, SendMessageOptions.DontRequireReceiver);
				}
			}
			return;
		}
		if (volumeChange < 0) {
            if (waterRipple && waterRipple.activeSelf) {
				waterRipple.SetActive(false);
			}
            if (waterDrain && !waterDrain.activeSelf) {
				waterDrain.SetActive(true);
			}
		}

		// keep within bounds
		if (volumeChange > 0 && volume > maxVolume) {
			// The bounds are checked before the step is added, so the level can pass a bound by
			// one step. For example, 0.4998 plus 0.0005 gives 0.5003, after which filling stops.
			return;
		} else if (volumeChange < 0 && volume < minVolume) {
			return;
		}

		// The translation uses the same units as `volume`, which keeps the liquid's offset from
		// `emptyLiquidPosition` equal to the volume.
		liquid.transform.Translate(0, volumeChange, 0); // just adjust it
		volume += volumeChange;

		// Listeners receive the new volume only on steps that actually changed it.
		foreach (GameObject go in sinkListeners) {
			go.SendMessage("OnSinkVolume", volume, SendMessageOptions.DontRequireReceiver);
		}
	}
}
