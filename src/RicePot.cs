using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Objects/RicePot")]
public class RicePot : MonoBehaviour {
	public GameObject rawRice;
	public GameObject cookedRice;
	public GameObject riceWater;

	public ButtonSwitch riceSwitch;
	public ParticleLinked riceSteam;
	public float riceCookTime = 15f;

	private bool isCooked;
	
	private Disassemble dis;
	
	private TouchAnim touchanim;
	
	protected void Start() {
		dis = GetComponent<Disassemble>();
		touchanim = GetComponent<TouchAnim>();
	}
	
	public IEnumerator OnLinkedTouch(bool isOn) {
		// Runs as a coroutine when invoked by message, which Unity starts for IEnumerator
		// handlers.
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			yield break;
		}
		
		if (isOn && !isCooked) {
			// Set before the wait, so touches during cooking take the already-cooked branch.
			isCooked = true;
			
			riceSteam.OnLinkedTouch(true);
			
			yield return new WaitForSeconds(riceCookTime);//do the cooking here
			// After riceCookTime seconds the switch is turned off if still on, and the steam
			// stops.
			if (riceSwitch.isOn) riceSwitch.OnTouch();//switch off the pot on cook completion
			
			//check if pot is disassembled on cook completion
			//if pot is disassembled, nothing happens
			riceSteam.OnLinkedTouch(false);
			if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
				yield break;
			}
			
			Disassemble rawDis = rawRice.GetComponent<Disassemble>();
			
			//destroy water portion when cooked
			Destroy(riceWater);
			//check if rice grain is in pot when done cooking
			//if there's rice, cook the rice, and destroy the grain portion
			//if there's no rice, raw rice is not longer there, just destroy the grain portion
			if (rawDis.GetDisassembleState() == DisassembleState.Assembled) {
				Destroy(rawRice);
				cookedRice.SetActive(true);
			}
			
			//add an animtouch to cookedRice's button cover
			cookedRice.AddComponent<TouchAnim>();
		} else if (isOn && isCooked) {
			yield return new WaitForSeconds(2.0f);
			if (riceSwitch.isOn) riceSwitch.OnTouch();//turn off the switch again
		}
	}
	
	public void OnLinkedRotation(float angle) {
		if (dis && dis.GetDisassembleState() == DisassembleState.Disassembled) {
			return;
		}


		// Allowed slide grows with the tangent of the angle in degrees, capped at 89: 45 degrees
		// gives 0.5.
		dis.constrainDistance = 0.5f * Mathf.Tan((angle > 89 ? 89 : angle) * Mathf.Deg2Rad);
		if (dis.GetDistanceMoved() > dis.constrainDistance) {
			// Negative, so the fake drag below pulls the part back to the new limit.
			float backDist = dis.constrainDistance - dis.GetDistanceMoved();
			Vector3 dummyStart = dis.transform.position;
			touchanim.OnSelected();
			dis.StartDrag ( dummyStart );
			touchanim.OnDeselected();
			dummyStart += backDist * dis.constrainDirection;
			dis.DoDrag ( dummyStart );
			dis.StopDrag();
		}

		// At 2.2 or more the limit is held at 2.2 and going past it takes the part off.
		if (dis.constrainDistance >= 2.2) {
			dis.constrainDistance = 2.2f;
			dis.disassembleOnExceedConstraint = true;
		} else {
			dis.disassembleOnExceedConstraint = false;
		}
	}
}
