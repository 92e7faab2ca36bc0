/*
 * Spins this object about linkedRotationDirection, ramping up when switched on and damping down
 * when switched off, and sends the resulting angle to listeners as OnLinkedMotor each frame.
 * Touches start the On or Off coroutine, which manages start, loop and stop sounds on an audio
 * source created in Start. Rotation freezes while the Disassemble component reports disassembled
 * and not exploded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Objects/Motor")]
public class Motor : MonoBehaviour {
	public bool canOn = true;
	public bool on;

	//list of linked objects
	public GameObject[] motorListeners = new GameObject[0];
	
	//motor
	public float speed = 200.0f;
	public Vector3 linkedRotationDirection;
	
	public float damping = 0.1f;
	public float ramping = 10f;
	private float velocity = 0;
	
	public AudioClip motorOnSoundClip;
	public AudioClip motorSoundClip;
	public AudioClip motorOffSoundClip;
	private AudioSource motorAudioSrc;
	
	private Disassemble dis;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
		if (motorSoundClip) {
			GameObject go = new GameObject("Motor sound");
			motorAudioSrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			motorAudioSrc.playOnAwake = false;
			motorAudioSrc.loop = true;
			motorAudioSrc.clip = motorSoundClip;
			motorAudioSrc.rolloffMode = AudioRolloffMode.Linear;
		}
	}

	protected void Update() {
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled &&
			!dis.isExploded) {
			return;
		}
		
		if (on) {
			transform.Rotate(velocity * linkedRotationDirection * Time.deltaTime); 
			if (velocity < speed) {
				// Ramping scales with speed. With speed 200 and ramping 10, velocity gains 2000
				// per second and reaches full speed in 0.1 s; damping 0.1 loses 20 per second and
				// takes 10 s to stop.
				velocity += ramping * speed * Time.deltaTime;
				if (velocity > speed) velocity = speed;
			}
		} else {
			if (velocity > 0) {
				transform.Rotate(velocity * linkedRotationDirection * Time.deltaTime);
				velocity -= damping * speed * Time.deltaTime;
				if (velocity < 0) velocity = 0;
			}
		}
		
		foreach(GameObject go in motorListeners) {
			// The value sent is the dot of the local Euler angles with the direction, so for a
			// unit axis it is that axis's angle in degrees, from 0 up to 360.
			go.SendMessage("OnLinkedMotor", Vector3.Dot(transform.localEulerAngles, linkedRotationDirection), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void SetPitch(float pitch) {
		// motorAudioSrc exists only when Start found motorSoundClip set.
		motorAudioSrc.pitch = pitch;
	}

	public void OnLinkedTouch() {
		if (canOn) {
			if (!on) {
				print ("motor on");
				StartCoroutine(On());
			} else {
				print ("motor off");
				StartCoroutine(Off());
			}
		}
	}
	
	IEnumerator On() {
		if (canOn && !on) {
			on = true;
			//when started, play sounds
			if (motorAudioSrc) {
				if (motorOnSoundClip) {
					GameObject go = new GameObject("Motor On sound");
					AudioSource audiosrc = go.AddComponent<AudioSource>();
					go.transform.position = transform.position;
					audiosrc.playOnAwake = false;
					audiosrc.clip = motorOnSoundClip;
					audiosrc.rolloffMode = AudioRolloffMode.Linear;
					audiosrc.Play();
					yield return new WaitForSeconds(motorOnSoundClip.length);
					Destroy(go);
				} else {
					yield return new WaitForSeconds(0.25f);
				}
				// A touch off during the wait leaves the loop silent.
				if (on) motorAudioSrc.Play();
			}
		}
	}
	
	IEnumerator Off() {
		if (on) {
			on = false;
			//when stopped, stop sounds
			if (motorAudioSrc) {
				if (motorOffSoundClip) {
					motorAudioSrc.Pause();
					GameObject go = new GameObject("Motor Off sound");
					AudioSource audiosrc = go.AddComponent<AudioSource>();
					go.transform.position = transform.position;
					audiosrc.playOnAwake = false;
					audiosrc.clip = motorOffSoundClip;
					audiosrc.rolloffMode = AudioRolloffMode.Linear;
					audiosrc.Play();
					// The off clip plays at once, while the path without a clip pauses the loop
					// after 0.25 s unless the motor was switched back on.
					Destroy(go, motorOffSoundClip.length);
				} else {
					yield return new WaitForSeconds(0.25f);
					if (!on) motorAudioSrc.Pause();
				}
			}
		}
	}

	public void OnLinkedDisassemble(DisassembleState distate)
	{
		if (distate != DisassembleState.Assembled) {
			StartCoroutine(Off());
			canOn = false;
		}
	}
}
