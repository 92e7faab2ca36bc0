/*
 * Turns a linked angle or distance into incremental moves of this transform. linkedMovementMode
 * picks the driving message; DoLinkedMovement keeps the previous value, adds each change to
 * deltaangle, and once the total passes rotateThreshold applies translation, rotation and scale in
 * proportion, then starts over. The first value only primes the tracking.
 */
using UnityEngine; 

public class LinkedMovement : MonoBehaviour {
	public LinkedMovementMode linkedMovementMode;
	public Vector3 linkedTranslationDirection;
	public Vector3 linkedRotationDirection;
	public Vector3 linkedScaleDirection;
	public Transform linkedRotationParent;
	public bool moveWhenDisassembled;
	public float rotateThreshold;
	public float rotateDelay;
	public float angleOffset;
	
	private bool init;
	private float prevangle;
	private float deltaangle;
	private Disassemble dis;
	
	protected void Start(){
		dis = GetComponent<Disassemble>();
	}

	//called by a Linked event
	public void OnLinkedRotation(float angle){
		if(linkedMovementMode==LinkedMovementMode.Rotation){
			DoLinkedMovement(angle);
		}
	}
	
	//called by a Linked event
	public void OnLinkedRotationFree(Quaternion rotation){
		if(linkedMovementMode==LinkedMovementMode.FreeRotation){
			float outangle;
			Vector3 outaxis;
			// The angle drives translation and scale, while rotation is set absolutely about the
			// same axis, by the angle times the length of linkedRotationDirection.
			rotation.ToAngleAxis(out outangle, out outaxis);
			if(linkedTranslationDirection!=Vector3.zero || linkedScaleDirection!=Vector3.zero){
				DoLinkedMovement(outangle);	
			}
			if(linkedRotationDirection!=Vector3.zero){
				outangle *= linkedRotationDirection.magnitude;
				transform.localRotation = Quaternion.AngleAxis(outangle,outaxis);
			}
		}
	}
	
	//called by a Linked event
	public void OnLinkedMovement(float dist){
		if(linkedMovementMode==LinkedMovementMode.Translation){
			DoLinkedMovement(dist);
		}
	}

	private void DoLinkedMovement(float angle){
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled && !moveWhenDisassembled){return;}
		// Values in this dead zone are dropped without updating prevangle: with offset 10 and
		// prevangle 15, a 5 is ignored and a following 12 gives a change of -3.
		if(angleOffset>0 && Mathf.Abs(angle) < angleOffset){return;}
		
		if(!init){
			prevangle = angle;
			init = true;
		}else{
			// A repeated value changes nothing.
			if(prevangle != angle){
				deltaangle += angle-prevangle;
				Vector3 deltaTranslate = deltaangle * linkedTranslationDirection;
				Vector3 deltaRotate = deltaangle * linkedRotationDirection;
				Vector3 deltaScale = deltaangle * linkedScaleDirection;
				// A nonzero rotateDelay makes the first move wait for a larger change. It is then
				// set to zero so later moves use rotateThreshold. Like them, it turns about the
				// rotation parent when one is set.
				if(Mathf.Abs(rotateDelay) > 0 && Mathf.Abs(deltaangle) > rotateDelay){
					transform.Translate(deltaTranslate);
					if(linkedRotationParent){
						// Turns around the parent's position, about the direction mapped into
						// world space by the parent.
						transform.RotateAround(linkedRotationParent.position,linkedRotationParent.TransformDirection(linkedRotationDirection),Mathf.Sign(deltaangle)* deltaRotate.magnitude);
					}else{
						transform.localRotation *= Quaternion.AngleAxis(Mathf.Sign(deltaangle)* deltaRotate.magnitude ,linkedRotationDirection);
					}
					transform.localScale += deltaScale;
					deltaangle = 0;
					rotateDelay = 0;
				}else if(rotateDelay == 0 && Mathf.Abs(deltaangle) > rotateThreshold){
					if(linkedTranslationDirection!=Vector3.zero){
						transform.Translate(deltaTranslate);
					}
					if(linkedRotationDirection!=Vector3.zero){
						if(linkedRotationParent){
							transform.RotateAround(linkedRotationParent.position,linkedRotationParent.TransformDirection(linkedRotationDirection),Mathf.Sign(deltaangle)* deltaRotate.magnitude);
						}else{
							transform.localRotation *= Quaternion.AngleAxis(Mathf.Sign(deltaangle)* deltaRotate.magnitude ,linkedRotationDirection);
						}
					}
					if(linkedScaleDirection!=Vector3.zero){   
						transform.localScale += deltaScale;
					}
					deltaangle = 0;
				}
				
				// Updated even below the threshold, since the change is already held in
				// deltaangle.
				prevangle = angle;
			}
		}
	}
	
	protected void OnDrawGizmosSelected() {
		//rotation direction
		Gizmos.color = Color.white;
		// Draws a 5-unit ray along the rotation direction in world space.
		Gizmos.DrawRay(transform.position, 5 * transform.TransformDirection(linkedRotationDirection).normalized);
	}
}
