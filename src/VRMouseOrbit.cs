/*
 * Drives a first-person VR camera rig. The gyroscope or a right-button mouse drag turns it. Touch,
 * stylus or controller input either walks it forward, places a carried weapon clone where the view
 * ray hits, selects a part, or drags a rigidbody on a spring joint. A chosen weapon is cloned and
 * carried as a child of the camera until PlaceBomb detaches it, and its product id decides what a
 * tap does. Update aims the carried clone; LateUpdate then handles taps and walking, Drag, the
 * stereo split, keyboard strafing and the reticle ray in that order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("VR/VRMouseOrbit")]
public class VRMouseOrbit : MonoBehaviour
{
	/// <summary>
	/// The selected part; it gets OnSelected, OnTouch and OnDeselected messages, and Drag only
	/// moves it or a TouchAnimSegment.
	/// </summary>
	public Transform target;
	/// <summary>
	/// Unscaled time of the last Update; realDeltaTime is the gap between Updates and times
	/// walking, and realTime also marks when a fall began.
	/// </summary>
	private float realTime;
	private float realDeltaTime;
	/// <summary>
	/// Copied only while exactly one touch is down, so it keeps the last single touch, including
	/// its Ended phase, when touches change.
	/// </summary>
	private Touch mainTouch;
	/// <summary>
	/// Spring stiffness, damping and slack are given to springJoint on each drag start; drag and
	/// angularDrag temporarily replace the dragged body's own values.
	/// </summary>
	public float spring = 50.0f;
	public float damper = 5.0f;
	public float drag = 10.0f;
	public float angularDrag = 5.0f;
	public float dragDistance = 0.01f;
	public bool isDragging = false;
	public bool isProgressDrag = false;
	private float leftRightSeparation;
	public float distanceMax = 1000f;
	public float raycastDistance = 1000f;
	public float weaponRaycastDistance = 20f;
	public float interPupilDistance = 0.0635f;
	private float cameraPivotDistance = 50.0f;
	private float walkingSpeed = 2.5f;
	/// <summary>
	/// realTime at which the current fall began, or zero while grounded or moving up.
	/// </summary>
	private float freeFallTime = 0.0f;
	private Camera secondaryCamera;
	public GvrReticle reticle;
	public SpringJoint springJoint;
	public float bombGroundOffset = 0f;
	/// <summary>
	/// Weapon clone carried as a child of this camera; null before any weapon is chosen and once it
	/// is placed.
	/// </summary>
	private GameObject bombPrefabClone;
	private bool bombPurchased = false;
	private List<GameObject> listeners = new List<GameObject>();

	void Start ()
	{
		realTime = Time.realtimeSinceStartup;
		// Small-angle yaw that shifts a camera sideways by interPupilDistance at a point
		// cameraPivotDistance ahead: 0.0635 / 50 = 0.00127 rad, about 0.073 degrees.
		leftRightSeparation = interPupilDistance / cameraPivotDistance * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Turns on the gyroscope, reticle, the VR input module, every child VRUIEnabler and this
	/// script type, then initialises the controller tracker; VRDisable reverses these except the
	/// gyroscope and also unlocks the cursor.
	/// </summary>
	public void VREnable()
	{
		Input.gyro.enabled = true;

		reticle.gameObject.SetActive(true);
		var oldVRInput = EventSystem.current.GetComponent<VRInputModule>();
		if(oldVRInput)
			oldVRInput.enabled = true;
		var uiEnablers = GetComponentsInChildren<VRUIEnabler>();
		foreach(var uiEnabler in uiEnablers)
			uiEnabler.enabled = true;
		var mouse = GetComponent<VRMouseOrbit>();
		if(mouse) // Custom modified version of the traditional, non-VR mouse orbit script
			mouse.enabled = true;

		VRControllerTracker.Init();
	}

	public void VRDisable()
	{
		Cursor.lockState = CursorLockMode.None;

		reticle.gameObject.SetActive(false);
		var oldVRInput = EventSystem.current.GetComponent<VRInputModule>();
		if(oldVRInput)
			oldVRInput.enabled = false;
		var uiEnablers = GetComponentsInChildren<VRUIEnabler>();
		foreach(var uiEnabler in uiEnablers)
			uiEnabler.enabled = false;
		var mouse = GetComponent<VRMouseOrbit>();
		if(mouse) // Custom modified version of the traditional, non-VR mouse orbit script
			mouse.enabled = false;

		VRControllerTracker.UnInit();
	}

	public void OnSetBombPrefab(GameObject bombfab)
	{
		// While this component is disabled, only hand and eye weapons are taken and others leave
		// the current clone alone; a null prefab always passes and just removes the current clone.
		if(!enabled && bombfab && ProductId.GetProductId(bombfab.GetComponent<Weapon>().productTag) != ProductId.WEAPON_HAND && ProductId.GetProductId(bombfab.GetComponent<Weapon>().productTag) != ProductId.WEAPON_EYE)
			return;
		if(bombPrefabClone)
			Destroy(bombPrefabClone);
		if(bombfab)
		{
			print("setbombprefab: "+bombfab);
			// The clone spawns at the camera and becomes its child, so it moves with the view
			// until PlaceBomb reparents it.
			bombPrefabClone = (GameObject)Instantiate( bombfab, transform.position, Quaternion.identity );
			bombPrefabClone.transform.parent = transform;
			// Colliders stay off while carried so the camera's raycasts and physics pass through
			// the clone; PlaceBomb turns them back on.
			var colliders = bombPrefabClone.GetComponentsInChildren<Collider>();
			foreach(var collider in colliders)
				collider.enabled = false;

			// Any weapon but the hand drops the current selection, since only the hand selects and
			// drags parts.
			if(ProductId.GetProductId(bombPrefabClone.GetComponent<Weapon>().productTag) != ProductId.WEAPON_HAND)
			{
				if(target)  // Clear outline on already selected one
					target.gameObject.SendMessage("OnDeselected", null, SendMessageOptions.DontRequireReceiver);
				target = null;
			}
		}
	}
	
	public void SetSecondaryCamera(Camera cam2)
	{
		secondaryCamera = cam2;
	}

	public void SetBombPrefabClone(GameObject bombprefab)
	{
		bombPrefabClone = bombprefab;
	}
	
	public void OnSetBombOffset(float bombOffset)
	{
		bombGroundOffset = bombOffset;
	}
		
	public void OnSetBombCameraOffset(Vector3 bombOffset)
	{
		// The offset is in camera space, so (0, -1, 2) moves the clone down and further ahead
		// along the current view.
		if(bombPrefabClone)
			bombPrefabClone.transform.Translate(transform.TransformDirection(bombOffset), Space.World);
	}

	public void OnSetBombPurchased(bool purchased)
	{
		bombPurchased = purchased;
	}

	/// <summary>
	/// Keeps the caller's list object, so later changes to it change who gets OnBombPlaced.
	/// </summary>
	public void SetListeners(List<GameObject> listeners)
	{
		this.listeners = listeners;
	}

	void Update()
	{
		VRControllerTracker.UpdateTapCount(1f);
		realDeltaTime = Time.realtimeSinceStartup - realTime;
		realTime = Time.realtimeSinceStartup;
	
		// Basic gyroscopic rotation.
		if(SystemInfo.supportsGyroscope && Input.gyro.enabled)
		{
			// Negating z and w flips the handedness of the gyroscope attitude, then the 90 degree
			// pitch and -90 degree yaw line the device axes up with the scene's.
			Quaternion q = Quaternion.AngleAxis( 90f, Vector3.right );
			Quaternion p = Quaternion.AngleAxis( -90f, Vector3.up );
			Quaternion r = new( Input.gyro.attitude.x, Input.gyro.attitude.y, -Input.gyro.attitude.z, -Input.gyro.attitude.w );
			transform.rotation = p * q * r;
		}

		if(bombPrefabClone)
		{
			// A purchased clone points along the view, an unpurchased one faces world forward; the
			// next line then tilts it so its up axis matches world up.
			if(bombPurchased)
				bombPrefabClone.transform.LookAt(transform.position + 1000f*transform.forward);
			else
				bombPrefabClone.transform.LookAt(bombPrefabClone.transform.position + 1000f*Vector3.forward);
			bombPrefabClone.transform.rotation = Quaternion.FromToRotation(bombPrefabClone.transform.up, Vector3.up) * bombPrefabClone.transform.rotation;

		}
		if(Input.GetKeyUp(KeyCode.Escape))
			GetComponent<MouseOrbit>().TurnOn3D(false);
	}

	/// <summary>
	/// Drops the carried clone on the hit surface; hits on water, cameras or weapons return early
	/// and the clone stays carried.
	/// </summary>
	public void PlaceBomb(Ray ray, RaycastHit hit)
	{
		if(hit.collider.gameObject.GetComponent<UnityStandardAssets.Water.Water>())
			return;
		if(hit.collider.gameObject.GetComponent<Camera>())
			return;
		if(hit.collider.gameObject.GetComponent<Weapon>())
			return;
		bombPrefabClone.transform.position = hit.point + (bombGroundOffset * hit.normal);
		// Scales with the character height over 1.7: a controller 1.7 tall gives scale 1, one 3.4
		// tall gives scale 2.
		bombPrefabClone.transform.localScale = GetComponent<CharacterController>().height / 1.7f * Vector3.one;
		bombPrefabClone.transform.LookAt(transform.position + 1000f*transform.forward);
		// Faces the view direction, then tilts so the clone's up axis follows the surface normal,
		// standing it out sideways from a wall.
		bombPrefabClone.transform.rotation = Quaternion.FromToRotation(bombPrefabClone.transform.up, hit.normal) * bombPrefabClone.transform.rotation;
		// Parenting to the hit object keeps the placed clone attached when that object moves.
		bombPrefabClone.transform.parent = hit.collider.gameObject.transform;
		var colliders = bombPrefabClone.GetComponentsInChildren<Collider>();
		foreach(var collider in colliders)
			collider.enabled = true;
		GameObject placedBomb = bombPrefabClone;
		// Cleared before the messages go out, so Update, Drag and later taps no longer treat it as
		// carried.
		bombPrefabClone = null;
		foreach(GameObject listener in listeners)
			listener.SendMessage("OnBombPlaced", placedBomb, SendMessageOptions.DontRequireReceiver);
		placedBomb.SendMessage("OnBombPlaced", placedBomb, SendMessageOptions.DontRequireReceiver);
		GameManager.GetInstance().EnableTimer(true);
	}

	void LateUpdate ()
	{
		// Handle movement with touch input.
		if(Input.touchCount == 1)
			mainTouch = Input.GetTouch(0);
		// Only input not over UI and not a press on the GUI counts; a tap selects or places, and
		// any other active input walks.
		if(!EventSystem.current.IsPointerOverGameObject() && !GetComponent<MouseOrbit>().IsPressOnGui() && (Input.touchCount > 0 || StylusTracker.IsValidTouchPhase() || VRControllerTracker.IsValidTouchPhase()))
		{
			// A tap is a single touch ending with tap count 1, or the same from the stylus or the
			// VR controller.
			if ((Input.touchCount > 0 && mainTouch.phase == TouchPhase.Ended && TouchTracker.GetTapCount(mainTouch) == 1) || (StylusTracker.touchPhase == TouchPhase.Ended && StylusTracker.GetTapCount() == 1) || (VRControllerTracker.touchPhase == TouchPhase.Ended && VRControllerTracker.GetTapCount() == 1))
			{
				StylusTracker.Reset();
				Ray ray = new(transform.position, transform.forward);
				RaycastHit hit;
				// Layer 4 plus the ConcaveRehit, Weapon and ShatterTool layers.
				int raycastmask = 1 << 4 | LayerMask.GetMask("ConcaveRehit") | LayerMask.GetMask("Weapon") | LayerMask.GetMask("ShatterTool");
				bool isPlacingBomb = bombPrefabClone;
				bool isSelectingMouse = false;

				// The eye weapon neither places nor selects, the hand selects, and any other
				// carried clone is placed.
				if(bombPrefabClone && ProductId.GetProductId(bombPrefabClone.GetComponent<Weapon>().productTag) == ProductId.WEAPON_EYE)
					isPlacingBomb = false;
				if(bombPrefabClone && ProductId.GetProductId(bombPrefabClone.GetComponent<Weapon>().productTag) == ProductId.WEAPON_HAND)
				{
					isPlacingBomb = false;
					isSelectingMouse = true;
				}
				// Placing reaches only weaponRaycastDistance, 20 by default; everything else
				// reaches raycastDistance, 1000.
				if(Physics.Raycast(ray, out hit, isPlacingBomb ? weaponRaycastDistance : raycastDistance, raycastmask))
				{
					if(isPlacingBomb)
					{
						print("bombpurchased: " + bombPurchased);
						if(bombPurchased)
							PlaceBomb(ray, hit);
					}
					else if(isSelectingMouse)
					{
						// Tapping the part that is already selected only sends OnTouch again. The
						// lookup comes first, as it may clear target.
						if(FindHitTargetTransform(hit.collider.transform) == target)
							target.gameObject.SendMessage("OnTouch", null, SendMessageOptions.DontRequireReceiver);
						else // 2 simultaneous targets are untenable, as the most recently set one destroys the other
						{
							if(target) // Clear outline on already selected one
								target.gameObject.SendMessage("OnDeselected", null, SendMessageOptions.DontRequireReceiver);
							target = FindHitTargetTransform(hit.collider.transform);
							target.gameObject.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
							target.gameObject.SendMessage("OnTouch", null, SendMessageOptions.DontRequireReceiver);
						}
					}

				}
			}
			else if(!isDragging && !EventSystem.current.IsPointerOverGameObject())
			{

				// Walks at walkingSpeed per real second, e.g. 2.5 * 0.02 s = 0.05 units in a 50
				// fps frame; without look-fly the vertical part is dropped without renormalising,
				// so looking down also slows the walk.
				Vector3 direction = transform.TransformDirection(Vector3.forward);
				if(!GetComponent<MouseOrbit>().GetCameraLookFly())
					direction = new Vector3(direction.x, 0, direction.z);
				var characterController = GetComponent<CharacterController>();
				if(characterController)
					characterController.Move(walkingSpeed * realDeltaTime * direction);
				else
					transform.Translate(walkingSpeed * realDeltaTime * direction, Space.World);
			}
		}
		// Called every frame, but it acts only on a frame where a press begins.
		Drag();
		
		if(GetComponent<MouseOrbit>().IsTurnOn3D() && GameManager.GetInstance().GetViewingMode3D() == 4) // VR's view; MouseOrbit makes the others
			StraightEye3D();
		StrafeCamera();
	
		// Cast a reticle ray
		Ray gazeRay = new(transform.position, transform.forward);
		RaycastHit gazeHit;
		// The gaze ray has no layer mask, so any collider within 1000 units feeds the reticle.
		if(Physics.Raycast(gazeRay, out gazeHit, 1000f))
			reticle.OnGazeStart(Camera.main, gazeHit.collider.gameObject, gazeHit.point, false);
		else
			reticle.OnGazeExit(Camera.main, null);
	}

	/// <summary>
	/// On the frame a press begins with the hand weapon carried, the view ray must hit a selected
	/// part that has a Rigidbody or PrepRigidbody; the spring joint is then anchored at the hit and
	/// DragObject started once.
	/// </summary>
	public void Drag()
	{
		if((Input.touchCount <= 0 || mainTouch.phase != TouchPhase.Began) && (!StylusTracker.IsValidTouchPhase() || StylusTracker.touchPhase != TouchPhase.Began) && (!VRControllerTracker.IsValidTouchPhase() || VRControllerTracker.touchPhase != TouchPhase.Began))
			return;
		// Dragging is possible only while the hand weapon is held, and not with a press on the HUD.
		if(GetComponent<MouseOrbit>().IsPressOnGui())
			return;
		if(!bombPrefabClone || ProductId.GetProductId(bombPrefabClone.GetComponent<Weapon>().productTag) != ProductId.WEAPON_HAND)
			return;

		RaycastHit hit;
		int raycastmask = LayerMask.GetMask("ConcaveRehit") | LayerMask.GetMask("Weapon") | LayerMask.GetMask("ShatterTool");
		if(!Physics.Raycast(new Ray(transform.position, transform.forward), out hit, raycastDistance, raycastmask))
			return;
		// Replaces hit with the weapon-layer part's own hit when the lookup finds one, so
		// hit.point and hit.distance below refer to that part.
		Transform objectHit = FindHitTargetTransform(hit.collider.transform, hit, out hit);
		if(target != objectHit && !objectHit.GetComponent<TouchAnimSegment>())  // Don't be able to drag objects in 3D that aren't selected
			return;
		print("hitrigiddrag: "+objectHit.gameObject);
		if(!objectHit.GetComponent<Rigidbody>() && !objectHit.GetComponent<PrepRigidbody>())
			return;
		bool valid = false;
		var touchAnim = objectHit.GetComponent<TouchAnim>();
		var touchAnimSegment = objectHit.GetComponent<TouchAnimSegment>();
		if(touchAnim && touchAnim.GetSelected() || (touchAnimSegment && touchAnimSegment.GetSelected()))
			valid = true;
		if(!valid)
			return;

		Disassemble disassemble = objectHit.GetComponent<Disassemble>();
		Rigidbody rigidBody;
		// A Disassemble that refuses the drag may pass it to redirectDrag, which is selected
		// without outline and must accept; otherwise nothing is dragged.
		if(disassemble && !disassemble.StartDrag(hit.point))
		{
			if(disassemble.redirectDrag) // Handling of perpetual rigid links
			{
				disassemble = disassemble.redirectDrag;
				disassemble.GetComponent<TouchAnim>().highlightOnSelect = false; // Don't outline
				disassemble.SendMessage("OnSelected", null, SendMessageOptions.DontRequireReceiver);
				if(!disassemble.StartDrag(hit.point))
					return;
				rigidBody = disassemble.GetComponent<Rigidbody>();
			}
			else
				return;
		}
		else // The first case is for the case that an actor's rigidbody is linked to a disassembled part up its hierarchy
			rigidBody = hit.collider is CharacterController ? hit.collider.gameObject.GetComponent<Rigidbody>() : objectHit.GetComponent<Rigidbody>();
		if(!springJoint) // Must assure this is initted on drag
		{
			var go = new GameObject("Rigidbody dragger");
			// The dragger body is kinematic, so only code moves the joint's end and the connected
			// body is pulled toward it.
			Rigidbody draggerBody = go.AddComponent<Rigidbody>();
			springJoint = go.AddComponent<SpringJoint>();
			draggerBody.isKinematic = true;
		}
		// Each new press re-anchors the joint at the hit point with a slack of dragDistance.
		springJoint.transform.position = hit.point;
		springJoint.anchor = Vector3.zero;
		springJoint.spring = spring;
		springJoint.damper = damper;
		springJoint.maxDistance = dragDistance;
		// Constrained parts stay unconnected and move only through DoDrag, until DragObject
		// connects them once they are disassembled.
		if(!disassemble || !disassemble.HasConstraints())
			springJoint.connectedBody = rigidBody;
		// A press during an active drag only re-anchors and reconnects; one coroutine runs at a
		// time.
		if(!isDragging)
		{
			isDragging = true;
			StartCoroutine(DragObject(disassemble, hit.distance));
		}
	}
	
	/// <summary>
	/// Each frame moves the joint to the original hit distance along the current view ray, so the
	/// body follows the gaze at a fixed range; when ContinueDrag fails it restores the body's drag
	/// values and disconnects it.
	/// </summary>
	public IEnumerator DragObject(Disassemble disassemble, float distance)
	{
		float oldDrag = 0f, oldAngularDrag = 0f;
		if(springJoint.connectedBody)
		{
			oldDrag = springJoint.connectedBody.drag;
			oldAngularDrag = springJoint.connectedBody.angularDrag;
			springJoint.connectedBody.drag = drag;
			springJoint.connectedBody.angularDrag = angularDrag;
		}
		while (ContinueDrag())
		{
			var ray = new Ray(transform.position, transform.forward);

			springJoint.transform.position = ray.GetPoint(distance);
			if(disassemble)
			{
				disassemble.DoDrag(springJoint.transform.position);
				if(disassemble.constrainDirection != Vector3.zero || disassemble.rotationDirection != Vector3.zero) // When there is a constraint vector
				{
					// With a constraint, InProgress sets isProgressDrag; once Disassembled the
					// freed part is connected to the spring and then drags freely.
					if(disassemble.GetDisassembleState() == DisassembleState.InProgress)
						isProgressDrag = true;
					else if(disassemble.GetDisassembleState() == DisassembleState.Disassembled)
					{
 						isProgressDrag = false;
						if(!springJoint.connectedBody) // Reset connection if disassembly is completed and connection was lost
						{
							springJoint.connectedBody = disassemble.GetComponent<Rigidbody>();
							oldDrag = springJoint.connectedBody.drag;
							oldAngularDrag = springJoint.connectedBody.angularDrag;
							springJoint.connectedBody.drag = drag;
							springJoint.connectedBody.angularDrag = angularDrag;
						}
					}
				}
			}
			// Waits one frame.
			yield return 0;
		}
		isDragging = false;
		isProgressDrag = false;
		if(disassemble)
			disassemble.StopDrag();
		if(springJoint.connectedBody)
		{
			springJoint.connectedBody.drag = oldDrag;
			springJoint.connectedBody.angularDrag = oldAngularDrag;
			springJoint.connectedBody = null;
		}
	}

	/// <summary>
	/// A drag lasts while the hand weapon is carried and any touch, stylus or controller input
	/// stays active.
	/// </summary>
	public bool ContinueDrag()
	{
		if(!bombPrefabClone || ProductId.GetProductId(bombPrefabClone.GetComponent<Weapon>().productTag) != ProductId.WEAPON_HAND)
			return false;
		return Input.touchCount != 0 || StylusTracker.IsValidTouchPhase() || VRControllerTracker.IsValidTouchPhase(); // If any touch is happening
	}

	/// <summary>
	/// Side-by-side stereo: the main camera takes the right half and the secondary camera the left.
	/// The secondary copies the main pose, then orbits the point cameraPivotDistance ahead by
	/// leftRightSeparation, so it sits about interPupilDistance aside and both views meet at that
	/// point. SetSecondaryCamera must be called first.
	/// </summary>
	public void StraightEye3D()
	{
		Camera.main.rect = new Rect(0.5f,0f,0.5f,1f);
		secondaryCamera.transform.position = Camera.main.transform.position;
		secondaryCamera.transform.rotation = Camera.main.transform.rotation;
		// Shift from decentered camera midpoint to actual gaze point
		secondaryCamera.transform.RotateAround(transform.position+cameraPivotDistance*transform.forward, transform.up, leftRightSeparation);
		secondaryCamera.rect = new Rect(0f,0f,0.5f,1f);
		secondaryCamera.enabled = true;
	}

	void StrafeCamera()
	{
		Vector3 movement = Vector2.zero;
		// Yaw turns about world up and pitch about local right, so looking around never rolls the
		// view; the cursor is locked only while the button is held.
		if(Input.touchCount == 0 && Input.GetMouseButton(1)) // Test mouse movement with right click
		{
			float horizontal = Input.GetAxis("Mouse X") * 10f;
			float vertical = Input.GetAxis("Mouse Y") * 10f;
			// Mouse look--replaces gyroscope on desktop
			transform.Rotate(Vector3.up, horizontal, Space.World);
			transform.Rotate(Vector3.right, -vertical);
			Cursor.lockState = CursorLockMode.Locked;
		} else
			Cursor.lockState = CursorLockMode.None;
		// VR camera strafing on desktop
		float fhorizontal = Input.GetAxis("Horizontal");
		float fvertical = Input.GetAxis("Vertical");
		movement = movement + new Vector3(fhorizontal, 0, fvertical);
		if(Input.GetKey(KeyCode.W))
			movement += new Vector3(0, 0, 1);
		if(Input.GetKey(KeyCode.A))
			movement += new Vector3(-1, 0, 0);
		if(Input.GetKey(KeyCode.S))
			movement += new Vector3(0, 0, -1);
		if(Input.GetKey(KeyCode.D))
			movement += new Vector3(1, 0, 0);
		if(Input.GetKey(KeyCode.Q))
			movement += new Vector3(0, -1, 0);
		if(Input.GetKey(KeyCode.E))
			movement += new Vector3(0, 1, 0);
		Vector3 worldMovement = transform.TransformDirection(0.25f*movement);
		Vector3 nextTargetPos = transform.position + worldMovement;
		// Past distanceMax from the world origin, the step becomes one toward the origin sized by
		// the overshoot: a next position 1010 away with distanceMax 1000 gives a step of 10 units
		// inward.
		if(nextTargetPos.magnitude > distanceMax)
			worldMovement = (distanceMax - nextTargetPos.magnitude)*nextTargetPos.normalized;
		if(!GetComponent<MouseOrbit>().GetCameraLookFly())
			worldMovement = new Vector3(worldMovement.x, 0, worldMovement.z);
		var characterController = GetComponent<CharacterController>();
		if(characterController)
		{
			// A homebrew gravity system.
			if(!characterController.isGrounded && worldMovement.y <= 0.0f)
			{
				if(freeFallTime == 0f)
					freeFallTime = realTime;
				worldMovement += new Vector3(0f, -2.5f * (realTime - freeFallTime), 0f);
			} else
				freeFallTime = 0f;
			characterController.Move(worldMovement);
		} else
			transform.Translate(worldMovement, Space.World);
	}

	/// <summary>
	/// Lookup without a hit to refine; the refined hit is thrown away.
	/// </summary>
	Transform FindHitTargetTransform(Transform colliderTrans)
	{
		RaycastHit hit = new();
		return FindHitTargetTransform(colliderTrans, hit, out hit);
	}
 
	/// <summary>
	/// A ConcaveRehit stands for its parentObject, then the nearest object upward with a TouchAnim
	/// is the candidate, or the topmost ancestor if there is none. Among that object's TouchAnims
	/// on the Weapon layer, the first whose collider the view ray hits within weaponRaycastDistance
	/// becomes the result, and its hit replaces originalHit.
	/// </summary>
	Transform FindHitTargetTransform(Transform colliderTrans, RaycastHit originalHit, out RaycastHit hit)
	{
		var concaveRehit = colliderTrans.GetComponent<ConcaveRehit>();
		if(concaveRehit && concaveRehit.parentObject)
			colliderTrans = concaveRehit.parentObject.transform;

		TouchAnim touchAnim = colliderTrans.GetComponent<TouchAnim>();
		Transform hitTarget = colliderTrans;
		hit = originalHit;
		while(!touchAnim && colliderTrans.parent)
		{
			touchAnim = colliderTrans.parent.GetComponent<TouchAnim>();
			hitTarget = colliderTrans.parent;
			colliderTrans = colliderTrans.parent;
		}
		if(touchAnim)
		{
			
			var anims = touchAnim.gameObject.GetComponentsInChildren<TouchAnim>();
			foreach(var anim in anims)
			{
				if(anim.gameObject.layer == LayerMask.NameToLayer("Weapon")) // For finding the actual mouse hit weapon with concave collider backup structure instead of the
					// hit on the outer convex one, which isn't the hierarchical structure of the disassembly parts being hit on the true raycast
					if(anim.gameObject.GetComponent<Collider>().Raycast(new Ray(transform.position, transform.forward), out RaycastHit weaponHit, weaponRaycastDistance))
					{
						hit = weaponHit;
						touchAnim = anim;
						hitTarget = anim.transform;
						break;
					}
			}
			print("hit valid "+touchAnim.gameObject.name);
			// A part whose highlightOnSelect was off gets it back and is deselected, and target is
			// dropped, so a caller comparing with target must do this lookup first.
			if(!touchAnim.highlightOnSelect) // Just in case we happen to select an actor, but it was already placed via successful world.addworld call
			{
				touchAnim.highlightOnSelect = true;
				touchAnim.OnDeselected();
				if(target)  // Clear outline on already selected one
					target.gameObject.SendMessage("OnDeselected", null, SendMessageOptions.DontRequireReceiver);
				target = null;
			}
		}

		return hitTarget;
	}
}
