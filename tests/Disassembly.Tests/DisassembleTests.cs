/*
 * Drives Disassemble parts through selection, drags, releases, impacts and linked components, then
 * checks the resulting DisassembleState, position, part count, score and the messages a Recorder
 * listener received. Most tests build their parts with Part at chosen positions and step the Host
 * once so the components start before anything is sent to them. Drag goes through the same calls a
 * touch would: OnSelected, StartDrag, then DoDrag points measured from the grab. The first test
 * instead loads level 0 and reaches the latch through the camera and input axes.
 */
using UnityEngine;
using Xunit;

// Taking parts apart.
public class DisassembleTests : GameTest
{
	/// <summary>
	/// Replaces the part's listeners with one new Recorder object, so the returned Recorder's
	/// messages list holds everything the part sends from now on.
	/// </summary>
	static Recorder Listen(Disassemble part)
	{
		Recorder listener = new GameObject("Listener").AddComponent<Recorder>();
		part.listeners = new[] { listener.gameObject };
		return listener;
	}

	/// <summary>
	/// Offset from a part's position to its front face, where every drag grabs it, so even a part
	/// at the origin is touched at a non-zero point.
	/// </summary>
	static readonly Vector3 face = new Vector3(0f, 0f, -0.5f);

	// Selects the part, starts a drag on its face and moves the drag point by each offset in turn.
	static bool Drag(Disassemble part, params Vector3[] offsets)
	{
		part.SendMessage("OnSelected");
		// StartDrag returns false when the part refuses to be dragged, as the prerequisite test
		// relies on; no DoDrag is sent then.
		if (!part.StartDrag(part.transform.position + face))
			return false;
		// The first DoDrag goes to the grab point itself and serves as the reference, so the
		// offsets below count from there.
		part.DoDrag(part.transform.position + face);
		// Offsets are each taken from this grab point, not added up: (0.5,0.5,0) then (0,1,0)
		// visits two points around the start, not one at (0.5,1.5,0).
		Vector3 start = part.transform.position + face;
		foreach (Vector3 offset in offsets)
			part.DoDrag(start + offset);
		return true;
	}

	[Fact]
	public void LatchTappedAndDraggedByTheViewComesOffAndScores()
	{
		// Level 0 is built with the LevelGUI HUD, and 30 frames let the scene settle before the
		// latch is looked up.
		Host.RegisterScene("House0", () => LevelScene.Build(0, false));
		Host.LoadScene("House0");
		Host.Step(30);
		Disassemble latch = GameObject.Find("Latch").GetComponent<Disassemble>();
		Recorder listener = Listen(latch);
		GameManager game = GameManager.GetInstance();
		int parts = game.GetParts(), score = game.GetScore();
		Camera.main.GetComponent<VRMouseOrbit>().weaponRaycastDistance = 1f;	// tools reach less far than the latch is
		// This key press, a right-button drag with Mouse Y held at 0.9 and a left click must leave
		// the latch selected, which the two asserts after one more frame check through TouchAnim
		// and the tinted material.
		Host.PressKey("Alpha2");
		Host.SetAxis("Mouse Y", 0.9f);
		Press(1, true);
		Host.SetAxis("Mouse Y", 0f);
		Press(1, false);
		Press(0, true);
		Press(0, false);
		Host.Step();
		Assert.True(latch.GetComponent<TouchAnim>().GetSelected());
		Assert.NotEqual(Color.white, latch.GetComponent<Renderer>().sharedMaterial.color);
		Vector3 eye = Camera.main.transform.position;
		Host.Click("More");	// a press on the HUD is the HUD's: the view neither walks nor pulls the latch
		Assert.Equal(eye, Camera.main.transform.position);
		Assert.Equal(DisassembleState.Assembled, latch.GetDisassembleState());
		// With the pointer on the latch, holding the left button while A is held for 20 frames
		// pulls it; the release and two frames finish the drag.
		Host.SetMousePosition(640f, 360f);
		Press(0, true);
		Host.PressKey("A", 20);
		Assert.InRange(Vector3.Distance(GameObject.Find("Rigidbody dragger").transform.position, Camera.main.transform.position), 1f, 10f);	// the grip stays out on the latch, not at the eye
		Press(0, false);
		Host.Step(2);
		Assert.Equal(DisassembleState.Disassembled, latch.GetDisassembleState());
		// The latch reports a 45 degree turn, the disassembly and the drag stop to its listener
		// before the level's part count drops by one and the score rises.
		Assert.Contains("OnLinkedRotation 45", listener.messages);
		Assert.Contains("OnLinkedDisassemble Disassembled", listener.messages);
		Assert.Contains("OnDragStop", listener.messages);
		Assert.Equal(parts - 1, game.GetParts());
		Assert.True(game.GetScore() > score);
	}

	[Fact]
	public void PartSlidPastItsLimitStopsThereComesLooseAndTellsItsListener()
	{
		Disassemble part = Part("Panel", Vector3.zero);
		// Limits the panel to 1 unit along x from where it starts.
		part.constrainDirection = Vector3.right;
		part.constrainDistance = 1f;
		Recorder listener = Listen(part);
		Host.Step();
		// The part count is read only after the manager has loaded level 0, and must drop by one
		// when the panel comes off.
		GameManager.GetInstance().OnLoadLevel(0);
		int parts = GameManager.GetInstance().GetParts();
		// Half a unit is within the 1-unit limit, so the panel is loose but still on.
		Assert.True(Drag(part, new Vector3(0.5f, 0f, 0f)));
		Assert.Equal(DisassembleState.InProgress, part.GetDisassembleState());
		// A point 2 units right of the grab asks for twice the limit: the panel stops at x = 1
		// and, since the default lets it come off at its limit, becomes Disassembled.
		part.DoDrag(face + new Vector3(2f, 0f, 0f));
		Assert.Equal(1f, part.transform.position.x, 3);
		Assert.Equal(DisassembleState.Disassembled, part.GetDisassembleState());
		Assert.Contains("OnLinkedMovement 0.5", listener.messages);
		Assert.Contains("OnLinkedDisassemble Disassembled", listener.messages);
		Assert.Equal(parts - 1, GameManager.GetInstance().GetParts());
	}

	[Fact]
	public void RotationLimitedPartTurnsOnlyToItsAngle()
	{
		Disassemble part = Part("Latch", Vector3.zero);
		part.rotationDirection = Vector3.forward;
		part.rotationAngle = 30f;
		// With this off, reaching the 30 degree limit clamps the turn instead of taking the latch
		// off.
		part.disassembleOnExceedConstraint = false;
		Recorder listener = Listen(part);
		Host.Step();
		// The three points sweep the grab round the z axis well past 30 degrees, yet the latch
		// ends at exactly 30 and stays InProgress.
		Assert.True(Drag(part, new Vector3(0.5f, 0.5f, 0f), new Vector3(0f, 1f, 0f), new Vector3(-1f, 0.5f, 0f)));
		Assert.Equal(30f, part.transform.localEulerAngles.z, 1);
		Assert.Equal(DisassembleState.InProgress, part.GetDisassembleState());
		Assert.Contains("OnLinkedRotation 30", listener.messages);
	}

	[Fact]
	public void PrerequisiteStillOnBlocksTheDragUnlessThePartOnlyMovesWithinItsLimits()
	{
		Disassemble latch = Part("Latch", new Vector3(0f, 2f, 0f));
		Disassemble panel = Part("Panel", Vector3.zero), lid = Part("Lid", new Vector3(3f, 0f, 0f)), hatch = Part("Hatch", new Vector3(6f, 0f, 0f));
		// All three carry the same 1-unit x limit and the still-attached latch as their
		// prerequisite; only their other settings differ.
		foreach (Disassemble part in new[] { panel, lid, hatch })
		{
			part.constrainDirection = Vector3.right;
			part.constrainDistance = 1f;
			part.prerequisites = new[] { latch.gameObject };
		}
		// The lid can't come off at its limit and so only ever moves within it; the hatch has the
		// same setting but also a Reconstrain with a constraint waiting on the Disassembled
		// condition.
		lid.disassembleOnExceedConstraint = hatch.disassembleOnExceedConstraint = false;
		hatch.gameObject.AddComponent<Reconstrain>().constraints = new[] { new Constraint { constrainCondition = ConstraintCondition.Disassembled } };
		Host.Step();
		// The panel could come off, so the attached latch blocks it, and the hatch is refused as
		// well despite its own setting.
		Assert.False(Drag(panel));
		Assert.False(Drag(hatch));
		// The lid is allowed: a 2-unit drag is clamped at its limit, moving it from x = 3 to 4,
		// and it stays InProgress.
		Assert.True(Drag(lid, new Vector3(2f, 0f, 0f)));
		Assert.Equal(4f, lid.transform.position.x, 3);
		Assert.Equal(DisassembleState.InProgress, lid.GetDisassembleState());
		// Two OnDisassemble calls stand for a finished drag taking the latch off; after that the
		// panel drags off freely.
		latch.OnDisassemble();
		latch.OnDisassemble();
		Assert.True(Drag(panel, new Vector3(2f, 0f, 0f)));
		Assert.Equal(DisassembleState.Disassembled, panel.GetDisassembleState());
	}

	[Fact]
	public void ReleaseShortOfAMandatoryLimitKeepsThePartOn()
	{
		Disassemble loose = Part("Loose", Vector3.zero), bolt = Part("Bolt", new Vector3(3f, 0f, 0f));
		loose.constrainDirection = bolt.constrainDirection = Vector3.right;
		loose.constrainDistance = bolt.constrainDistance = 1f;
		bolt.constrainMandatory = true;
		Recorder listener = Listen(bolt);
		Host.Step();
		// Without constrainMandatory, letting go half way along is enough to free the loose part.
		Drag(loose, new Vector3(0.5f, 0f, 0f));
		loose.StopDrag();
		// The bolt, being mandatory, stays InProgress when released at 0.5 but still tells its
		// listener that the drag stopped.
		Drag(bolt, new Vector3(0.5f, 0f, 0f));
		bolt.StopDrag();
		Assert.Equal(DisassembleState.Disassembled, loose.GetDisassembleState());
		Assert.Equal(DisassembleState.InProgress, bolt.GetDisassembleState());
		Assert.Contains("OnDragStop", listener.messages);
		// This drag grabs the bolt where it now is, x = 3.5, so 0.6 more takes it to 4.1, past its
		// limit at 4, and it comes off.
		Drag(bolt, new Vector3(0.6f, 0f, 0f));
		Assert.Equal(DisassembleState.Disassembled, bolt.GetDisassembleState());
	}

	[Fact]
	public void ReconstrainTakesTheNextConstraintAtALimitAndWhenALinkedPartComesOff()
	{
		Disassemble door = Part("Door", Vector3.zero), bolt = Part("Bolt", new Vector3(3f, 0f, 0f));
		door.constrainDirection = Vector3.right;
		door.constrainDistance = 1f;
		door.disassembleOnExceedConstraint = false;
		// The door listens to itself and to the bolt, so its Reconstrain hears both its own events
		// and the bolt's disassembly.
		door.listeners = bolt.listeners = new[] { door.gameObject };
		// First constraint: taken once the door reaches its x limit, it allows 1 unit up and still
		// won't come off. Second: taken when a linked part comes off, it allows 2 units up and
		// frees the door at its end.
		door.gameObject.AddComponent<Reconstrain>().constraints = new[] {
			new Constraint { constrainCondition = ConstraintCondition.Disassembled, constrainDirection = Vector3.up, constrainDistance = 1f, disassembleOnExceedConstraint = false },
			new Constraint { constrainCondition = ConstraintCondition.LinkedDisassemble, constrainDirection = Vector3.up, constrainDistance = 2f } };
		Host.Step();
		// Pass one: the (2,2) drag is clamped to x = 1, which switches the door to the upward
		// constraint. Pass two: it grabs at (1,0) and the same drag is clamped to 1 up, leaving
		// the door at (1,1).
		for (int i = 0; i < 2; i++)
		{
			Drag(door, new Vector3(2f, 2f, 0f));
			door.StopDrag();
			Host.Step();
		}
		Assert.Equal(1f, door.transform.position.x, 3);
		Assert.Equal(1f, door.transform.position.y, 3);
		Assert.Equal(DisassembleState.InProgress, door.GetDisassembleState());
		// The bolt coming off reaches the door as a linked disassembly, so the next drag of 2 up
		// exceeds the new 2-unit limit and takes the door off.
		bolt.OnDisassemble();
		bolt.OnDisassemble();
		Host.Step();
		Drag(door, new Vector3(0f, 2f, 0f));
		Assert.Equal(DisassembleState.Disassembled, door.GetDisassembleState());
	}

	[Fact]
	public void ReparenterHandsItsChildrenUpAfterItsCountThenDetaches()
	{
		var house = new GameObject("House").transform;
		Disassemble roof = Part("Roof", Vector3.zero), a = Part("A", Vector3.up), b = Part("B", Vector3.down);
		GameObject beam = new GameObject("Beam"), tile = new GameObject("Tile");
		roof.transform.parent = house;
		a.transform.parent = b.transform.parent = beam.transform.parent = tile.transform.parent = roof.transform;
		a.listeners = b.listeners = new[] { roof.gameObject };
		var reparenter = roof.gameObject.AddComponent<Reparenter>();
		// A count of 2: the first child part coming off changes nothing, the second hands the
		// roof's plain children up to the house except the attachedObjects, and the roof then
		// takes its Reconstrain constraint of 1 unit.
		reparenter.state = 2;
		reparenter.attachedObjects = new[] { tile };
		reparenter.disassembleOnDetach = false;
		roof.gameObject.AddComponent<Reconstrain>().constraints = new[] { new Constraint { constrainDirection = Vector3.up, constrainDistance = 1f } };
		Host.Step();
		a.OnDisassemble();
		a.OnDisassemble();
		Host.Step();
		Assert.Same(roof.transform, beam.transform.parent);
		// After one child only, the roof still has no constraint distance, as Part leaves it.
		Assert.Equal(0f, roof.constrainDistance);
		b.OnDisassemble();
		b.OnDisassemble();
		Host.Step();
		Assert.Same(house, beam.transform.parent);
		Assert.Same(roof.transform, tile.transform.parent);
		Assert.Equal(1f, roof.constrainDistance);
	}

	[Fact]
	public void LoosePartGetsItsBodyLosesItOnceSettledAndIsRemovedByItsTimerOrBelowTheLevel()
	{
		// Without gravity the parts stay where they are put, so the box counts as settled and only
		// the timers and the depth of the fallen part matter.
		Physics.gravity = Vector3.zero;
		// The fallen part starts 60 units down and is never disassembled; its depth alone must
		// remove it.
		Disassemble box = Part("Box", Vector3.zero), crate = Part("Crate", new Vector3(3f, 0f, 0f)), fallen = Part("Fallen", new Vector3(6f, -60f, 0f));
		box.GetComponent<PrepRigidbody>().mass = 3f;
		box.rigidbodyDieTime = 1f;
		crate.gameObject.AddComponent<SelfDestruct>().selfDestructTime = 0.5f;
		Host.Step();
		// Each part gets two OnDisassemble calls, interleaved, as a finished drag would give them.
		foreach (Disassemble part in new[] { box, crate, box, crate })
			part.OnDisassemble();
		Assert.Equal(3f, box.GetComponent<Rigidbody>().mass);
		// With frames of 1/30 s, 24 frames is 0.8 s: past the crate's 0.5 s self-destruct but
		// short of the box's 1 s body time, so the box still has its Rigidbody, with the mass its
		// PrepRigidbody set.
		Host.Step(24);
		Assert.False(crate);
		Assert.False(fallen);
		Assert.True(box.GetComponent<Rigidbody>());
		// 54 frames in all, 1.8 s, is past the 1 s body time and the box's Rigidbody is gone.
		Host.Step(30);
		Assert.False(box.GetComponent<Rigidbody>());
	}

	[Fact]
	public void ImpactAboveTheCollisionThresholdKnocksAPartLoose()
	{
		Physics.gravity = Vector3.zero;
		Disassemble hit = Part("Hit", Vector3.zero), brushed = Part("Brushed", new Vector3(3f, 0f, 0f));
		// Both parts share a threshold of 5; the shot at 10 exceeds it and the one at 4 does not.
		hit.collisionThreshold = brushed.collisionThreshold = 5f;
		foreach (Disassemble part in new[] { hit, brushed })
		{
			var shot = new GameObject("Shot");
			// Each shot starts 2 units in front of its part and flies straight at it, so even the
			// slow one arrives in about half a second, well within the 30 frames.
			shot.transform.position = part.transform.position + new Vector3(0f, 0f, -2f);
			shot.AddComponent<BoxCollider>().size = 0.2f * Vector3.one;
			shot.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, part == hit ? 10f : 4f);
		}
		Host.Step(30);
		Assert.Equal(DisassembleState.Disassembled, hit.GetDisassembleState());
		Assert.Equal(DisassembleState.Assembled, brushed.GetDisassembleState());
	}
}
