/*
 * Runs a water button. Touching it toggles a pump that runs for up to extractionTime seconds,
 * blinks the button texture and plays click and pump sounds, while the other buttons are disabled.
 * Water flows from the chosen portafilter target only while the pump is on and a lever is turned
 * past 5 degrees. Disassembling any object in prereqEspressos switches everything off and locks
 * the button.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Objects/WaterShot")]
public class WaterShot : MonoBehaviour {
	public float extractionTime = 18.0f;
	public Disassemble[] portafilterTargets;
	public Disassemble[] prereqEspressos;
	public string emitterName = "Water";
	public GameObject[] otherButtons;
	public Texture2D offButtons;
	public Texture2D onButtons;
	public AudioClip onSoundClip;
	public AudioClip pumpSoundClip;
	public AudioClip offSoundClip;
	
	/// <summary>
	/// Seconds the pump has run in the current cycle. It is reset to zero when a run ends.
	/// </summary>
	private float currentTime;
	private bool isOn;
	private bool shootWater;
	private bool canOn = true;
 	private Disassemble portafilterTarget;
	private AudioSource pumpAudioSrc;
	
	// Use this for initialization
	protected void Start () {
		if(pumpSoundClip) {
			GameObject go = new GameObject("Pump sound");
			pumpAudioSrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			pumpAudioSrc.playOnAwake = false;
			pumpAudioSrc.loop = true;
			pumpAudioSrc.clip = pumpSoundClip;
			pumpAudioSrc.rolloffMode = AudioRolloffMode.Linear;
			pumpAudioSrc.spatialBlend = 1.0f;
		}
	}
	
	public void OnTouch() {
		if(!canOn) {
			return;
		}
		isOn = !isOn;
		StartCoroutine(TurnOnOffPump());
		foreach(GameObject button in otherButtons) {
			// Turning on disables the other buttons, and turning off enables them again.
			button.SendMessage("OnButtonEnable", !isOn, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnButtonEnable(bool isEnable) {
		canOn = isEnable;
		GetComponent<Renderer>().materials[0].mainTexture = isEnable?onButtons:offButtons;
	}

	public void OnLinkedDisassemble() {
		foreach(Disassemble dis in prereqEspressos) {
			if(dis.GetDisassembled()) {
				isOn = false;
				shootWater = false;
				canOn = false;
				GetComponent<Renderer>().materials[0].mainTexture = offButtons;
				break;
			}
		}
		TurnOnOffWater();
		// A pump that is running already has its loop, which ends it.
		if(!isOn) StartCoroutine(TurnOnOffPump());
	}
	
	public void OnLinkedRotation(float angle) {
		if(!isOn) {
			return;
		}
		bool shoot;
		// The lever counts as open only above 5 degrees, and the water is switched only when that
		// state changes.
		if (angle > 5.0f)
		{
		    shoot = true;
		}
		else
		{
		    shoot = false;
		}

		if(shootWater != shoot) {
			shootWater = shoot;
			TurnOnOffWater();
		}
	}
	
	private void TurnOnOffWater() {
		foreach(Disassemble portTarget in portafilterTargets) {
			foreach(ParticleSystem particle in portTarget.GetComponentsInChildren<ParticleSystem>()) {
				if(particle.name == emitterName) {
					particle.Stop();
				}
			}
			// Chooses the first target whose next entry is disassembled, or the last target when
			// none is. With three targets and the second disassembled, target 0 is chosen.
			for(int i=0; i<portafilterTargets.Length; i++) {
				portafilterTarget = portafilterTargets[i];
				if(i<portafilterTargets.Length-1 && portafilterTargets[i+1].GetDisassembled()) {
					break;
				}
			}
		}
		// Every matching emitter was stopped above, so at most the chosen target plays.
		foreach(ParticleSystem particle in portafilterTarget.GetComponentsInChildren<ParticleSystem>()) {
			if(particle.name == emitterName) {
				if(isOn && shootWater) {
					particle.Play();
				} else {
					particle.Stop();
				}
			}
		}
	}
	
	private IEnumerator	TurnOnOffPump() {
		// When currentTime is above zero, as it is while another run is counting, this run waits
		// one frame first.
		if(currentTime > 0.0f) {
			yield return 0;
		}
		if(isOn && onSoundClip && pumpAudioSrc) {
			GameObject go = new GameObject("Button On sound");
			AudioSource audiosrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			audiosrc.playOnAwake = false;
			audiosrc.clip = onSoundClip;
			audiosrc.spatialBlend = 1.0f;
			audiosrc.Play();
			// The pump loop starts a quarter second after the click. The click object is destroyed
			// once its clip has finished.
			yield return new WaitForSeconds(0.25f);
			pumpAudioSrc.Play();
			Destroy(go, audiosrc.clip.length);
		}
		// Each pass blinks the texture off and on for one second and adds 1, so extractionTime 18
		// gives about 18 seconds. The loop ends early when the button is switched off or disabled.
		while(currentTime < extractionTime && isOn && canOn) {
			print("water shot: "+currentTime);
			GetComponent<Renderer>().materials[0].mainTexture = offButtons;
			yield return new WaitForSeconds(0.5f);
			GetComponent<Renderer>().materials[0].mainTexture = onButtons;
			yield return new WaitForSeconds(0.5f);
			currentTime++;
		}
		// Reaching the end always resets the state to off, even when the loop was cut short, and the
		// lever's water state with it. A pump that ran out its time turns off here, so the other
		// buttons are enabled again.
		currentTime = 0.0f;
		shootWater = false;
		if(isOn) {
			foreach(GameObject button in otherButtons) {
				button.SendMessage("OnButtonEnable", true, SendMessageOptions.DontRequireReceiver);
			}
		}
		isOn = false;
		TurnOnOffWater();
		if(!isOn && offSoundClip && pumpAudioSrc) {
			pumpAudioSrc.Pause();
			GameObject go = new GameObject("Button Off sound");
			AudioSource audiosrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			audiosrc.playOnAwake = false;
			audiosrc.spatialBlend = 1.0f;
			audiosrc.clip = offSoundClip;
			audiosrc.Play();
			Destroy(go, audiosrc.clip.length);
		}
	}
}
