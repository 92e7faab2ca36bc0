/*
 * Checks the orbit camera's 3D and VR viewing modes, the menu shown when looking down, and SteamVR
 * controller input. Some cases use a full level and others a hand-built rig. Rig sets viewing mode
 * 4 and builds an inactive camera with a disabled VR input module and a hidden reticle. A test
 * adds what it needs and then activates the camera. Controller attaches a button tracker to device
 * 1 and returns the device, which Press drives frame by frame. VrListener collects the seconds
 * that each held-button message reports.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR;
using Xunit;

// VR and 3D mode.
public class VrTests : GameTest
{
	/// <summary>
	/// Both touchpad sides share the Pad id. The axis set before a press tells them apart.
	/// </summary>
	const EVRButtonId Pad = EVRButtonId.k_EButton_SteamVR_Touchpad, Trigger = EVRButtonId.k_EButton_SteamVR_Trigger;

	// The camera as a level holds it, built inactive so the test can add to it before it starts.
	static MouseOrbit Rig()
	{
		// The mode is set before the rig exists, so the orbit scripts find it when they start.
		GameManager.GetInstance().SetViewingMode3D(4);
		// The module starts disabled, and the tests expect turning on VR to enable it.
		new GameObject("EventSystem").AddComponent<EventSystem>().gameObject.AddComponent<VRInputModule>().enabled = false;
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		// Deactivating before adding components holds back their start until the test activates
		// the camera.
		camera.SetActive(false);
		camera.AddComponent<Camera>();
		var reticle = new GameObject("Reticle");
		reticle.transform.SetParent(camera.transform, false);
		camera.AddComponent<VRMouseOrbit>().reticle = reticle.AddComponent<GvrReticle>();
		// Hidden at first, and the tests expect it to show only in VR mode.
		reticle.SetActive(false);
		return camera.AddComponent<MouseOrbit>();
	}

	// The right controller (device 1), released, with buttons on its touchpad's sides and its trigger.
	static SteamVR_Controller.Device Controller(params GameObject[] listeners)
	{
		var go = new GameObject("Controller (right)");
		go.AddComponent<SteamVR_TrackedObject>().index = SteamVR_TrackedObject.EIndex.Device1;
		var tracker = go.AddComponent<SteamVRControllerTracker>();
		// Each tuple gives a name, a button id and a touchpad direction. The two pad entries
		// differ only by direction.
		tracker.buttonTrackers = new[] { ("WeaponLeft", Pad, Vector2.left), ("WeaponRight", Pad, Vector2.right), ("TopTrigger", Trigger, Vector2.zero) }
			.Select(b => new SteamVRControllerTracker.SteamVRButtonTracker { buttonName = b.Item1, buttonKeyCode = b.Item2, direction = b.Item3 }).ToArray();
		tracker.listeners = listeners;
		// Device 1 matches the Device1 index given to the tracked object above.
		SteamVR_Controller.Device device = SteamVR_Controller.Input(1);
		// All buttons start released, so the test's first press counts as a new one.
		device.hairTrigger = false;
		device.SetPress(Pad, false);
		device.SetPress(Trigger, false);
		return device;
	}

	static T Ui<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		// When T is RectTransform, this returns the one the object was built with. Otherwise it
		// adds T.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static void Press(SteamVR_Controller.Device device, EVRButtonId button, Vector2 side, int frames)
	{
		device.axis = side;
		device.SetPress(button, true);
		// Holds the button for the given frames, then releases it and steps two more so the
		// release is seen.
		Host.Step(frames);
		device.SetPress(button, false);
		Host.Step(2);
	}

	/// <summary>
	/// Viewport rects: Full for a single view, Left and Right for the halves of a split.
	/// </summary>
	static readonly Rect Full = new Rect(0f, 0f, 1f, 1f), Left = new Rect(0f, 0f, 0.5f, 1f), Right = new Rect(0.5f, 0f, 0.5f, 1f);

	// With the hand: a tap selects the part ahead, then a drag while the view strafes by the key.
	static void TapAndDrag(string strafeKey)
	{
		// Alpha2 picks the hand, as the weapon bar maps it.
		Host.PressKey("Alpha2");
		Host.SetMousePosition(640f, 360f);
		// A press and release at the screen centre is the tap. The next press, held while the
		// strafe key is down, is the drag.
		Press(0, true);
		Press(0, false);
		Host.Step();
		Press(0, true);
		Host.PressKey(strafeKey, 20);
		Press(0, false);
		// Thirty frames let the part come away before its state is read.
		Host.Step(30);
	}

	[Fact]
	public void ALevelShowsOneViewOutside3DTheSplitInVRAndItsPartsComeOffInBoth()
	{
		Host.RegisterScene("House0", () => LevelScene.Build(0, false));
		Host.LoadScene("House0");
		Host.Step(30);
		MouseOrbit orbit = Object.FindObjectOfType<MouseOrbit>();
		VRMouseOrbit vr = orbit.GetComponent<VRMouseOrbit>();
		VRInputModule module = EventSystem.current.GetComponent<VRInputModule>();
		Transform main = Camera.main.transform, second = orbit.transform.Find("Secondary Camera");
		Assert.Equal(Full, Camera.main.rect);
		Assert.False(second.GetComponent<Camera>().enabled);

		// Mode 4 is the one the toggle turns into the split VR view.
		GameManager.GetInstance().SetViewingMode3D(4);
		Host.Click("MoreArrow");
		Host.Step(10);
		Host.Click("Toggle3D");
		Host.Step();
		Assert.True(Input.gyro.enabled && vr.reticle.gameObject.activeSelf && module.enabled);
		Assert.Equal(Right, Camera.main.rect);
		Assert.Equal(Left, second.GetComponent<Camera>().rect);
		Assert.True(second.GetComponent<Camera>().enabled);
		// The eyes sit 0.06 to 0.07 apart, yet they aim at the same point 50 units ahead.
		Assert.InRange(Vector3.Distance(main.position, second.position), 0.06f, 0.07f);
		Assert.InRange(Vector3.Distance(main.position + 50f * main.forward, second.position + 50f * second.forward), 0f, 0.001f);
		Host.SetAxis("Mouse Y", 0.9f);	// up at the latch
		// Holding the right button with Mouse Y up turns the view. The axis is cleared before
		// release so the turn stops.
		Press(1, true);
		Host.SetAxis("Mouse Y", 0f);
		Press(1, false);
		TapAndDrag("A");
		Assert.Equal(DisassembleState.Disassembled, GameObject.Find("Latch").GetComponent<Disassemble>().GetDisassembleState());

		Host.Click("Toggle3D");
		Host.Step();
		// Turning 3D off undoes the gyro, reticle, input module and split all at once.
		Assert.False(orbit.IsTurnOn3D() || vr.reticle.gameObject.activeSelf || module.enabled || Input.gyro.enabled);
		Assert.Equal(Full, Camera.main.rect);
		Assert.False(second.GetComponent<Camera>().enabled);
		// Puts the camera back in front of the panel so the tap finds it.
		main.position = new Vector3(0f, 1f, -3f);	// back before the panel
		main.rotation = Quaternion.identity;
		int parts = GameManager.GetInstance().GetParts();
		TapAndDrag("D");
		Assert.Equal(DisassembleState.Disassembled, GameObject.Find("Panel").GetComponent<Disassemble>().GetDisassembleState());
		// One fewer part is left to take off.
		Assert.Equal(parts - 1, GameManager.GetInstance().GetParts());
	}

	[Fact]
	public void EachViewingModeGivesItsOwnViewWithoutVRInput()
	{
		MouseOrbit orbit = Rig();
		orbit.gameObject.SetActive(true);
		Host.Step();
		Camera main = Camera.main, second = orbit.transform.Find("Secondary Camera").GetComponent<Camera>();
		GameObject reticle = orbit.GetComponent<VRMouseOrbit>().reticle.gameObject;
		// Modes 3, 2 and 1 each split the screen without gyro or reticle.
		foreach (int mode in new[] { 3, 2, 1 })
		{
			GameManager.GetInstance().SetViewingMode3D(mode);
			orbit.TurnOn3D(true);
			Host.Step();
			Assert.False(Input.gyro.enabled || reticle.activeSelf);
			Assert.True(second.enabled);
			Assert.Equal(mode == 1 ? Left : Right, main.rect);	// cross-eye swaps the halves
			Assert.Equal(mode == 1 ? Right : Left, second.rect);
			orbit.TurnOn3D(false);
			Host.Step();
			Assert.Equal(Full, main.rect);
			Assert.False(second.enabled);
		}

		// Wiggle: one full view that swings between the two eyes' places about the gaze point.
		Vector3 home = main.transform.position, gaze = home + 50f * main.transform.forward;
		// Mode 0 is the wiggle.
		GameManager.GetInstance().SetViewingMode3D(0);
		orbit.TurnOn3D(true);
		var places = new List<float>();
		// Over eight frames the view must be seen both at home and a full eye spacing away.
		for (int frame = 0; frame < 8; frame++)
		{
			Host.Step();
			Assert.Equal(Full, main.rect);
			Assert.False(second.enabled || reticle.activeSelf);
			Assert.InRange(Vector3.Distance(gaze, main.transform.position + 50f * main.transform.forward), 0f, 0.001f);
			places.Add(Vector3.Distance(home, main.transform.position));
		}
		Assert.Contains(places, d => d < 0.001f);
		Assert.Contains(places, d => d > 0.06f && d < 0.07f);
		orbit.TurnOn3D(false);
		Host.Step();
		// Turning the wiggle off returns the camera to where it started.
		Assert.InRange(Vector3.Distance(home, main.transform.position), 0f, 0.001f);
	}

	[Fact]
	public void LookingDownShowsTheMenuAheadUntilTheViewRisesPast60Degrees()
	{
		MouseOrbit orbit = Rig();
		var hud = new GameObject("HUD", typeof(RectTransform)).AddComponent<Canvas>();
		var enabler = orbit.gameObject.AddComponent<VRUIEnabler>();
		enabler.ui = hud.gameObject;
		enabler.uiScaleFactor = 0.01f * Vector3.one;
		enabler.uiShader = Shader.Find("UI/Overlay");
		Shader screen = Canvas.GetDefaultCanvasMaterial().shader;
		// Added disabled, so turning 3D on alone must switch the canvas to world space.
		enabler.enabled = false;
		orbit.gameObject.SetActive(true);
		Host.Step();
		orbit.TurnOn3D(true);
		Assert.Equal(RenderMode.WorldSpace, hud.renderMode);
		Assert.False(hud.enabled);

		Transform view = orbit.transform;
		view.rotation = Quaternion.Euler(70f, 0f, 0f);
		Host.Step();
		Assert.True(hud.enabled);
		// Worked: the menu is placed 5 units along the view and 2 below it, as seen at 70 degrees.
		// At 40 degrees it stays there, so it is fixed where it appeared and does not follow the
		// view.
		Vector3 shown = view.position + 5f * view.forward - 2f * view.up;
		Assert.InRange(Vector3.Distance(shown, hud.transform.position), 0f, 0.001f);
		Assert.Equal(0.01f * Vector3.one, hud.transform.localScale);
		Assert.Equal(enabler.uiShader, Canvas.GetDefaultCanvasMaterial().shader);
		view.rotation = Quaternion.Euler(40f, 0f, 0f);
		Host.Step();
		Assert.True(hud.enabled);
		Assert.InRange(Vector3.Distance(shown, hud.transform.position), 0f, 0.001f);
		// At 20 degrees the menu hides and the default shader comes back.
		view.rotation = Quaternion.Euler(20f, 0f, 0f);
		Host.Step();
		Assert.False(hud.enabled);
		Assert.Equal(screen, Canvas.GetDefaultCanvasMaterial().shader);

		view.rotation = Quaternion.Euler(70f, 0f, 0f);
		Host.Step();
		// Turning 3D off while the menu shows restores screen space, unit scale and the default
		// shader.
		orbit.TurnOn3D(false);
		Assert.Equal(screen, Canvas.GetDefaultCanvasMaterial().shader);
		Assert.True(hud.enabled);
		Assert.Equal(RenderMode.ScreenSpaceOverlay, hud.renderMode);
		Assert.Equal(Vector3.one, hud.transform.localScale);
	}

	[Fact]
	public void ControllerTapSelectsThePartAheadAndAHeldButtonTellsForHowLong()
	{
		MouseOrbit orbit = Rig();
		var listener = new GameObject("Listener").AddComponent<VrListener>();
		SteamVR_Controller.Device device = Controller(listener.gameObject);
		TouchAnim part = Part("Knob", new Vector3(0f, 0f, 3f)).GetComponent<TouchAnim>();
		GameObject hand = Host.Prefab("Hand");
		hand.AddComponent<Weapon>().productTag = "WEAPON_HAND";
		orbit.gameObject.SetActive(true);
		Host.Step();
		// The hand prefab reaches the orbit by message, as the weapon bar sends it.
		orbit.SendMessage("OnSetBombPrefab", hand);
		orbit.TurnOn3D(true);
		// A hair-trigger pull and release, two steps each, is the tap that selects the part
		// straight ahead.
		device.hairTrigger = true;
		Host.Step(2);
		device.hairTrigger = false;
		Host.Step(2);
		Assert.True(part.GetSelected());
		Assert.Equal(part.transform, orbit.GetComponent<VRMouseOrbit>().target);

		int before = listener.weaponRight.Count;
		Press(device, Pad, Vector2.right, 3);
		float[] told = listener.weaponRight.Skip(before).ToArray();
		// Worked: three held frames report 0, 1 and 2 thirtieths of a second. The two frames after
		// release report 0, and the left side never reports more than 0.
		Assert.Equal(new[] { 0f, 1f, 2f, 0f, 0f }, told.Select(s => Mathf.Round(s * 30f)));
		Assert.All(listener.weaponLeft, s => Assert.Equal(0f, s));
	}

	[Fact]
	public void ControllerSetsTheSlowMotionAndTheTriggerSpeedsItUpOnlyWhileHeld()
	{
		MouseOrbit orbit = Rig();
		SteamVR_Controller.Device device = Controller();
		Part("Panel", new Vector3(0f, 0f, 3f));
		var hud = new GameObject("LevelUI", typeof(RectTransform)).AddComponent<LevelUI>();
		hud.mouseOrbit = orbit;
		hud.bombDuration = 100f;
		// Every field that LevelUI uses gets its own object, so the HUD can run outside a level.
		hud.scoreText = Ui<Text>(hud, "Score");
		hud.timeText = Ui<Text>(hud, "Time");
		hud.partsText = Ui<Text>(hud, "Parts");
		hud.timeSlider = Ui<Scrollbar>(hud, "Time slider");
		hud.timeSlider.onValueChanged.AddListener(hud.OnTimeSlider);
		// The slider starts hidden, and the trigger press must show it.
		hud.timeSlider.gameObject.SetActive(false);
		// One object fills all three panels, and another fills all three look pads.
		hud.completePanel = hud.bombLockButton = hud.bombUnlockButton = Ui<RectTransform>(hud, "Panels").gameObject;
		hud.cameraLook = hud.cameraLookFly = hud.cameraLookFlyMode = Ui<RectTransform>(hud, "Look pad").gameObject;
		hud.bottomBar = Ui<HorizontalLayoutGroup>(hud, "Bottom bar").gameObject;
		hud.adPanel = Ui<LayoutElement>(hud, "Ad").gameObject;
		hud.bombExplodeButton = Ui<RectTransform>(hud, "Bomb").gameObject;
		orbit.gameObject.SetActive(true);
		Host.Step();
		orbit.TurnOn3D(true);
		// Placing a bomb is what brings up the HUD's slow-motion controls.
		hud.OnBombPlaced(new GameObject("Dynamite"));
		Host.Step();

		Press(device, Trigger, Vector2.zero, 1);
		Assert.True(hud.timeSlider.gameObject.activeSelf);
		// Twenty frames on the left pad side bring the time scale to between 0.4 and 0.6, and the
		// slider follows.
		Press(device, Pad, Vector2.left, 20);
		float slow = Time.timeScale;
		Assert.InRange(slow, 0.4f, 0.6f);
		Assert.Equal(slow, hud.timeSlider.value);
		// The held trigger speeds time up. Ten frames after release, the scale is back at the slow
		// value set before.
		Press(device, Trigger, Vector2.zero, 5);
		Assert.True(Time.timeScale > slow);
		Host.Step(10);
		Assert.Equal(slow, Time.timeScale);
		hud.timeSlider.value = 0.9f;	// the player's own drag
		Host.Step(10);
		Assert.Equal(0.9f, Time.timeScale);
	}
}

// Keeps the seconds each held-button message gives.
public class VrListener : MonoBehaviour
{
	/// <summary>
	/// Public so tests can read them. Entries keep the order in which the messages arrived.
	/// </summary>
	public readonly List<float> weaponLeft = new List<float>(), weaponRight = new List<float>();

	void OnWeaponLeft(float seconds) { weaponLeft.Add(seconds); }
	void OnWeaponRight(float seconds) { weaponRight.Add(seconds); }
}
