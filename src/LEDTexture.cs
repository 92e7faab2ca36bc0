/*
 * Swaps the texture and offset shown on this object's renderers between an on set and an off set,
 * driven by linked touch and toggle messages. OnLinkedToggle and OnLinkedTouch reach On or Off
 * only when the requested state differs from the current one. A disassembly message forces the off
 * look and blocks any later switching on.
 */
using UnityEngine;

[AddComponentMenu("Objects/LEDTexture")]
public class LEDTexture : MonoBehaviour {
	public bool canOn = true;
	
	public bool recursive = true;
	public int materialIndex;
	public bool on;
	public Texture2D onTexture;
	public Texture2D offTexture;
	public Vector2 onTextureOffset = Vector2.zero;
	public Vector2 offTextureOffset = Vector2.zero;
	public bool highlightOnSelect = true;
	
	public void OnLinkedToggle() {
		OnLinkedTouch(!on);
	}
	
	public void OnLinkedTouch(bool onState) {
		if (canOn && on != onState) {
			if (onState) On();
			else Off();
		}
	}
	
	void On() {
		if (canOn && !on) {
			AssignMaterial(onTexture, onTextureOffset);
			on = true;
		}
	}
	
	void Off() {
		AssignMaterial(offTexture, offTextureOffset);
		on = false;
	}
	
	/// <summary>
	/// With recursive set, every renderer on this object and its children is changed through its
	/// material property; otherwise only the material at materialIndex on this object's own
	/// renderer is changed.
	/// </summary>
	void AssignMaterial(Texture2D tex, Vector2 texOffset) {
		if (recursive) {
			Renderer[] childrenrenderers = GetComponentsInChildren<Renderer>();
			foreach(Renderer renderer in childrenrenderers) {
				renderer.material.mainTexture = tex;
				renderer.material.mainTextureOffset = texOffset;
			}
		} else {
			GetComponent<Renderer>().materials[materialIndex].mainTexture = tex;
			GetComponent<Renderer>().materials[materialIndex].mainTextureOffset = texOffset;
		}
		
		if (!highlightOnSelect) {
			TouchAnim touchanim = GetComponent<TouchAnim>();
			if (touchanim) touchanim.OnDeselected();
		}
	}
	
	public void OnLinkedDisassemble(DisassembleState distate) 
	{
		if (distate != DisassembleState.Assembled) {
			Off();
			canOn = false;
		}
	}
}
