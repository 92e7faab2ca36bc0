using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

#region Constraint
[Serializable]
public class Constraint {
	public ConstraintCondition constrainCondition = ConstraintCondition.Detach;

	public Vector3 constrainDirection;
	public bool constrainMandatory = false;
	public float constrainMinDistance = 0f;
	public float constrainDistance = 0f;

	public Vector3 rotationDirection;
	public bool rotationMandatory = false;
	public float rotationMinAngle = 0f;
	public float rotationAngle = 0f;
	
	public bool freeRotation = false;

	public bool disassembleOnExceedMinConstraint = false;
	public bool disassembleOnExceedConstraint = true;

	public bool renableCollisionsOnDisassemble = true;
	public bool canDisassemble = true;

	public bool setDisassembleState;
	public DisassembleState disassembleState;

	public bool setDisassembleSound;
	public AudioClip disassembleSound;
}
#endregion

public class Reconstrain : MonoBehaviour {
	public Constraint[] constraints;

	private int constraintIndex = 0;
	private Disassemble dis;

	#region MonoBehavior
	
	void Start () {
		dis = GetComponent<Disassemble>();
	}

	#endregion

	public Constraint GetCurrentConstraint()
	{
		if (constraints.Length == 0 || constraintIndex > constraints.Length - 1)
		{
			return null;
		}

		return constraints[constraintIndex];
	}

	public void OnDetach() {
		StartCoroutine(OnConstraint(ConstraintCondition.Detach));
	}

	public void OnLinkedMovement(float tempDistanceMoved) {
		if (constraintIndex >= constraints.Length || constraints[constraintIndex].constrainCondition != ConstraintCondition.Disassembled)
		{
			return;
		}

		if (dis.constrainMinDistance != 0 && tempDistanceMoved <= dis.constrainMinDistance ||
		    dis.constrainDistance != 0 && tempDistanceMoved >= dis.constrainDistance)
		{
			dis.ResetProgressTransform();
			StartCoroutine(OnConstraint(ConstraintCondition.Disassembled));
		}
	}
	
	public void OnLinkedRotation(float tempDistanceRotated) {
		if (constraintIndex >= constraints.Length || constraints[constraintIndex].constrainCondition != ConstraintCondition.Disassembled)
		{
			return;
		}

		if (dis.rotationMinAngle != 0 && tempDistanceRotated <= dis.rotationMinAngle ||
			dis.rotationAngle != 0 && tempDistanceRotated >= dis.rotationAngle)
		{
			dis.ResetProgressTransform();
			StartCoroutine(OnConstraint(ConstraintCondition.Disassembled));
		}
	}

	public void OnLinkedDisassemble(DisassembleState distate) {
		if (distate == DisassembleState.Disassembled && constraintIndex < constraints.Length &&
			constraints[constraintIndex].constrainCondition == ConstraintCondition.LinkedDisassemble)
		{
			StartCoroutine(OnConstraint(ConstraintCondition.LinkedDisassemble));
		}
	}

	private IEnumerator OnConstraint(ConstraintCondition constrainTrigger)
	{
		yield return new WaitForEndOfFrame();

		if (constraintIndex < constraints.Length && constraints[constraintIndex].constrainCondition == constrainTrigger)
		{
			SetDisassemble(constraints[constraintIndex]);
			constraintIndex++;
		}

		yield return 0;
	}

	private void SetDisassemble(Constraint cons) {
		dis.ResetProgressTransform();
		dis.constrainDirection = cons.constrainDirection;
		dis.constrainMandatory = cons.constrainMandatory;
		dis.constrainMinDistance = cons.constrainMinDistance;
		dis.constrainDistance = cons.constrainDistance;
		dis.rotationDirection = cons.rotationDirection;
		dis.rotationMandatory = cons.rotationMandatory;
		dis.rotationMinAngle = cons.rotationMinAngle;
		dis.rotationAngle = cons.rotationAngle;
		dis.freeRotation = cons.freeRotation;
		dis.disassembleOnExceedMinConstraint = cons.disassembleOnExceedMinConstraint;
		dis.disassembleOnExceedConstraint = cons.disassembleOnExceedConstraint;
		dis.renableCollisionsOnDisassemble = cons.renableCollisionsOnDisassemble;
		dis.canDisassemble = cons.canDisassemble;
		
		if (cons.setDisassembleState)
		{
			dis.disassembleState = cons.disassembleState;
		}
		
		if (cons.setDisassembleSound)
		{
			dis.disassembleSound = cons.disassembleSound;
		}
	}
}
