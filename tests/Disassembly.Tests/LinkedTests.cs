/*
 * Builds small mechanisms from bare GameObjects and checks what the linked receivers do with what
 * reaches them: a dragged Disassemble's listener messages, SendMessage calls made by hand, a
 * ButtonSwitch touch feeding a LinkedMover and effect components, and a LinkedTimer. Each test
 * steps the Host once before acting so the components have started. Delayed effects are checked
 * after counted frames of 1/30 s, as the timer test bears out. Lamp builds the shared LED,
 * particle and sound receiver.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Linked mechanisms, driven by their senders: a dragged part, a LinkedMover, a ButtonSwitch.
public class LinkedTests : GameTest
{
	// Takes hold of the part off its centre (a zero touch point reads as unset).
	static void Drag(Disassemble part, params Vector3[] points)
	{
		part.SendMessage("OnSelected");
		// The drag must be accepted; every point, the first included, is then sent as a drag, and
		// the first acts as the reference.
		Assert.True(part.StartDrag(points[0]));
		foreach (Vector3 point in points)
			part.DoDrag(point);
	}

	[Fact]
	public void DraggedPartTurnsScrollsSwapsAndFreesThroughItsListener()
	{
		Disassemble lever = Part("Lever", Vector3.zero);
		lever.constrainDirection = Vector3.right;
		lever.constrainDistance = 1f;
		Disassemble cover = Part("Cover", new Vector3(3f, 0f, 0f));
		var gear = new GameObject("Gear");
		var renderer = gear.AddComponent<MeshRenderer>();
		// Two materials, so the swap has a slot 1 to replace while slot 0 keeps the texture being
		// scrolled.
		renderer.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Diffuse")) };
		var turn = gear.AddComponent<LinkedMovement>();
		turn.linkedMovementMode = LinkedMovementMode.Translation;
		turn.linkedRotationDirection = new Vector3(0f, 0f, 90f);
		var scroll = gear.AddComponent<LinkedTexture>();
		scroll.linkedMovementMode = LinkedMovementMode.Translation;
		scroll.linkedTranslationDirection = Vector2.right;
		var swap = gear.AddComponent<LinkedMaterial>();
		swap.materialIndex = 1;
		swap.setMaterial = new Material(Shader.Find("Diffuse")) { name = "Lit" };
		var release = gear.AddComponent<LinkedDisassemble>();
		release.dis = cover;
		release.thresholdDistance = 0.7f;
		lever.listeners = new[] { gear };
		Host.Step();
		Vector3 face = new Vector3(0f, 0f, -0.5f);
		Drag(lever, face, face + new Vector3(0.2f, 0f, 0f), face + new Vector3(0.5f, 0f, 0f));
		// StartsWith because the material read back may carry more than the given name.
		Assert.StartsWith("Lit", renderer.sharedMaterials[1].name);
		// The first value (0.2) is the reference: 0.3 more turns the gear 27 degrees and scrolls the texture and its bump map.
		Assert.Equal(27f, gear.transform.localEulerAngles.z, 3);
		Assert.Equal(0.3f, renderer.materials[0].mainTextureOffset.x, 5);
		Assert.Equal(0.3f, renderer.materials[0].GetTextureOffset("_BumpMap").x, 5);
		Assert.Equal(DisassembleState.Assembled, cover.GetDisassembleState());
		// At 0.5 the cover stays on; a lever movement of 0.8 passes the 0.7 threshold and the
		// cover comes off.
		lever.DoDrag(face + new Vector3(0.8f, 0f, 0f));
		Assert.Equal(DisassembleState.Disassembled, cover.GetDisassembleState());
	}

	[Fact]
	public void LinkedMovementKeepsToItsModeThresholdAndDelay()
	{
		var rod = new GameObject("Rod").AddComponent<LinkedMovement>();
		rod.linkedTranslationDirection = Vector3.right;
		rod.rotateThreshold = 5f;
		rod.rotateDelay = 9f;
		var knob = new GameObject("Knob").AddComponent<LinkedMovement>();
		knob.linkedMovementMode = LinkedMovementMode.FreeRotation;
		knob.linkedRotationDirection = new Vector3(0f, 2f, 0f);
		Host.Step();
		// The rod moves only once rotation values start arriving below.
		rod.SendMessage("OnLinkedMovement", 50f);
		var moved = new List<float>();
		// Each angle is sent in turn and the rod's x recorded; with a direction of one unit right,
		// the rod's x follows the angle.
		foreach (float angle in new[] { 0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f })
		{
			rod.SendMessage("OnLinkedRotation", angle);
			moved.Add(rod.transform.position.x);
		}
		// The first move waits for more than the delay, the later ones for more than the threshold.
		Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f, 10f, 10f, 10f, 16f }, moved);
		knob.SendMessage("OnLinkedRotationFree", Quaternion.AngleAxis(30f, Vector3.forward));
		// The 30 degree turn about z comes out doubled on the knob.
		Assert.Equal(60f, knob.transform.localEulerAngles.z, 3);
		// The delayed first move turns about the rotation parent too.
		var arm = new GameObject("Arm").AddComponent<LinkedMovement>();
		arm.transform.position = Vector3.right;
		arm.linkedRotationDirection = new Vector3(0f, 0f, 9f);
		arm.linkedRotationParent = new GameObject("Pivot").transform;
		arm.rotateDelay = 5f;
		arm.SendMessage("OnLinkedRotation", 0f);
		arm.SendMessage("OnLinkedRotation", 10f);
		// Trace: 10 passes the delay of 5 and turns the arm 10 × 9 = 90 degrees about the pivot at
		// the origin, carrying it from (1,0,0) to y = 1.
		Assert.Equal(1f, arm.transform.position.y, 3);
	}

	[Fact]
	public void SwitchRunsTheMoverAndTurnsEffectsOnAndOffAfterTheirDelays()
	{
		var button = new GameObject("Button").AddComponent<ButtonSwitch>();
		var mover = new GameObject("Mover").AddComponent<LinkedMover>();
		mover.duration = 1f;
		var door = new GameObject("Door").AddComponent<LinkedMovement>();
		door.linkedRotationDirection = new Vector3(0f, 90f, 0f);
		mover.listeners = new[] { door.gameObject };
		GameObject lamp = Lamp(out _, out ParticleSystem sparks, out AudioSource hum);
		button.listeners = new[] { mover.gameObject, lamp };
		Host.Step();
		button.OnTouch();
		// The LED switches at once; the hum is playing within 10 frames, while the sparks wait for
		// their 0.5 s delay and are playing only by frame 40.
		Assert.Equal("On", lamp.GetComponent<Renderer>().material.mainTexture.name);
		Host.Step(10);
		Assert.True(hum.isPlaying);
		Assert.False(sparks.isPlaying);
		Host.Step(30);
		Assert.True(sparks.isPlaying);
		// The mover sends 1/30 s steps, each run's last one past its end: 29 steps of 3 degrees open, 31 back.
		Assert.Equal(87f, door.transform.localEulerAngles.y, 1);
		button.OnTouch();
		// Switching off swaps the texture at once, but the sparks keep going for their 0.2 s off
		// delay and have stopped within 10 frames.
		Assert.Equal("Off", lamp.GetComponent<Renderer>().material.mainTexture.name);
		Assert.True(sparks.isPlaying);
		Host.Step(10);
		Assert.False(sparks.isPlaying);
		Assert.False(hum.isPlaying);
		Host.Step(30);
		// Trace: from 87, the 31 steps of 3 degrees back are 93 degrees, ending at -6, read as
		// 354.
		Assert.Equal(354f, door.transform.localEulerAngles.y, 1);
		// On and off again within the delays: the effects stay off, and the door turns back from where it is.
		lamp.GetComponent<LinkedSound>().emitterOnDelay = 0.5f;
		button.OnTouch();
		// Six frames is 0.2 s, less than both on delays, so the second touch comes before any
		// effect has started.
		Host.Step(6);
		float opened = door.transform.localEulerAngles.y;
		button.OnTouch();
		Host.Step();
		// One frame after the second touch the door has moved at most about one step back from
		// where it had opened to.
		Assert.InRange(Mathf.DeltaAngle(opened, door.transform.localEulerAngles.y), -4f, 0f);
		Host.Step(30);
		Assert.False(sparks.isPlaying);
		Assert.False(hum.isPlaying);
	}

	static GameObject Lamp(out LEDTexture led, out ParticleSystem sparks, out AudioSource hum)
	{
		// The On and Off textures come from Resources.
		var lamp = new GameObject("Lamp");
		lamp.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		led = lamp.AddComponent<LEDTexture>();
		led.onTexture = Resources.Load<Texture2D>("On");
		led.offTexture = Resources.Load<Texture2D>("Off");
		sparks = lamp.AddComponent<ParticleSystem>();
		var particles = lamp.AddComponent<ParticleLinked>();
		// Sparks start 0.5 s after being switched on and stop 0.2 s after being switched off.
		particles.emitterOnDelay = 0.5f;
		particles.emitterOffDelay = 0.2f;
		hum = lamp.AddComponent<AudioSource>();
		// Not playing on awake, so only the switch starts the hum; looping keeps it going until it
		// is stopped.
		hum.playOnAwake = false;
		hum.loop = true;
		hum.clip = Resources.Load<AudioClip>("Hum");
		lamp.AddComponent<LinkedSound>();
		return lamp;
	}

	[Fact]
	public void DisassemblyTurnsEffectsOffOrKeepsThemOnAndLocksThem()
	{
		Disassemble housing = Part("Housing", Vector3.zero);
		housing.constrainDirection = Vector3.up;
		housing.constrainDistance = 1f;
		GameObject lamp = Lamp(out LEDTexture led, out ParticleSystem sparks, out AudioSource hum);
		// Makes the sparks keep running rather than stop when the housing comes off.
		lamp.GetComponent<ParticleLinked>().negateDisassembly = true;
		var gauge = new GameObject("Gauge").AddComponent<LinkedMovementCurve>();
		gauge.linkedMovementMode = LinkedMovementMode.Translation;
		gauge.linkedTranslationDirection = Vector3.up;
		housing.listeners = new[] { lamp, gauge.gameObject };
		var button = new GameObject("Button").AddComponent<ButtonSwitch>();
		button.listeners = new[] { lamp };
		Host.Step();
		button.OnTouch();
		Host.Step(20);
		Vector3 face = new Vector3(0f, 0f, -0.5f);
		// Half a unit into the housing's 1-unit travel, the LED is already off and the gauge
		// follows the movement to 0.5.
		Drag(housing, face, face + new Vector3(0f, 0.5f, 0f));
		Assert.False(led.on);
		Assert.Equal(0.5f, gauge.transform.localPosition.y, 5);
		housing.DoDrag(face + new Vector3(0f, 2f, 0f));
		Assert.Equal(DisassembleState.Disassembled, housing.GetDisassembleState());
		// Once the housing is off, a movement of 0 no longer brings the gauge back; it stays at 1,
		// the full travel.
		gauge.SendMessage("OnLinkedMovement", 0f);
		Assert.Equal(1f, gauge.transform.localPosition.y, 5);
		// Switching off and on again after the disassembly changes nothing: the LED and the hum
		// stay off, and the sparks, set to negate disassembly, stay on.
		button.OnTouch();
		button.OnTouch();
		Host.Step(20);
		Assert.False(led.on);
		Assert.False(hum.isPlaying);
		Assert.True(sparks.isPlaying);
	}

	[Fact]
	public void LinkedDisassembleAllowsPartlyOrFreesFully()
	{
		Disassemble knob = Part("Knob", Vector3.zero);
		knob.rotationDirection = Vector3.forward;
		knob.rotationAngle = 90f;
		Disassemble lid = Part("Lid", new Vector3(0f, 3f, 0f)), cap = Part("Cap", new Vector3(0f, 5f, 0f));
		var linkage = new GameObject("Linkage");
		var partly = linkage.AddComponent<LinkedDisassemble>();
		partly.dis = lid;
		partly.linkedDisassembleMode = "OnLinkedRotation";
		partly.fullDisassemble = false;
		partly.thresholdDistance = 30f;
		var fully = linkage.AddComponent<LinkedDisassemble>();
		fully.dis = cap;
		fully.linkedDisassembleMode = "OnDragStop";
		knob.listeners = new[] { linkage };
		Host.Step();
		// Trace about the knob's centre: the grab lies along +x, and (0.5,0.2) is about 22 degrees
		// round, below the 30 degree threshold, so the lid is not yet allowed off.
		Drag(knob, new Vector3(0.5f, 0f, -0.5f), new Vector3(0.5f, 0.2f, -0.5f));
		Assert.False(lid.canDisassemble);
		// (0.5,0.5) is 45 degrees round, past 30, so the lid may now come off; the partial link
		// only allows it, as the lid is still Assembled below.
		knob.DoDrag(new Vector3(0.5f, 0.5f, -0.5f));
		Assert.True(lid.canDisassemble);
		Assert.Equal(DisassembleState.Assembled, cap.GetDisassembleState());
		// The full link acts on the drag stop and takes the cap off.
		knob.StopDrag();
		Assert.Equal(DisassembleState.Assembled, lid.GetDisassembleState());
		Assert.Equal(DisassembleState.Disassembled, cap.GetDisassembleState());
	}

	[Fact]
	public void LinkedJointLetsGoWhenItsCountRunsOut()
	{
		Disassemble clamp = Part("Clamp", Vector3.zero);
		clamp.constrainDirection = Vector3.right;
		clamp.constrainDistance = 1f;
		Disassemble box = Part("Box", new Vector3(0f, -2f, 0f));
		box.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		var joint = box.gameObject.AddComponent<FixedJoint>();
		var linked = box.gameObject.AddComponent<LinkedJoint>();
		linked.joints = new Joint[] { joint };
		// The count of 3 is not used up by the clamp's drag and one OnClampOpen; the second
		// OnClampOpen runs it out.
		linked.count = 3;
		clamp.listeners = new[] { box.gameObject };
		Host.Step();
		Vector3 face = new Vector3(0f, 0f, -0.5f);
		Drag(clamp, face, face + new Vector3(2f, 0f, 0f));
		Assert.Equal(DisassembleState.Disassembled, clamp.GetDisassembleState());
		box.SendMessage("OnClampClose");
		box.SendMessage("OnClampOpen");
		// Two frames so a destroyed joint is already gone when checked.
		Host.Step(2);
		Assert.True(joint);
		Assert.Equal(DisassembleState.Assembled, box.GetDisassembleState());
		box.SendMessage("OnClampOpen");
		Host.Step(2);
		Assert.False(joint);
		Assert.Equal(DisassembleState.Disassembled, box.GetDisassembleState());
		// Once the joint lets go, the box comes off and its body is no longer kinematic.
		Assert.False(box.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void LinkedTimerRepeatsUntilStopped()
	{
		var timer = new GameObject("Timer").AddComponent<LinkedTimer>();
		timer.timerDuration = 1f;
		timer.repeatDuration = 0.5f;
		int fired = 0;
		timer.timerAction.AddListener(() => fired++);
		// Trace: 28 frames is under the 1 s first delay, so nothing fires.
		Host.Step(28);
		Assert.Equal(0, fired);
		// 64 frames in all is about 2.1 s, covering firings at 1.0, 1.5 and 2.0 s.
		Host.Step(36);
		Assert.Equal(3, fired);
		timer.StopTimer();
		Host.Step(60);
		Assert.Equal(3, fired);
		timer.repeat = false;
		// With repeat off, a restart fires once in the next three seconds.
		timer.StartTimer();
		Host.Step(90);
		Assert.Equal(4, fired);
	}
}
