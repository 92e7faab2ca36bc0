// The level scenes "House0" … "House14": a small cabinet to take apart (a latch that turns out to its angle and drops a bolt, a panel
// that slides off once the latch is off, a lamp whose switch tells a listener), a toy train that the control pad
// drives, the ground, the camera with the player's controls, the HUD with its weapon bar and control pad, and the
// weapons as prefabs.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class LevelScene
{
	/// <summary>
	/// Filled once by MakeWeapons and kept across builds; both HUDs read it.
	/// </summary>
	static GameObject[] weapons;

	/// <summary>
	/// Screens.Make comes first because each GUI copies the screens' static fields when it is
	/// wired, and MakeWeapons runs before either HUD because both read weapons; only the non-ui HUD
	/// gets the train.
	/// </summary>
	public static void Build(int level, bool ui)
	{
		Screens.Make();
		MakeWeapons();
		var ground = new GameObject("Ground");
		// The 1-high box centred at y -0.5 spans y -1 to 0, so its top face is at world y 0, where
		// the cabinet and the train's wheels rest.
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
		ground.layer = PartsLayer;	// a surface that tools and bombs are placed on
		Cabinet();
		GameObject train = Train();
		GameObject camera = Camera();
		var events = new GameObject("EventSystem") { tag = "DontDestroyOnLoad" };	// LevelGUI.DestroyLevel keeps it for the menu
		events.AddComponent<EventSystem>();
		events.AddComponent<VRInputModule>().enabled = false;
		if (ui)
			UiScreens.Hud(level, camera, weapons);
		else
			Hud(level, camera, train);
	}

	static int PartsLayer { get { return LayerMask.NameToLayer("Weapon"); } }

	/// <summary>
	/// SetParent with false keeps the local values, so position and size are in the parent's space;
	/// each block gets its own material.
	/// </summary>
	static GameObject Block(string name, Transform parent, Vector3 position, Vector3 size)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		go.transform.localScale = size;
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>
	/// Returns the Disassemble so that the caller can set that part's fields.
	/// </summary>
	static Disassemble Part(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject go = Block(name, parent, position, size);
		go.layer = PartsLayer;
		go.AddComponent<TouchAnim>();
		go.AddComponent<PrepRigidbody>();
		return go.AddComponent<Disassemble>();
	}

	static void Cabinet()
	{
		// The body is 2 high about y 1, so it stands from y 0 to 2; being 1 deep, its front face
		// is at local z -0.5.
		var cabinet = new GameObject("Cabinet").transform;
		cabinet.position = new Vector3(0f, 1f, 2f);
		Block("Body", cabinet, Vector3.zero, new Vector3(2f, 2f, 1f));
		// The latch (0.2 deep at z -0.6) spans -0.7 to -0.5, and the bolt and panel (0.1 deep at
		// -0.55) span -0.6 to -0.5, so all three sit against that face.
		Disassemble latch = Part("Latch", cabinet, new Vector3(0f, 0.4f, -0.6f), new Vector3(0.6f, 0.4f, 0.2f));
		latch.rotationDirection = Vector3.forward;
		latch.rotationAngle = 45f;
		Disassemble bolt = Part("Bolt", cabinet, new Vector3(-0.6f, 0.9f, -0.55f), new Vector3(0.3f, 0.1f, 0.1f));
		bolt.isOptional = true;
		bolt.isScoring = false;
		// The bolt hears the latch only through the latch's listeners, which are set below.
		var release = bolt.gameObject.AddComponent<LinkedDisassemble>();
		release.linkedDisassembleMode = "OnLinkedRotation";
		release.thresholdDistance = 40f;
		latch.listeners = new[] { bolt.gameObject };
		Disassemble panel = Part("Panel", cabinet, new Vector3(0f, 0f, -0.55f), new Vector3(1.6f, 1.6f, 0.1f));
		panel.constrainDirection = Vector3.right;
		panel.constrainDistance = 1.5f;
		panel.prerequisites = new[] { latch.gameObject };
		// At 0.4 high and y 1.2, the lamp spans 1.0 to 1.4 and sits on the body's top.
		Disassemble lamp = Part("Lamp", cabinet, new Vector3(0f, 1.2f, 0f), new Vector3(0.4f, 0.4f, 0.4f));
		lamp.constrainDirection = Vector3.up;
		lamp.constrainDistance = 1f;
		// This object is a child of the cabinet, not of the lamp, so it does not follow the lamp
		// when the lamp moves.
		var light = new GameObject("Lamp light");
		light.transform.SetParent(cabinet, false);
		light.AddComponent<AudioSource>().clip = Art.Sound("Click");
		light.AddComponent<LinkedSound>();
		lamp.listeners = new[] { light };
	}

	// Its wheels are optional parts, so the level's count stays the cabinet's; the levers follow the throttle.
	static GameObject Train()
	{
		var go = new GameObject("Train");
		// With the train at y 0.3, a wheel centred at local -0.1 with radius 0.2 reaches down to
		// world y 0, the ground's top.
		go.transform.position = new Vector3(-6f, 0.3f, 6f);
		Block("Boiler", go.transform, new Vector3(0f, 0.3f, 0f), new Vector3(1.6f, 0.5f, 0.6f));
		var train = go.AddComponent<Train>();
		train.forwardDirection = Vector3.right;
		train.carUpAxis = Vector3.up;
		train.topSpeed = 2f;
		train.accelerationMultiplier = 0.01f;
		train.prerequisites = new Disassemble[0];
		// ToArray runs the lambda at once: x -0.5 makes the rear wheel and x 0.5 the front wheel,
		// which is the only drive wheel. Each wheel is 0.1 thick at z -0.35, so it spans -0.4 to
		// -0.3, just outside the boiler's side.
		train.wheels = new[] { -0.5f, 0.5f }.Select(x =>
		{
			Disassemble wheel = Part(x > 0f ? "Front wheel" : "Rear wheel", go.transform, new Vector3(x, -0.1f, -0.35f), new Vector3(0.4f, 0.4f, 0.1f));
			wheel.isOptional = true;
			return new Train.CarWheel { wheel = wheel, rotateDirection = Vector3.back, radius = 0.2f, isDriveWheel = x > 0f };
		}).ToArray();
		// At 0.3 high and y 0.7, a lever spans 0.55 to 0.85, so it starts on the boiler's top at
		// 0.3 + 0.25.
		train.frontThrottleObj = Lever("Front lever", go.transform, 0.6f);
		train.rearThrottleObj = Lever("Rear lever", go.transform, -0.6f);
		return go;
	}

	static GameObject Lever(string name, Transform train, float x)
	{
		GameObject go = Block(name, train, new Vector3(x, 0.7f, 0f), new Vector3(0.05f, 0.3f, 0.05f));
		var follow = go.AddComponent<LinkedMovement>();
		follow.linkedMovementMode = LinkedMovementMode.Rotation;
		follow.linkedRotationDirection = Vector3.forward;
		return go;
	}

	static GameObject Camera()
	{
		var go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0f, 1f, -3f);
		go.AddComponent<Camera>();
		go.AddComponent<CharacterController>().height = 1.7f;
		go.AddComponent<MouseOrbit>();
		var orbit = go.AddComponent<VRMouseOrbit>();
		var reticle = new GameObject("Reticle");
		reticle.transform.SetParent(go.transform, false);
		orbit.reticle = reticle.AddComponent<GvrReticle>();
		reticle.SetActive(false);
		return go;
	}

	static GameObject Weapon(string name, string productTag)
	{
		GameObject prefab = Host.Prefab(name);
		prefab.layer = PartsLayer;
		var weapon = prefab.AddComponent<Weapon>();
		weapon.name = name;
		weapon.productTag = productTag;
		prefab.AddComponent<AudioSource>();
		return prefab;
	}

	static void MakeWeapons()
	{
		// weapons[0] tests false once that prefab is destroyed, so a live set is reused and a
		// destroyed one is rebuilt.
		if (weapons != null && weapons[0])
			return;
		GameObject hand = Weapon("Hand", "WEAPON_HAND"), eye = Weapon("Eye", "WEAPON_EYE"), dynamite = Weapon("Dynamite", "WEAPON_DYNAMITE"), cannon = Weapon("Cannon", "WEAPON_CANNON");
		dynamite.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.4f, 0.2f);
		var bomb = dynamite.AddComponent<Bomb>();
		bomb.power = 500f;
		bomb.radius = 3f;
		cannon.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.6f);
		// The shell waits, inactive, at the barrel's mouth: the launcher copies it for each shot.
		var shell = new GameObject("Shell");
		shell.transform.SetParent(cannon.transform, false);
		// The cannon's box is 0.6 deep and ends at z 0.3; a shell of radius 0.1 centred at z 0.4
		// just touches it.
		shell.transform.localPosition = new Vector3(0f, 0.2f, 0.4f);
		// The shell is deactivated before its components are added, so they do not Awake on this
		// template.
		shell.SetActive(false);
		shell.AddComponent<SphereCollider>().radius = 0.1f;
		shell.AddComponent<Rigidbody>();
		var projectile = shell.AddComponent<Projectile>();
		projectile.velocity = new Vector3(0f, 0f, 20f);
		projectile.armTime = 0.1f;
		var shellBomb = shell.AddComponent<Bomb>();
		shellBomb.power = 300f;
		shellBomb.radius = 2f;
		var launcher = cannon.AddComponent<ProjectileLauncher>();
		launcher.projectilePrefab = shell;
		launcher.repeatCount = 1;
		launcher.repeatDelay = 1f;
		// This order fixes the slots: eye is on key 1, hand on key 2, dynamite on key 3 and cannon
		// on key 4.
		weapons = new[] { eye, hand, dynamite, cannon };
	}

	static void Hud(int level, GameObject camera, GameObject train)
	{
		var hud = new GameObject("HUD");
		var levelGui = hud.AddComponent<LevelGUI>();
		Screens.Wire(levelGui);
		levelGui.icons = new[] { "Restart", "Menu", "Save", "Share", "Cancel", "LessArrow", "MoreArrow", "Toggle3D", "Camera", "Bomb", "BombLocked", "LookLocked", "LookFar", "LookFarDeadZone", "LookHelp", "Reticle" };
		levelGui.level = level;
		levelGui.levelName = "House " + level;
		levelGui.mouseOrbit = camera.GetComponent<MouseOrbit>();
		levelGui.completeSound = Art.Sound("Complete");
		levelGui.cameraSound = Art.Sound("Camera");
		var bar = new GameObject("Weapon bar");
		bar.transform.SetParent(hud.transform, false);
		bar.AddComponent<AudioSource>();
		var weaponGui = bar.AddComponent<WeaponGUI>();
		Screens.Wire(weaponGui);
		weaponGui.icons = new[] { "Shop", "Less", "More", "Undo" };
		weaponGui.buttonSound = Art.Sound("Button");
		weaponGui.weaponList = weapons.Select(w => w.GetComponent<Weapon>()).ToArray();
		// Button i selects weaponList[i] and answers to KeyCode.Alpha1 + i.
		weaponGui.weaponButtons = Enumerable.Range(0, weapons.Length).Select(i => new WeaponGUI.WeaponButton { weaponIdx = i, buttonKeyCode = KeyCode.Alpha1 + i }).ToArray();
		// The weapon bar tells the camera and the HUD; the control pad below tells only the train.
		weaponGui.listeners = new[] { camera, hud };
		var pad = new GameObject("Control pad");
		pad.transform.SetParent(hud.transform, false);
		var controlGui = pad.AddComponent<ControlGUI>();
		Screens.Wire(controlGui);
		controlGui.icons = new[] { "Less", "More", "Forward", "Back", "Left", "Right" };
		controlGui.listeners = new[] { train };
		levelGui.subGUIs = new BaseGUI[] { weaponGui, controlGui };
	}
}
