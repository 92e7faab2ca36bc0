using UnityEngine; 
using System.Collections;

public class LinkedSound : MonoBehaviour {
	public bool on;
	public float emitterOnDelay;
	public float emitterOffDelay;
	public bool negateDisassembly;
	public bool canOn = true;

	public void OnLinkedTouch(bool onState){
		if(!canOn){return;}
		if(!on && onState){
			StartCoroutine(On());
		}else if(on && !onState){
			StartCoroutine(Off());
		}
	}
	
	private IEnumerator On(){
		// on is set before the delay, so repeated touches during it start no second run; an off
		// during the delay leaves the sources stopped.
		if(canOn && !on){
			on = true;
			yield return new WaitForSeconds(emitterOnDelay);
			
			AudioSource[] childSources = GetComponentsInChildren<AudioSource>();
			foreach(AudioSource a in childSources){
				if(a && on){a.Play();}
			}
		}
	}
	
	private IEnumerator Off(){
		// Stops every AudioSource on this object and its children after emitterOffDelay, unless
		// turned on again meanwhile.
		on = false;
		
		yield return new WaitForSeconds(emitterOffDelay);
		
		AudioSource[] childSources = GetComponentsInChildren<AudioSource>();
		foreach(AudioSource a in childSources){
			if(a && !on){a.Stop();}
		}
	}

	//called by Assemble
	public void OnLinkedDisassemble(DisassembleState distate){
		// Leaving Assembled forces a final on or off, then locks out touches.
		if(distate!=DisassembleState.Assembled){
			if(negateDisassembly){
				StartCoroutine(On());
			}else{
				StartCoroutine(Off());
			}
			canOn = false;
		}
	}
}
