using System.Collections.Generic;
using UnityEngine;

// A listener as a level's scene wires one: it keeps the messages it is sent, with their values.
public class Recorder : MonoBehaviour
{
	public readonly List<string> messages = new List<string>();

	void OnLinkedMovement(float value) { messages.Add("OnLinkedMovement " + value); }
	void OnLinkedRotation(float value) { messages.Add("OnLinkedRotation " + value); }
	void OnLinkedDisassemble(DisassembleState state) { messages.Add("OnLinkedDisassemble " + state); }
	void OnDragStop() { messages.Add("OnDragStop"); }
}
