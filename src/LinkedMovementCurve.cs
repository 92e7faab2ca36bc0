/*
 * Maps a linked value through an AnimationCurve onto an absolute pose: the offset is divided by
 * scaleX, evaluated, multiplied by scaleY and added along each nonzero direction to the position,
 * rotation and scale recorded in Start. It pauses while the Disassemble reports disassembled and
 * stops for good once OnLinkedDisassemble gets Disassembled.
 */
using UnityEngine; 

public class LinkedMovementCurve : MonoBehaviour {
	public AnimationCurve curve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(1.0f, 1.0f));
	
	public LinkedMovementMode linkedMovementMode;
	public Vector3 linkedTranslationDirection;
	public Vector3 linkedRotationDirection;
	public Vector3 linkedScaleDirection;
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	
	private bool canOn = true;
	private Disassemble dis;
	private Vector3 oriPosition;
    private Quaternion oriRotation;
	private Vector3 oriScale;

	protected void Start(){
		// Clamped ends hold the first and last key values outside the curve's range.
		curve.preWrapMode = WrapMode.ClampForever;
		curve.postWrapMode = WrapMode.ClampForever;
		dis = GetComponent<Disassemble>();
		oriPosition = transform.localPosition;
		oriRotation = transform.localRotation;
		oriScale = transform.localScale;
	}

	//called by a Linked event
	public void OnLinkedRotation(float angle){
		if(linkedMovementMode==LinkedMovementMode.Rotation){
			DoLinkedMovement(angle);
		}
	}
	
	//called by a Linked event
	public void OnLinkedMovement(float dist){
		if(linkedMovementMode==LinkedMovementMode.Translation){
			DoLinkedMovement(dist);
		}
	}

	private void DoLinkedMovement(float offset){
		if(dis && dis.GetDisassembleState()==DisassembleState.Disassembled){return;}
	
		if(!canOn){return;}
	
		// With the default curve, scaleX 2 and scaleY 3, offset 1 evaluates 0.5 and moves 1.5
		// along the direction; offset 4 clamps to 1 and moves 3.
		Vector3 deltaTranslate = curve.Evaluate(offset/scaleX) * scaleY * linkedTranslationDirection;
		Vector3 deltaRotate = curve.Evaluate(offset/scaleX) * scaleY * linkedRotationDirection;
		Vector3 deltaScale = curve.Evaluate(offset/scaleX) * scaleY * linkedScaleDirection;
		
		if(linkedTranslationDirection!=Vector3.zero){
			transform.localPosition = oriPosition + deltaTranslate;
		}
		if(linkedRotationDirection!=Vector3.zero){
			// The sign comes from the offset, the size from the curve value times the direction's
			// length.
			transform.localRotation = oriRotation * Quaternion.AngleAxis(Mathf.Sign(offset) * deltaRotate.magnitude,linkedRotationDirection);
		}
		if(linkedScaleDirection!=Vector3.zero){
			transform.localScale = oriScale + deltaScale;
		}
	}
	
	//called by Assemble
	public void OnLinkedDisassemble(DisassembleState distate){
		if(distate==DisassembleState.Disassembled){
			canOn = false;
		}
	}

	protected void OnDrawGizmosSelected() {
		//rotation direction
		Gizmos.color = Color.white;
		Gizmos.DrawRay(transform.position, 5 * transform.TransformDirection(linkedRotationDirection).normalized);
	}
}
