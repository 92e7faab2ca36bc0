/*
 * Pushes this object's Rigidbody from linked motion. Each movement or rotation message stores its
 * value and adds the fixed linkedForce and linkedTorque once. FixedUpdate then adds the constant
 * force and torque scaled by the stored value every physics step, playing or stopping the
 * AudioSource by speed. A missing Rigidbody is built through PrepRigidbody; everything stops once
 * disassembled or after touching a disableOnCollisionWith object.
 */
using UnityEngine; 

public class LinkedForce : MonoBehaviour {
	public Vector3 linkedForceDirection;
	public Vector3 linkedTorqueDirection;
	public Vector3 linkedConstantForceDirection;
	public Vector3 linkedConstantTorqueDirection;
	public bool canOn = true;
	
	public GameObject[] disableOnCollisionWith = new GameObject[]{};
	
	private Disassemble dis;
	/// <summary>
	/// Kept until the next message: with delta 2 and constant force (0,0,5), a relative force of
	/// (0,0,10) is added every step.
	/// </summary>
	private float delta;
	
	protected void Start(){
		dis = GetComponent<Disassemble>();
	}
	
	public void OnLinkedRotation(float angle){
		if(!canOn){return;}
		delta = angle;
		UseTheForce();
	}
	
	public void OnLinkedMovement(float dist){
		if(!canOn){return;}
		delta = dist;
		UseTheForce();
	}
	
	public void FixedUpdate(){
		if(!canOn){return;}
		
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){
			if(GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().Stop();
			}
			return;
		}

		if(linkedConstantForceDirection!=Vector3.zero && Mathf.Abs(delta)>0){
			if(GetComponent<Rigidbody>()==null){
				PrepRigidbody prep = GetComponent<PrepRigidbody>();
				if(prep==null){return;}
				prep.CreateRigidbody();
			}
			if(!GetComponent<Rigidbody>().isKinematic){
				GetComponent<Rigidbody>().AddRelativeForce(linkedConstantForceDirection * delta);
				GetComponent<Rigidbody>().AddRelativeTorque(linkedConstantTorqueDirection * delta);
			}
			
			if(GetComponent<AudioSource>()){
				// Sound plays only while speed exceeds 0.1 units per second.
				if(GetComponent<Rigidbody>().velocity.magnitude > 0.1f){
					if(!GetComponent<AudioSource>().isPlaying){
						GetComponent<AudioSource>().Play();
					}
				}else{
					if(GetComponent<AudioSource>().isPlaying){
						GetComponent<AudioSource>().Stop();
					}
				}
			}
		}
	}
	
	public void OnTriggerEnter(Collider other){
		foreach(GameObject g in disableOnCollisionWith){
			if(other.gameObject==g){
				print ("linked force disable");
				if(GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying){
					GetComponent<AudioSource>().Stop();
				}
				// Nothing here sets canOn back, so the force stays off.
				canOn = false;
				break;
			}
		}
	}
	
	private void UseTheForce(){
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){return;}
	
		if(GetComponent<Rigidbody>()==null){
			PrepRigidbody prep = GetComponent<PrepRigidbody>();
			if(prep==null){return;}
			prep.CreateRigidbody();
		}
		// Not scaled by the message value; each message adds the same force.
		if(linkedForceDirection!=Vector3.zero){
			GetComponent<Rigidbody>().AddRelativeForce(linkedForceDirection);
		}
		
		if(linkedTorqueDirection!=Vector3.zero){
			GetComponent<Rigidbody>().AddRelativeTorque(linkedTorqueDirection);
		}
	}
}
