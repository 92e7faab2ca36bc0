/*
 * Moves a train along forwardDirection using a throttle angle set by held arrow keys or dragged
 * levers, and spins its assembled wheels to match. Each physics step, FixedUpdate checks whether
 * the train can run: it needs an assembled drive wheel and no disassembled prerequisite, and it
 * moves only while upright. HandleThrottle keeps the front and rear lever objects in mirror image
 * through OnLinkedRotation messages.
 */
using UnityEngine;

[AddComponentMenu("Objects/Train")]
public class Train : MonoBehaviour {
	[System.Serializable]
	public class CarWheel {
		public Disassemble		wheel;
		public Vector3			rotateDirection;
		public float			radius;
		public bool				isDriveWheel;
	}
	
	public bool				canOn = true;
	public CarWheel[]		wheels;
	public float			topSpeed;
	public float 			accelerationMultiplier = 1.0f;
	public float			dragMultiplier = 0.01f;
	public Vector3			forwardDirection;
	public Disassemble[]	prerequisites;
	public Vector3			carUpAxis;
	public GameObject		frontThrottleObj;
	public GameObject		rearThrottleObj;
	
	private float			acceleration;
	private bool			isGrounded;
	private Vector3			relativeVelocity;
	private float			frontThrottle;
	/// <summary>
	/// Lever angle seen during a drag. It becomes the throttle only when OnThrottleDragStop runs.
	/// </summary>
	private float			tempFrontThrottle;
	
	public void OnForwardArrow(float heldTime) {
		if(heldTime > 0.0f) {
			HandleThrottle(heldTime);
		}
	}
	
	public void OnBackArrow(float heldTime) {
		if(heldTime > 0.0f) {
			HandleThrottle(-heldTime);
		}
	}	
	
	public void OnFrontThrottleRotation(float angle) {
		if(!canOn) {
			return;
		}
		tempFrontThrottle = angle;
	}
	
	public void OnRearThrottleRotation(float angle) {
		if(!canOn) {
			return;
		}
		// The rear lever turns in mirror image of the front one (see HandleThrottle).
		tempFrontThrottle = -angle;
	}
	
	private void HandleThrottle(float deltathrottle) {
		// The throttle moves 5 degrees per second of the hold and stays strictly inside ±90. A step
		// that would reach the limit is dropped, not clamped.
		if(Mathf.Abs(frontThrottle+5.0f*deltathrottle) < 90.0f) {
			frontThrottle += 5.0f*deltathrottle;
			frontThrottleObj.SendMessage("OnLinkedRotation", frontThrottle, SendMessageOptions.DontRequireReceiver);
			rearThrottleObj.SendMessage("OnLinkedRotation", -frontThrottle, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void OnThrottleDragStop() {
		if(!canOn) {
			return;
		}
		frontThrottle = tempFrontThrottle;
	}
	
	void	FixedUpdate() {
		if(!canOn) {
			return;
		}
		// canOn is rebuilt each step, but a step that ends with it false makes every later step
		// return at the check above. The train then stays off unless canOn is set from outside.
		canOn = false;
		for(int i=0; i<wheels.Length; i++) {
			if(wheels[i].isDriveWheel && wheels[i].wheel.GetDisassembleState() == DisassembleState.Assembled) {
				canOn = true;
				break;
			}
		}
		foreach(Disassemble dis in prerequisites) {
			if(dis.GetDisassembleState() == DisassembleState.Disassembled) {
				canOn = false;
				break;
			}
		}
		// True while the car's up axis is tilted less than 60 degrees from world up.
		if(Vector3.Dot(transform.TransformDirection(carUpAxis), Vector3.up) > 0.5f) { 
			isGrounded = true;
		} else {
			isGrounded = false;
		}
		
		if(!canOn) {
			if (GetComponent<AudioSource>() && GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Stop();
			}
			return;
		}
		
		if(forwardDirection != Vector3.zero) {
			if(isGrounded) {
				acceleration = accelerationMultiplier * frontThrottle;
				// relativeVelocity is the displacement per physics step, so dividing by
				// fixedDeltaTime gives units per second. From rest, with fixedDeltaTime 0.02,
				// throttle 10 and a unit forwardDirection, one step gives 0.2 units, a speed of
				// 10. A step over topSpeed is dropped and the old velocity is kept.
				Vector3 tempVelocity = relativeVelocity + acceleration*forwardDirection*Time.fixedDeltaTime - dragMultiplier*relativeVelocity;
				if(tempVelocity.magnitude/Time.fixedDeltaTime < topSpeed) {
					relativeVelocity = tempVelocity;
				}
				if(relativeVelocity.magnitude/Time.fixedDeltaTime <= 0.01f) {
					relativeVelocity = Vector3.zero;
				}
				transform.Translate(relativeVelocity, Space.World);
				
				foreach(CarWheel wheel in wheels) {
					if(wheel.wheel.GetDisassembleState() == DisassembleState.Assembled) {
						wheel.wheel.gameObject.transform.Rotate(wheel.rotateDirection, Mathf.Sign(Vector3.Dot(forwardDirection, relativeVelocity))*relativeVelocity.magnitude/wheel.radius*Mathf.Rad2Deg);
					}
				}
			}
			if (GetComponent<AudioSource>() && !GetComponent<AudioSource>().isPlaying && relativeVelocity.magnitude > 0.0f) {
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
