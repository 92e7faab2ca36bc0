/*
 * Once a linked rotation reports 45 degrees or more, switches this object's Disassemble settings
 * from a required rotation to a required pull of 0.35 along negative y, unless it is already
 * disassembled.
 */
using UnityEngine;

[AddComponentMenu("Objects/PortaFilter")]
public class PortaFilter : MonoBehaviour {
	private Disassemble dis;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
	}
	
	public void OnLinkedRotation(float angle) {
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			return;
		}
		
		if (angle >= 45) {
			dis.constrainDirection = new Vector3(0, -1, 0);
			dis.constrainMandatory = true;
			dis.constrainDistance = 0.35f;
			
			dis.rotationDirection = Vector3.zero;
			dis.rotationMandatory = false;
			dis.rotationAngle = 0;
		}
	}
}
