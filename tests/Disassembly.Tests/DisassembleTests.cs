using UnityEngine;
using Xunit;

// Job 8: taking parts apart.
public class DisassembleTests : GameTest
{
	static Disassemble Part(string name, Vector3 position)
	{
		var go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		go.AddComponent<TouchAnim>();
		go.AddComponent<PrepRigidbody>();
		return go.AddComponent<Disassemble>();
	}

	[Fact]
	public void PartSlidPastItsLimitComesLooseAndTellsItsListener()
	{
		Disassemble part = Part("Panel", Vector3.zero);
		part.constrainDirection = Vector3.right;
		part.constrainDistance = 1f;
		Recorder listener = new GameObject("Listener").AddComponent<Recorder>();
		part.listeners = new[] { listener.gameObject };
		Host.Step();
		GameManager.GetInstance().OnLoadLevel(0);
		int parts = GameManager.GetInstance().GetParts();
		part.SendMessage("OnSelected");
		Vector3 face = new Vector3(0f, 0f, -0.5f);
		Assert.True(part.StartDrag(face));
		part.DoDrag(face);
		part.DoDrag(face + new Vector3(0.5f, 0f, 0f));
		Assert.Equal(DisassembleState.InProgress, part.GetDisassembleState());
		part.DoDrag(face + new Vector3(2f, 0f, 0f));
		Assert.Equal(DisassembleState.Disassembled, part.GetDisassembleState());
		Assert.Contains("OnLinkedMovement 0.5", listener.messages);
		Assert.Contains("OnLinkedDisassemble Disassembled", listener.messages);
		Assert.Equal(parts - 1, GameManager.GetInstance().GetParts());
	}
}
