/*
 * Once a linked rotation reaches 90 degrees in either direction, lets the door and back panel be
 * disassembled and plays the open sound once; played stays set, so later rotations never replay
 * it.
 */
using UnityEngine;

[AddComponentMenu("Objects/Safe Door")]
public class SafeDoor : MonoBehaviour {
	public AudioClip doorOpenSound;
	public bool played;
	
	public Disassemble door;
	public Disassemble backPanel;
	
	public void OnLinkedRotation(float angle) {
		if (Mathf.Abs(angle) >= 90) {
			print ("door open");
			if (door) {
				// backPanel is unlocked only when door is set.
				door.canDisassemble = true;
				backPanel.canDisassemble = true;
			}
			
			if (!played) {
				//play sound
				played = true;
				if (doorOpenSound) {
					GameObject go = new GameObject("Door open sound");
					AudioSource audiosrc = go.AddComponent<AudioSource>();
					go.transform.position = transform.position;
					audiosrc.playOnAwake = false;
					audiosrc.clip = doorOpenSound;
					audiosrc.rolloffMode = AudioRolloffMode.Linear;
					audiosrc.spatialBlend = 1.0f;
					audiosrc.Play();
					Destroy(go, doorOpenSound.length);
				}
			}
		}
	}
}
