/*
 * Makes each object with this component one key. A touch appends the key's myNumber to a
 * combination that all keys share through a static field, keeps only the last digitLimit
 * characters, shows the result on the screen text and beeps. Disassembly disables the key, can
 * clear the screen, and is passed on to listeners.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Objects/Phone Keypad")]
public class PhoneKeypad : MonoBehaviour {
	public TextMesh screenText;
	public string myNumber;
	public int digitLimit = 8;
	public bool canOn = true;
	public GameObject[] listeners = new GameObject[0];
	
	public AudioClip beepSoundClip;
	public bool clearScreenOnDisassemble;
	
	private static string currentCombination;
	
	private Disassemble dis;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
	}
	
	public void OnTouch() {
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			return;
		}
		
		if (!canOn) return;
		
		currentCombination += myNumber;
		if (currentCombination.Length > digitLimit) {
			// Drops the oldest characters: with digitLimit 8 and a 9-character string, the first
			// character is removed.
			currentCombination = currentCombination.Remove(0, currentCombination.Length - digitLimit);
		}
		print ("currentCombination: " + currentCombination);		
		if (screenText) screenText.text = currentCombination;
		
		if (beepSoundClip) {
			GameObject go = new GameObject("Beep sound");
			AudioSource audiosrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			audiosrc.playOnAwake = false;
			audiosrc.clip = beepSoundClip;
			audiosrc.spatialBlend = 1.0f;
			audiosrc.Play();
			Destroy(go, beepSoundClip.length);
		}
	}

	public void OnLinkedDisassemble(DisassembleState distate) 
	{
		if (distate != DisassembleState.Assembled) {
			canOn = false;
			if (clearScreenOnDisassemble && screenText) screenText.text = string.Empty;
			
			foreach (GameObject listener in listeners)
			{
				listener.SendMessage("OnLinkedDisassemble", distate, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
