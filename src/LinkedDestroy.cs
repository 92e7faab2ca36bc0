/*
 * Destroys this object destroyDelay seconds after any linked state but Assembled arrives.
 */
using UnityEngine;

public class LinkedDestroy:MonoBehaviour {
	public float destroyDelay;
	
	//called by Assemble
	public void OnLinkedDisassemble(DisassembleState distate){
		if(distate!=DisassembleState.Assembled){
			Destroy(gameObject,destroyDelay);
		}
	}
}
