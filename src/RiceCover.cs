/*
 * Opens and closes a lid. A linked touch while it is closed rotates it open and lets its
 * Disassemble component be removed by a required 90 degree turn about x; rotation reports then
 * close it again. initialOpen blocks closing until the reported angle first exceeds
 * closeThreshold, so an angle of 0 right after opening does not shut the lid.
 */
using UnityEngine;

[AddComponentMenu("Objects/RiceCover")]
public class RiceCover : MonoBehaviour {
	public float closeThreshold;
	public Vector3 closeRotate;
	public ButtonSwitch buttonSwitch;
	public AudioClip onSoundClip;
	public AudioClip offSoundClip;
	
	public Vector3 offRotate;
	public Vector3 onRotate;
	
	public bool isClosed = true;
	
	bool initialOpen;
	
	private Disassemble dis;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
	}
	
	public void OnLinkedTouch(bool isOn) {
		if (isClosed && isOn) {
			RiceCoverOpen();
		}
	}
	
	public void RiceCoverOpen() {
		dis.canDisassemble = true;
		
		dis.rotationDirection = new Vector3(1,0,0);
		dis.rotationAngle = 90.0f;
		dis.rotationMandatory = true;
		
		transform.Rotate(onRotate);
		isClosed = false;
		initialOpen = true;
		PlaySound(true);
	}
	
	public void RiceCoverClose() {
		dis.canDisassemble = false;
		
		dis.rotationDirection = Vector3.zero;
		dis.rotationAngle = 0;
		dis.rotationMandatory = false;
		
		transform.Rotate(offRotate);
		isClosed = true;
		PlaySound(false);
	}
	
	void PlaySound(bool isOn) {
		// Plays nothing unless both clips are set.
		if (onSoundClip && offSoundClip) {
			GameObject go = new GameObject("Button sound");
			AudioSource audiosrc = go.AddComponent<AudioSource>();
			go.transform.position = transform.position;
			audiosrc.playOnAwake = false;
			audiosrc.spatialBlend = 1.0f;
			if (isOn) audiosrc.clip = onSoundClip;
			else  audiosrc.clip = offSoundClip;
			audiosrc.Play();
			Destroy(go, audiosrc.clip.length);
		}
	}

	public void OnLinkedDisassemble(DisassembleState distate) 
	{
		if (distate == DisassembleState.Disassembled) {
			dis.disassembleOnExceedConstraint = true;
		}
	}
	
	public void OnLinkedRotation(float angle) {
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			return;
		}
		
		if (!isClosed && !initialOpen && angle == 0) {
			//close
			RiceCoverClose();
			buttonSwitch.canOn = true;
			
			// canOn is set before the touch so it is accepted, and set again after it in case the
			// touch cleared it.
			buttonSwitch.OnTouch();
			
			buttonSwitch.canOn = true;
		} else {
			if (angle > closeThreshold)
				initialOpen = false;
		}
	}
}
