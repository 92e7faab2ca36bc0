/*
 * Switches the particle emitters and systems in this object's children on or off after a set
 * delay, in response to linked touches. Each coroutine reads on again after its delay, so the
 * latest request wins. On disassembly it turns particles on if negateDisassembly is set and off
 * otherwise, then refuses further touches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Objects/ParticleLinked")]
public class ParticleLinked : MonoBehaviour {
	public float emitterOnDelay;
	public float emitterOffDelay;
	
	public bool on;
	public bool canOn = true;
	public bool negateDisassembly;
	
	public void OnLinkedTouch(bool onState) {
		if (canOn) {
			if (!on && onState) StartCoroutine(On());
			else if (on && !onState) StartCoroutine(Off());
		}
	}
	
	IEnumerator On() {
		if (canOn && !on) {
			// on is set before the delay, so a quick Off during the wait leaves the emitters off.
			on = true;
			yield return new WaitForSeconds(emitterOnDelay);

			ParticleEmitter[] childemitters = GetComponentsInChildren<ParticleEmitter>();
			foreach (ParticleEmitter emitter in childemitters) {
				emitter.emit = on;
			}
		
			ParticleSystem[] childSystems = GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem emitter in childSystems) {
				if (emitter && on) emitter.Play();
			}
		}
	}
	
	IEnumerator Off() {
		// Off has no canOn check, so it still runs when called from disassembly or after canOn is
		// cleared.
		on = false;
		yield return new WaitForSeconds(emitterOffDelay);

		ParticleEmitter[] childemitters = GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in childemitters) {
			emitter.emit = on;
		}
		
		ParticleSystem[] childSystems = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem emitter in childSystems) {
			if (emitter && !on) emitter.Stop();
		}
	}

	public void OnLinkedDisassemble(DisassembleState distate) 
	{
		if (distate != DisassembleState.Assembled) {
			if (negateDisassembly) StartCoroutine(On());
			else StartCoroutine(Off());
			canOn = false;
		}
	}
}
