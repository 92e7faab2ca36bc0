/*
 * Turns a motor angle into back-and-forth travel along linkedTranslationDirection. The offset from
 * the start position is radius times the sine of the angle in degrees, so with radius 1, an angle
 * of 90 gives a full unit and 180 returns to start.
 */
using UnityEngine;

[AddComponentMenu("Objects/Motor Linear Shaft")]
public class MotorLinearShaft : MonoBehaviour {
	public Vector3 linkedTranslationDirection;
	public float radius = 1;
	
	private Vector3 oriPosition;
	
	private Disassemble dis;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
		oriPosition = transform.localPosition;
	}
    
    // x = r(sin(rot))
	public void OnLinkedMotor(float rotationAngle) {
	    if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			return;
		}
		transform.localPosition = oriPosition + radius * Mathf.Sin(rotationAngle / 360.0f * 2 *  Mathf.PI) * linkedTranslationDirection;
	}
}
