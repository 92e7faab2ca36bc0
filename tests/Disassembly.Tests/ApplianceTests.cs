/*
 * Runs the example's level one frame at a time through Host and checks the appliance components
 * from start to finish. Each test builds its parts with the helpers below, which make cubes with a
 * collider, renderer and TouchAnim; it then wires their fields and listener lists and calls Play
 * before any input. All input goes through the camera: View turns it with the right mouse button,
 * Tap aims it at a part for one frame and clicks, and Drag holds the left button while View turns.
 * The messages sent to listeners are stored as strings by Recorder and ApplianceRecorder, and the
 * asserts compare against those strings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Switches, appliances and the control pad, added to the example's level; parts are tapped and
// dragged with the hand tool through the camera's VRMouseOrbit, as the player does.
public class ApplianceTests : GameTest
{
	// The example's level, loaded; each test adds its appliance before the first frame.
	public ApplianceTests()
	{
		// LoadScene takes the name, so the builder is registered first; xUnit creates a new
		// instance for each test, so every test gets a freshly loaded level.
		Host.RegisterScene("House0", () => LevelScene.Build(0, false));
		Host.LoadScene("House0");
	}

	// The level runs; the hand tool is taken by its key.
	static void Play()
	{
		Host.Step(30);
		Host.PressKey("Alpha2");
	}

	// A cube on the parts' layer, 1.5 ahead of the view.
	static GameObject Block(string name, float x, float y = 0.9f, float size = 0.2f)
	{
		// Each block gets its own new Material, so a colour or texture set on one block's material
		// stays on that block.
		var go = new GameObject(name) { layer = LayerMask.NameToLayer("Weapon") };
		go.transform.position = new Vector3(x, y, -1.5f);
		go.transform.localScale = size * Vector3.one;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		go.AddComponent<BoxCollider>();
		go.AddComponent<TouchAnim>();
		return go;
	}

	/// <summary>
	/// Components become the GameObject array that listener fields take; two components on one
	/// object give that object twice.
	/// </summary>
	static GameObject[] On(params Component[] listeners) { return listeners.Select(c => c.gameObject).ToArray(); }

	static ButtonSwitch Button(float x, params Component[] listeners)
	{
		var button = Block("Switch", x).AddComponent<ButtonSwitch>();
		button.listeners = On(listeners);
		return button;
	}

	static Disassemble Part(string name, float x, float y = 0.9f, float size = 0.2f)
	{
		var go = Block(name, x, y, size);
		// PrepRigidbody goes on before Disassemble, and the Disassemble is returned, so callers
		// reach the object through .gameObject.
		go.AddComponent<PrepRigidbody>();
		return go.AddComponent<Disassemble>();
	}

	// A part that turns about the axis up to the angle either way and stays on.
	static Disassemble Turning(string name, float x, Vector3 axis, float angle)
	{
		var part = Part(name, x);
		part.rotationDirection = axis;
		part.rotationAngle = angle;
		// For example, Turning("Dial", 0, forward, 180) allows -180 to 180 about z.
		part.rotationMinAngle = -angle;
		part.disassembleOnExceedConstraint = false;
		return part;
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		// Passing false for worldPositionStays leaves the new child's local position at zero, so
		// it sits at the parent's origin and scales with the parent.
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	// Turns the view by those degrees a frame (x right, y up), the right button held.
	static void View(float x, float y, int frames)
	{
		// The degrees are divided by ten before being set as mouse axes; View(2, 0, 10) sets Mouse
		// X to 0.2 for ten frames, 20 degrees in all.
		Host.SetAxis("Mouse X", x / 10f);
		Host.SetAxis("Mouse Y", y / 10f);
		// With zero frames the right button is never held, so the view does not turn; the axes are
		// not reset here, so the next View call overwrites them.
		Host.SetMouseButton(1, frames > 0);
		Host.Step(frames);
		Host.SetMouseButton(1, false);
	}

	// Looks at the part off its centre (a drag takes a zero touch point for unset), then taps it.
	static void Tap(Component part, float off = 1f)
	{
		// The aim point is the centre moved by off times (0.03, 0.04): -1 aims below and left, and
		// 0.3 stays within 0.012 of the centre for the 0.1-wide keys.
		Vector3 eye = Camera.main.transform.eulerAngles, to = part.transform.position + off * new Vector3(0.03f, 0.04f, 0f);
		Vector3 look = Quaternion.LookRotation(to - Camera.main.transform.position).eulerAngles;
		// DeltaAngle takes the short way round, so eye.y 350 and look.y 10 give +20 rather than
		// -340. Pitch is eye minus look because a larger euler x looks further down, while
		// positive y turns the view up.
		View(Mathf.DeltaAngle(eye.y, look.y), Mathf.DeltaAngle(look.x, eye.x), 1);
		// This inner View(0, 0, 0) also zeroes the axes left over from aiming. A whole Tap
		// therefore runs four frames: one turning, one pressed, none dragging and two after
		// release.
		Drag(0f, 0f, 0);
	}

	// Holds the tapped part while the view turns, dragging it (no turn: a tap).
	static void Drag(float x, float y, int frames)
	{
		// The press gets a frame of its own before the view turns, and two frames follow the
		// release, so Drag(x, y, n) runs n + 3 frames before the next assert.
		Host.SetMouseButton(0, true);
		Host.Step();
		View(x, y, frames);
		Host.SetMouseButton(0, false);
		Host.Step(2);
	}

	static Liquid Liquid(float x, float fillRate)
	{
		// The cup starts at 0.05 of a 1.0 maximum. The first test gives the cup a rate of 0.01 and
		// the tank -0.01, and only checks that the cup rises past 0.1.
		var cup = Block("Cup", x, 0.5f).AddComponent<Liquid>();
		cup.liquid = Child<MeshRenderer>(cup, "Water").gameObject;
		cup.maxVolume = 1f;
		cup.volume = 0.05f;
		cup.fillRate = fillRate;
		return cup;
	}

	/// <summary>
	/// One button drives the flywheel's motor, the cup and the tank. The motor also moves a piston
	/// and plays a sound, and after the flywheel starts coming off, switching on no longer starts
	/// the motor.
	/// </summary>
	[Fact]
	public void SwitchRunsMotorFillsCupEmptiesTankCupTipsMotorLocks()
	{
		var wheel = Part("Flywheel", 1f, 0.9f, 0.4f);
		var motor = wheel.gameObject.AddComponent<Motor>();
		motor.linkedRotationDirection = Vector3.forward;
		// The wheel is its own listener, and the button below reaches it along with the cup and
		// the tank.
		wheel.listeners = On(wheel);
		var cup = Liquid(0.5f, 0.01f);
		var tank = Liquid(-0.5f, -0.01f);
		var recorder = Child<Recorder>(Camera.main, "Listener");
		tank.liquidListeners = On(recorder);
		var button = Button(0f, wheel, cup, tank);
		var piston = Block("Piston", 1f, 1.6f).transform;
		piston.gameObject.AddComponent<MotorLinearShaft>().linkedTranslationDirection = Vector3.up;
		// The piston at height 1.6 is the motor's only listener and moves along y.
		motor.motorListeners = On(piston);
		motor.motorSoundClip = motor.motorOffSoundClip = Resources.Load<AudioClip>("Hum");
		Play();
		Tap(button);
		Assert.True(button.isOn && motor.on);
		Host.Step(15);
		float angle = motor.transform.localEulerAngles.z;
		// After 15 frames the wheel's z angle lies between 60 and 120 degrees, and the piston must
		// sit at 1.6 + sin(angle) to three decimals; at 90 degrees that is 2.6.
		Assert.InRange(angle, 60f, 120f);
		Assert.Equal(1.6f + Mathf.Sin(angle * Mathf.Deg2Rad), piston.position.y, 3);
		Assert.True(cup.volume > 0.1f && cup.liquid.GetComponent<Renderer>().enabled);
		// Exactly one message, from the tank's liquidListeners, has reached the recorder by now.
		Assert.Equal(new[] { "OnLinkedDisassemble Disassembled" }, recorder.messages);
		var surface = cup.liquid.transform.localPosition;
		// A 180-degree turn about x puts the cup upside down; one frame later it must be empty,
		// with the water hidden and its surface moved.
		cup.transform.rotation = Quaternion.Euler(180f, 0f, 0f);
		Host.Step();
		Assert.True(cup.volume == 0f && !cup.liquid.GetComponent<Renderer>().enabled && surface != cup.liquid.transform.localPosition);
		Tap(button);
		Tap(button);
		Tap(button);	// off again before the motor's sound starts
		Host.Step(10);
		// Find returns null when no object has that name, so an object named Motor sound must
		// exist by now, or GetComponent throws.
		Assert.False(GameObject.Find("Motor sound").GetComponent<AudioSource>().isPlaying);
		Tap(button);
		Tap(motor);
		// Tapping the motor and dragging for one frame starts taking the wheel off. The next two
		// taps switch the button off and on again, and the motor must stay off.
		Drag(0f, 0f, 1); // the flywheel starts coming off
		Tap(button);
		Tap(button);
		Assert.True(button.isOn && !motor.on);
	}

	/// <summary>
	/// Turning the handle fills the sink, lifting the stopper drains it, and a blast empties it;
	/// the recorder must see the sink report not empty and then empty, in that order.
	/// </summary>
	[Fact]
	public void TapHandleFillsTheSinkStopperDrainsItBlastSpillsIt()
	{
		var sink = Part("Sink", -1f, 0.4f, 0.6f).gameObject.AddComponent<Sink>();
		sink.liquid = new GameObject("Water");
		// The water starts inactive and is only asserted active after filling.
		sink.liquid.SetActive(false);
		var handle = Turning("Handle", -1f, Vector3.forward, 90f);
		var tap = handle.gameObject.AddComponent<Tap>();
		tap.sink = sink;
		// The spout sits above at height 1.3 and the drain off to the side at x -2; the asserts
		// read their child particle systems.
		Disassemble spout = Part("Spout", -1f, 1.3f), drain = Part("Drain", -2f);
		ParticleSystem stream = Child<ParticleSystem>(spout, "Stream"), drip = Child<ParticleSystem>(drain, "Drip");
		tap.pipeTargets = new[] { spout, drain };
		var recorder = Child<ApplianceRecorder>(Camera.main, "Listener");
		handle.listeners = On(handle);
		sink.sinkListeners = On(handle, recorder);
		var stopper = Part("Stopper", -0.8f, 0.775f, 0.15f);
		stopper.constrainDirection = Vector3.up;
		stopper.constrainDistance = 0.2f;
		stopper.disassembleOnExceedConstraint = false;
		// The stopper may rise up to 0.2 along y and stays on past that; its listeners are the
		// sink and the handle.
		stopper.listeners = On(sink, handle);
		Play();
		Tap(handle);
		// Holding the handle, the view turns 2 degrees a frame for 10 frames, turning the handle
		// by 20 degrees.
		Drag(2f, 0f, 10);
		Host.Step(30);
		Assert.True(stream.isPlaying && sink.liquid.activeSelf && sink.volume > 0.02f);
		// An off of -1 aims 0.03 left of and 0.04 below the stopper's centre, still inside its
		// 0.075 half-width.
		Tap(stopper, -1f);
		float full = sink.volume;
		// Dragging up 10 degrees over 5 frames lifts the stopper, and the volume must drop below
		// what it held just before.
		Drag(0f, 2f, 5);
		Assert.True(sink.volume < full && drip.isPlaying);
		var bomb = Child<Bomb>(sink, "Bomb");
		bomb.radius = 0.3f;
		// SendMessage calls OnBomb on the Bomb's object, a child of the sink, with a radius of
		// 0.3.
		bomb.SendMessage("OnBomb");
		Assert.True(sink.volume == 0f && !sink.liquid.activeSelf);
		Assert.Equal(new[] { "OnSinkEmpty False", "OnSinkEmpty True" }, recorder.messages);
	}

	/// <summary>
	/// A pump shot runs water through the filter when the lever moves, and sets the other button's
	/// texture to Off and back to On. Twisting the filter changes its allowed distance, and a
	/// downward drag then takes it off.
	/// </summary>
	[Fact]
	public void PumpRunsItsCyclesLeverPoursFilterTwistsThenPullsOff()
	{
		var filter = Turning("Filter", -0.3f, Vector3.up, 45f);
		filter.gameObject.AddComponent<PortaFilter>();
		filter.gameObject.AddComponent<LinkedDisassemble>().thresholdDistance = 0.3f;
		filter.listeners = On(filter);
		var water = Child<ParticleSystem>(filter, "Water");
		var pump = Block("Pump button", 0.6f).AddComponent<WaterShot>();
		pump.extractionTime = 2f;
		pump.portafilterTargets = new[] { filter };
		// The lever turns ±45 degrees about z, and its only listener is the pump, so moving the
		// lever is what starts the water.
		var lever = Turning("Lever", 0.2f, Vector3.forward, 45f);
		lever.listeners = On(pump);
		var other = Block("Steam button", 1f).AddComponent<WaterShot>();
		other.onButtons = Resources.Load<Texture2D>("On");
		other.offButtons = Resources.Load<Texture2D>("Off");
		pump.otherButtons = On(other);
		Play();
		Tap(pump);
		// The texture's name is the one it was loaded under, so "Off" means the offButtons texture
		// is shown.
		Assert.Equal("Off", other.GetComponent<Renderer>().materials[0].mainTexture.name);
		Tap(lever);
		// Dragging 2 degrees left a frame for 5 frames, 10 degrees in all, opens the lever.
		Drag(-2f, 0f, 5);
		Assert.True(water.isPlaying);
		Host.Step(30);
		Assert.True(water.isPlaying);	// the lever's move doesn't shorten the run
		Host.Step(30);
		// The water still runs 30 frames into the run and has stopped 60 frames in.
		Assert.False(water.isPlaying);
		Assert.Equal("On", other.GetComponent<Renderer>().materials[0].mainTexture.name);
		// A second shot with the lever left open: a nudge that keeps it open starts the water.
		Tap(pump);
		Tap(lever);
		// Half a degree for one frame is a nudge that keeps the lever open.
		Drag(0.5f, 0f, 1);
		Assert.True(water.isPlaying);
		Host.Step(60);
		Tap(filter);
		Drag(-2f, 0f, 10);
		// The check is exact float equality, so the twist must store exactly 0.35.
		Assert.Equal(0.35f, filter.constrainDistance);
		Tap(filter);
		// Dragging down 30 degrees over 10 frames pulls the twisted filter off.
		Drag(0f, -3f, 10);
		Assert.Equal(DisassembleState.Disassembled, filter.GetDisassembleState());
	}

	/// <summary>
	/// The rice switch cooks for riceCookTime and then turns itself off. Opening the lid and
	/// dragging it shut sets isClosed and turns its switch off, and the toaster's tint and emission
	/// follow its button.
	/// </summary>
	[Fact]
	public void RiceCooksLidOpensAndClosedPressesItsSwitchToastBrowns()
	{
		var pot = Part("Pot", 0f, 0.4f, 0.4f);
		var rice = pot.gameObject.AddComponent<RicePot>();
		var raw = Part("Raw rice", 0f, 0.7f);
		rice.rawRice = raw.gameObject;
		var cooked = rice.cookedRice = new GameObject("Cooked rice");
		cooked.SetActive(false);
		rice.riceWater = new GameObject("Rice water");
		var cook = rice.riceSwitch = Button(-0.3f, pot);
		rice.riceSteam = Child<ParticleLinked>(pot, "Steam");
		var steam = Child<ParticleSystem>(rice.riceSteam, "Puff");
		rice.riceCookTime = 1f;
		var lid = Part("Lid", 0.3f);
		// The lid can never come off, so the drags below only turn it.
		lid.canDisassemble = lid.disassembleOnExceedConstraint = false;
		lid.listeners = On(lid, pot);
		var cover = lid.gameObject.AddComponent<RiceCover>();
		var open = cover.buttonSwitch = Button(0f, lid);
		cover.closeThreshold = 10f;
		var toaster = Block("Toaster", 1f, 0.3f, 0.4f);
		var glow = Block("Element", 1f, 0.3f).AddComponent<ToasterElement>();
		glow.onTint = Color.red;
		glow.transitionTime = 0.5f;
		var slice = Block("Bread", 1f, 0.45f).AddComponent<ToasterBread>();
		slice.toasterCollider = toaster;
		slice.blendMultiplier = slice.blackDivisor = 1f;
		slice.onTint = Color.black;
		slice.breadSmoke = Child<ParticleLinked>(slice, "Smoke");
		var smoke = Child<ParticleSystem>(slice.breadSmoke, "Puff");
		Renderer element = glow.GetComponent<Renderer>(), bread = slice.GetComponent<Renderer>();
		var toast = Button(0.6f, slice, glow);
		Play();
		Tap(cook);
		Host.Step();
		Assert.True(cook.isOn && steam.isPlaying);
		Host.Step(40);
		// After 40 more frames the rice is cooked: the switch is off, the steam has stopped and
		// the cooked rice is shown. !raw holds once the raw rice has been destroyed, because
		// Unity's Object tests false after destruction.
		Assert.True(!cook.isOn && !steam.isPlaying && cooked.activeSelf && !raw);
		Tap(open);
		Assert.False(cover.isClosed);
		Tap(cover);
		// The lid is dragged up 12 degrees (3 × 4) and then down 24 (3 × 8), so it closes past its
		// 10-degree threshold.
		Drag(0f, 3f, 4);
		Tap(cover);
		Drag(0f, -3f, 8);
		Assert.True(cover.isClosed && !open.isOn);
		Tap(toast);
		Host.Step(60);
		// After 60 frames the bread's _Blend is above 0.9, its colour is black by Color's
		// comparison, and the smoke is playing; the element's emission red is above 0.9.
		Assert.True(bread.material.GetFloat("_Blend") > 0.9f && bread.material.color == Color.black && smoke.isPlaying);
		Assert.True(element.material.GetColor("_Emission").r > 0.9f);
	}

	/// <summary>
	/// Turning the dial frees the safe's door and back panel; the keypad screen keeps only the last
	/// digitLimit digits.
	/// </summary>
	[Fact]
	public void DialFreesTheSafeDoorKeysShowTheLastDigits()
	{
		var safe = new GameObject("Safe").AddComponent<SafeDoor>();
		safe.door = Part("Door", 0f, 0.5f);
		safe.backPanel = Part("Back panel", -0.5f);
		safe.door.canDisassemble = safe.backPanel.canDisassemble = false;
		var dial = Turning("Dial", 0f, Vector3.forward, 180f);
		dial.listeners = On(safe);
		var screen = new GameObject("Screen").AddComponent<TextMesh>();
		PhoneKeypad[] keys = { Block("1", 0.4f, 0.9f, 0.1f).AddComponent<PhoneKeypad>(), Block("2", 0.6f, 0.9f, 0.1f).AddComponent<PhoneKeypad>() };
		foreach (PhoneKeypad key in keys)
		{
			// Each key types its object's name, "1" or "2", onto the shared screen.
			key.myNumber = key.name;
			key.screenText = screen;
			key.digitLimit = 3;
		}
		Play();
		Tap(dial);
		// Dragging 2 degrees left a frame for 30 frames, 60 degrees in all, must turn the dial far
		// enough to open the safe.
		Drag(-2f, 0f, 30);
		Assert.True(safe.played && safe.door.canDisassemble && safe.backPanel.canDisassemble);
		foreach (int i in new[] { 0, 1, 0, 1 })
			Tap(keys[i], 0.3f);
		// Typing 1, 2, 1, 2 with a limit of three leaves "212", the last three digits.
		Assert.Equal("212", keys[0].screenText.text);
	}

	static float[] Held(Recorder recorder, string message)
	{
		// Keeps messages that start with the name and a space, then parses the text after that
		// space; "OnHorn 0.1" gives 0.1. Both the parse and ApplianceRecorder's string join use
		// the current culture, so the two agree.
		return recorder.messages.Where(m => m.StartsWith(message + " ")).Select(m => float.Parse(m.Split(' ')[1])).ToArray();
	}

	/// <summary>
	/// The level's control pad reports how many seconds a key was held, the train moves with it,
	/// and More and Less show and hide the extra buttons; the rear throttle is checked last.
	/// </summary>
	[Fact]
	public void PadSendsSecondsHeldTheTrainFollowsThePadSlides()
	{
		var pad = UnityEngine.Object.FindObjectOfType<ControlGUI>();
		var recorder = Child<ApplianceRecorder>(Camera.main, "Listener");
		// The recorder is appended to the pad's existing listeners, so the level's own listeners,
		// the train among them, still get the messages.
		pad.listeners = pad.listeners.Append(recorder.gameObject).ToArray();
		pad.miscButtons = new[] { new ControlGUI.MiscButton { buttonName = "Horn", buttonKeyCode = KeyCode.H } };
		Play();
		Transform train = GameObject.Find("Train").transform, lever = GameObject.Find("Front lever").transform;
		float x = train.position.x;
		Host.PressKey("UpArrow", 10);
		Host.PressKey("H", 4);
		Host.SetKey("LeftArrow", true);
		Host.Step(10);
		// Holding left for 10 frames must report a held time between -0.4 and -0.2; held times for
		// left come out negative.
		Assert.InRange(Held(recorder, "OnHorizontalArrow").Last(), -0.4f, -0.2f);
		Host.SetKey("LeftArrow", false);
		Host.Step(30);
		float[] forward = Held(recorder, "OnForwardArrow"), horn = Held(recorder, "OnHorn");
		// Up held for 10 frames must pass 0.29 and H held for 4 frames must pass 0.09, and each
		// must report 0 after release.
		Assert.True(forward.Max() > 0.29f && horn.Max() > 0.09f && forward.Last() == 0f && horn.Last() == 0f);
		Assert.True(train.position.x > x + 0.1f && lever.localEulerAngles.z != 0f);
		Host.Click("More");
		Host.Step(5);
		// After More, a button labelled Horn must be among the texts shown; after Less, Back must
		// no longer be shown.
		Assert.Contains("[button] Horn", Host.ShownTexts());
		Host.Click("Back");
		Assert.True(Held(recorder, "OnBackArrow").Max() > 0f);
		Host.Click("Less");
		Host.Step(5);
		Assert.DoesNotContain("[button] Back", Host.ShownTexts());
		// The rear lever is the front one's mirror: pulled back, it drives the train forward.
		x = train.position.x;
		// Pulling the rear lever back by -40, then ending the drag, must move the train to a
		// larger x.
		train.SendMessage("OnRearThrottleRotation", -40f);
		train.SendMessage("OnThrottleDragStop");
		Host.Step(10);
		Assert.True(train.position.x > x);
	}
}

// Also keeps the messages of the sink and of the control pad.
public class ApplianceRecorder : Recorder
{
	/// <summary>
	/// Each message is its name, one space and the argument, the form Held splits; a bool prints as
	/// False or True.
	/// </summary>
	void OnSinkEmpty(bool empty) { messages.Add("OnSinkEmpty " + empty); }
	void OnForwardArrow(float held) { messages.Add("OnForwardArrow " + held); }
	void OnBackArrow(float held) { messages.Add("OnBackArrow " + held); }
	void OnHorn(float held) { messages.Add("OnHorn " + held); }
	void OnHorizontalArrow(float held) { messages.Add("OnHorizontalArrow " + held); }
}
