/*
 * Lets a linked motion take this object's Disassemble apart, each handler acting only when
 * linkedDisassembleMode equals its own name. Once disassembled, a large enough motion makes the
 * piece a gravity-driven body and wakes it. Before that, fullDisassemble calls OnDisassemble
 * twice; otherwise canDisassemble follows whether the motion passes the threshold.
 */
using UnityEngine; 

public class LinkedDisassemble : MonoBehaviour {
	/// <summary>
	/// Compared with the absolute delta: with 0.5, deltas of -0.6 or 0.6 act, 0.4 does not.
	/// </summary>
	public float thresholdDistance;
	public Disassemble dis;
	public string linkedDisassembleMode = "OnLinkedMovement";
	public bool fullDisassemble = true;
	
	protected void Start(){
		// Falls back to a Disassemble on this object when none is assigned.
		if(dis==null){dis = GetComponent<Disassemble>();}
	}
	
	public void OnLinkedMovement(float deltadist){
		if(linkedDisassembleMode!="OnLinkedMovement"){return;}
		
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){
			if(Mathf.Abs(deltadist) > thresholdDistance){
				if(!dis.gameObject.GetComponent<Rigidbody>()){
					PrepRigidbody prep = dis.gameObject.GetComponent<PrepRigidbody>();
					if(prep!=null){prep.CreateRigidbody();}
					
					dis.gameObject.GetComponent<Rigidbody>().isKinematic = false;
					dis.gameObject.GetComponent<Rigidbody>().useGravity = true;
				}
				dis.WakeUp();
			}
		} else {
			// canDisassemble is set again on every message, so dropping back under the threshold
			// clears it.
			if(!fullDisassemble){
				if(Mathf.Abs(deltadist) > thresholdDistance){   
					dis.canDisassemble = true;
				}else{
					dis.canDisassemble = false;
				}
			}else{
				if(Mathf.Abs(deltadist) > thresholdDistance){   
					dis.OnDisassemble();
					dis.OnDisassemble();
				}
				
			}
		}
	}
	
	/// <summary>
	/// Same rules as OnLinkedMovement, for rotation messages.
	/// </summary>
	public void OnLinkedRotation(float deltadist){
		if(linkedDisassembleMode!="OnLinkedRotation"){return;}
			
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){
			if(Mathf.Abs(deltadist) > thresholdDistance){
				if(!dis.gameObject.GetComponent<Rigidbody>()){
					PrepRigidbody prep = dis.gameObject.GetComponent<PrepRigidbody>();
					if(prep!=null){prep.CreateRigidbody();}
					
					dis.gameObject.GetComponent<Rigidbody>().isKinematic = false;
					dis.gameObject.GetComponent<Rigidbody>().useGravity = true;
				}
				dis.WakeUp();
			}
		} else {
			if(!fullDisassemble){
				if(Mathf.Abs(deltadist) > thresholdDistance){   
					dis.canDisassemble = true;
				}else{
					dis.canDisassemble = false;
				}
			}else{		
				if(Mathf.Abs(deltadist) > thresholdDistance){   
					dis.OnDisassemble();
					dis.OnDisassemble();
				}
			}
		}
	}
	
	/// <summary>
	/// No threshold here; a Rigidbody created now stays kinematic while the Disassemble reports its
	/// rigid state paused.
	/// </summary>
	public void OnDragStop(){
		if(linkedDisassembleMode!="OnDragStop"){return;}
		if(dis){
			if(dis.GetDisassembleState()==DisassembleState.Disassembled){
				if(!dis.gameObject.GetComponent<Rigidbody>()){
					PrepRigidbody prep = dis.gameObject.GetComponent<PrepRigidbody>();
					if(prep!=null){prep.CreateRigidbody();}
						
					if(dis.GetRigidPaused()){
						dis.gameObject.GetComponent<Rigidbody>().isKinematic = true;
					}else{
						dis.gameObject.GetComponent<Rigidbody>().isKinematic = false;
					}
					
					dis.gameObject.GetComponent<Rigidbody>().useGravity = true;
				}
				dis.WakeUp();
				// Returns so a disassembled piece is not passed to OnDisassemble again.
				return;
			}
			
			if(fullDisassemble){
				dis.OnDisassemble();
				dis.OnDisassemble();
			}else{
				dis.canDisassemble = true;
			}
		}
	}
}
