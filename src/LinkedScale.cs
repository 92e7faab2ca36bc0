/*
 * Sets local scale to one plus the linked distance times linkedScaleDirection, so dist 2 with
 * (0.5,0,0) gives (2,1,1), until a non-assembled state arrives.
 */
using UnityEngine; 

public class LinkedScale : MonoBehaviour {
	public Vector3 linkedScaleDirection;
	public bool canOn = true;
	private Disassemble dis;
	
	protected void Start(){
		dis = GetComponent<Disassemble>();
	}

	public void OnLinkedMovement(float dist){
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){return;}
		if(!canOn){return;}
		transform.localScale = new Vector3(1,1,1) + dist * linkedScaleDirection;
	}
	
	//called by Assemble
	public void OnLinkedDisassemble(DisassembleState distate){
		if(distate!=DisassembleState.Assembled){
			canOn = false;
		}
	}
}
