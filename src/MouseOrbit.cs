using UnityEngine;
using System.Collections.Generic;

// Beside VRMouseOrbit on the camera object, which does the selecting, dragging, walking and looking.
// This one turns 3D/VR on and off, makes the 3D view of the chosen viewing mode (VR's is VRMouseOrbit's
// own), hands VRMouseOrbit its second eye's camera and the HUD objects to tell about placed tools and
// bombs, keeps the HUD's look pad and zones, and toggles fly mode.
[AddComponentMenu("Camera-Control/MouseOrbit")]
public class MouseOrbit : MonoBehaviour
{
	public bool turnOn3D = false;

	const float doubleTapTime = 0.5f;	// seconds of real time between the two taps or Space presses
	const float wiggleTime = 0.125f;	// seconds of real time each eye's place is shown in wiggle mode
	const float gazeDistance = 50f;	// the eyes turn about the point this far ahead, as in VRMouseOrbit

	private VRMouseOrbit vrMouseOrbit;
	private bool vrMouseOrbitInScene;
	private Camera secondaryCamera;
	private bool applied3D;
	private bool cameraLookFly;
	private bool hitCameraLookDeadZone;
	private bool pressOnGui;
	private float lastLookTapTime = -1f;
	private float lastSpaceTime = -1f;
	private float wiggleAngle;
	private Rect cameraLookZone = new Rect(0, 0, 0, 0);
	private float cameraLookScale = 1;
	private float scale = 1;
	private Rect[] guiElements = new Rect[0];
	private Rect[] deadZones = new Rect[0];

	void Start()
	{
		vrMouseOrbit = GetComponent<VRMouseOrbit>();
		if (vrMouseOrbit)
		{
			GameObject eye = new GameObject("Secondary Camera");
			eye.transform.parent = transform;
			secondaryCamera = eye.AddComponent<Camera>();
			Camera main = GetComponent<Camera>();
			if (main)
			{
				secondaryCamera.fieldOfView = main.fieldOfView;
				secondaryCamera.nearClipPlane = main.nearClipPlane;
				secondaryCamera.farClipPlane = main.farClipPlane;
			}
			secondaryCamera.enabled = false;
			vrMouseOrbit.SetSecondaryCamera(secondaryCamera);

			List<GameObject> listeners = new List<GameObject>();
			foreach (MonoBehaviour hud in FindObjectsOfType<MonoBehaviour>())
				if ((hud is LevelGUI || hud is LevelUI || hud is WeaponGUI || hud is WeaponUI) && !listeners.Contains(hud.gameObject))
					listeners.Add(hud.gameObject);
			vrMouseOrbit.SetListeners(listeners);
		}
		// VRMouseOrbit stays as the scene has it until VR is turned on, and is put back so when 3D
		// is turned off (VRDisable switches it off).
		if (vrMouseOrbit)
			vrMouseOrbitInScene = vrMouseOrbit.enabled;
		if (turnOn3D)
			Apply3D();
	}

	void Update()
	{
		// LevelGUI flips turnOn3D itself.
		if (turnOn3D != applied3D)
			Apply3D();

		// The look pad: held by the first finger or by the pressed mouse; a double tap on its centre,
		// or Space pressed twice, toggles between walking and flying.
		bool tapped = false;
		bool began;
		Vector3 point = Input.mousePosition;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			point = touch.position;
			began = touch.phase == TouchPhase.Began;
			hitCameraLookDeadZone = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && ProcessHitCameraLook(point);
			tapped = touch.phase == TouchPhase.Ended && TouchTracker.GetTapCount(touch) == 1;
		}
		else
		{
			began = StylusTracker.touchPhase == TouchPhase.Began;
			hitCameraLookDeadZone = Input.GetMouseButton(0) && ProcessHitCameraLook(point);
			tapped = StylusTracker.touchPhase == TouchPhase.Ended && StylusTracker.GetTapCount() == 1;
			// A press that began on the HUD is the HUD's: its tap does not reach VRMouseOrbit, which acts
			// on taps in the scene (and leaves such a press alone, see IsPressOnGui).
			if (StylusTracker.touchPhase == TouchPhase.Ended && pressOnGui)
				StylusTracker.Reset();
		}
		if (began)
			pressOnGui = System.Array.Exists(guiElements, element => element.Contains(new Vector2(point.x, Screen.height - point.y)));
		Vector2 centre = new Vector2(cameraLookZone.center.x, Screen.height - cameraLookZone.center.y);
		if (tapped && ProcessHitCameraLook(point) && Vector2.Distance(point, centre) <= 20 * cameraLookScale)
		{
			if (Time.realtimeSinceStartup - lastLookTapTime <= doubleTapTime)
			{
				cameraLookFly = !cameraLookFly;
				lastLookTapTime = -1f;
			}
			else
				lastLookTapTime = Time.realtimeSinceStartup;
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			if (Time.realtimeSinceStartup - lastSpaceTime <= doubleTapTime)
			{
				cameraLookFly = !cameraLookFly;
				lastSpaceTime = -1f;
			}
			else
				lastSpaceTime = Time.realtimeSinceStartup;
		}
	}

	// The view of the chosen viewing mode: 0 wiggle, 1 cross-eye, 2 parallel, 3 side by side, 4 VR
	// (VRMouseOrbit's own); outside 3D one full view.
	void LateUpdate()
	{
		if (!vrMouseOrbit)
			return;
		int mode = applied3D ? GameManager.GetInstance().GetViewingMode3D() : -1;
		bool otherEye = mode == 0 && Mathf.Repeat(Time.realtimeSinceStartup, 2 * wiggleTime) >= wiggleTime;
		Wiggle(otherEye ? vrMouseOrbit.interPupilDistance / gazeDistance * Mathf.Rad2Deg : 0f);
		if (mode >= 1 && mode <= 3)
		{
			vrMouseOrbit.StraightEye3D();
			if (mode == 1)
			{
				// Cross-eye: each eye's half on the other side.
				Camera.main.rect = new Rect(0f, 0f, 0.5f, 1f);
				secondaryCamera.rect = new Rect(0.5f, 0f, 0.5f, 1f);
			}
		}
		else if (mode != 4)
		{
			Camera.main.rect = new Rect(0, 0, 1, 1);
			secondaryCamera.enabled = false;
		}
	}

	// Swings the view about the gaze point to the given angle off the player's own.
	private void Wiggle(float angle)
	{
		if (angle == wiggleAngle)
			return;
		transform.RotateAround(transform.position + gazeDistance * transform.forward, transform.up, angle - wiggleAngle);
		wiggleAngle = angle;
	}

	private void Apply3D()
	{
		applied3D = turnOn3D;
		if (!vrMouseOrbit)
			return;
		if (turnOn3D)
		{
			if (GameManager.GetInstance().GetViewingMode3D() == 4)
				vrMouseOrbit.VREnable();
		}
		else
		{
			vrMouseOrbit.VRDisable();
			vrMouseOrbit.enabled = vrMouseOrbitInScene;
			Input.gyro.enabled = false;
		}
	}

	public bool IsTurnOn3D()
	{
		return turnOn3D;
	}

	public void TurnOn3D(bool on)
	{
		turnOn3D = on;
		Apply3D();
	}

	public bool GetCameraLookFly()
	{
		return cameraLookFly;
	}

	// Whether the press held now began on the HUD; VRMouseOrbit neither walks nor drags with it.
	public bool IsPressOnGui()
	{
		return pressOnGui && (Input.touchCount > 0 || StylusTracker.IsValidTouchPhase());
	}

	public bool GetHitCameraLookDeadZone()
	{
		return hitCameraLookDeadZone;
	}

	// In GUI coordinates (y down).
	public void SetCameraLookZone(Rect zone)
	{
		cameraLookZone = zone;
	}

	public void SetCameraLookScale(float lookScale)
	{
		cameraLookScale = lookScale;
	}

	// Whether a screen point (y up) is on the look pad; an interactive dead zone lying over the pad
	// (the time slider) takes the point instead.
	public bool ProcessHitCameraLook(Vector3 position)
	{
		Vector2 guiPoint = new Vector2(position.x, Screen.height - position.y);
		foreach (Rect zone in deadZones)
			if (zone.Contains(guiPoint))
				return false;
		return cameraLookZone.Contains(guiPoint);
	}

	public void SetScale(float guiScale)
	{
		scale = guiScale;
	}

	public void SetGuiElements(Rect[] elements)
	{
		guiElements = elements;
	}

	public void SetDeadZones(Rect[] zones)
	{
		deadZones = zones;
	}

	// Hides or shows again the highlight of the part VRMouseOrbit has selected.
	public void HighlightSelected(bool show)
	{
		if (vrMouseOrbit && vrMouseOrbit.target)
		{
			TouchAnim touchAnim = vrMouseOrbit.target.GetComponent<TouchAnim>();
			if (touchAnim)
				touchAnim.ShowHighlight(show);
		}
	}
}
