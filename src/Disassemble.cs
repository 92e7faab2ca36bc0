/*
 * Lets a part of an assembled object come apart by being dragged, by a hard impact, by an
 * explosion or automatically, and then leaves it as a free physics body. A part moves through
 * DisassembleState from Assembled to InProgress to Disassembled, and OnDisassemble advances it one
 * step per call, so callers that want a full break call it twice in a row. During a drag,
 * StartDrag creates a helper transform that holds the part's starting pose. DoDrag then slides or
 * turns the part within its limits, and StopDrag adds the drag's progress to running totals and
 * removes the helper. Listeners get SendMessage notifications on state changes and movement, and
 * GameManager is told once when the part counts as disassembled. Rigidbodies are built on demand
 * through PrepRigidbody and removed again once a disassembled part has slept long enough.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sits on each detachable part. The public fields set how the part moves and when it detaches, and
/// the private fields carry drag progress from one DoDrag call to the next.
/// </summary>
public class Disassemble : MonoBehaviour
{
	/// <summary>
	/// Current stage; within this class only OnDisassemble and OnExplode change it.
	/// </summary>
	public DisassembleState disassembleState;

	/// <summary>
	/// FixedUpdate fully disassembles the part once CanDisassemble allows it, then clears this flag
	/// so it happens only once.
	/// </summary>
	public bool autoDisassemble;

	/// <summary>
	/// Local slide axis. Start normalizes it, so DoDrag's dot products give distances in local
	/// units.
	/// </summary>
	public Vector3 constrainDirection = Vector3.zero;

	/// <summary>
	/// When set, StopDrag disassembles only if the slide total has reached its limit; when clear,
	/// the slide counts as satisfied.
	/// </summary>
	public bool constrainMandatory;

	/// <summary>
	/// Upper slide limit. A value above zero enables sliding in DoDrag and makes HasConstraints
	/// true.
	/// </summary>
	public float constrainDistance;

	public float constrainMinDistance;

	/// <summary>
	/// When set, rotation follows the touch point in any direction instead of being projected onto
	/// the plane normal to rotationDirection.
	/// </summary>
	public bool freeRotation;

	/// <summary>
	/// Axis of constrained rotation. It is not normalized here, and ProjectOntoPlane gives a true
	/// projection only for a unit vector.
	/// </summary>
	public Vector3 rotationDirection = Vector3.zero;

	public bool rotationMandatory;

	/// <summary>
	/// Upper rotation limit in degrees; any nonzero value enables the rotation half of DoDrag.
	/// </summary>
	public float rotationAngle;

	public float rotationMinAngle;

	public bool disassembleOnExceedConstraint = true;

	public bool disassembleOnExceedMinConstraint;

	public bool canDisassemble = true;

	/// <summary>
	/// These parts must already be Disassembled before this one can be. Null entries are skipped,
	/// and every non-null entry must carry a Disassemble component.
	/// </summary>
	public GameObject[] prerequisites = new GameObject[0];

	public AudioClip disassembleSound;

	public AudioClip finishSound;

	/// <summary>
	/// Receive SendMessage notifications on state changes and movement; null entries are skipped.
	/// </summary>
	public GameObject[] listeners = new GameObject[0];

	/// <summary>
	/// Set by OnExplode. Together with lastBomb it makes later explosions ignore this part.
	/// </summary>
	public bool isExploded;

	public bool canExplode = true;

	public bool isOptional;

	public bool isScoring = true;

	public bool breakJoints = true;

	/// <summary>
	/// Destroys the whole object once it has slept as a disassembled body past rigidbodyDieTime.
	/// </summary>
	public bool selfDestruct;

	public bool renableCollisionsOnDisassemble = true;

	/// <summary>
	/// A collision faster than this fully disassembles the part. Infinity turns that off and also
	/// stops the parent forwarding its collisions to this part.
	/// </summary>
	public float collisionThreshold = float.PositiveInfinity;

	/// <summary>
	/// Seconds a sleeping disassembled body keeps its rigidbody after the last wake-up.
	/// </summary>
	public float rigidbodyDieTime = 10f;

	/// <summary>
	/// Slide distance from finished drags. The current drag's share stays in contDistance until
	/// StopDrag adds it here.
	/// </summary>
	private float distanceMoved;

	private float contDistance;

	/// <summary>
	/// Touch point where sliding started. Vector3.zero means no slide has started yet, so the next
	/// DoDrag call only records the point.
	/// </summary>
	private Vector3 originalPosition = Vector3.zero;

	private Quaternion originalLocalRotation;

	/// <summary>
	/// Angle added by the current drag; StopDrag adds it to distanceRotated.
	/// </summary>
	private float contAngle;

	private float distanceRotated;

	/// <summary>
	/// Set while the last rotation step was clamped at a limit. While it is set, large jumps in
	/// touch direction are ignored.
	/// </summary>
	private bool hitRotationLimit;

	private Vector3 projected;

	/// <summary>
	/// Reference direction for measuring rotation steps. It is moved when a step passes 90 degrees
	/// or hits a limit.
	/// </summary>
	private Vector3 projectedDelta;

	/// <summary>
	/// Rotation start point in helper space. Zero means no rotation has started; one, set by
	/// StopDrag, means a new drag starts but distanceRotated is kept.
	/// </summary>
	private Vector3 originalProjected = Vector3.zero;

	/// <summary>
	/// Local rotation taken at Start or at ResetProgressTransform. The slide axis and the helper's
	/// rotation are both expressed relative to it.
	/// </summary>
	private Quaternion initialOrientation = Quaternion.identity;

	/// <summary>
	/// Created by StartDrag and destroyed by StopDrag. It keeps the drag-start pose so touch points
	/// are measured in a frame that does not move with the part; its presence also marks a drag in
	/// progress.
	/// </summary>
	private Transform progressTransform;

	public Disassemble redirectDrag;

	/// <summary>
	/// Touch point at drag start, in helper-local coordinates.
	/// </summary>
	private Vector3 progressTouchPosition;

	private Bomb lastBomb;

	/// <summary>
	/// Hit targets from the latest OnPreExplode. OnExplode leaves this part alone when its parent
	/// is among them.
	/// </summary>
	private List<GameObject> explodingObjects = new List<GameObject>();

	private float lastRigidbodyDieTime;

	/// <summary>
	/// True while Pause holds the body kinematic; the saved velocities are restored by UnPause.
	/// </summary>
	private bool rigidPaused;

	private Vector3 rigidVelocity;

	private Vector3 rigidAngularVelocity;

	/// <summary>
	/// Raised by SetAssembleCounted; values above one are logged as errors.
	/// </summary>
	private int assembleCounted;

	/// <summary>
	/// OnDisassemble, OnExplode and OnDestroy report to GameManager only while this is still zero.
	/// </summary>
	private int disassembleCounted;

	public bool outOfBoundsDestroy = true;

	/// <summary>
	/// Last position with no NaN component, used by GlitchBusters to restore the part.
	/// </summary>
	private Vector3 lastPos = Vector3.zero;

	protected void Start()
	{
		// A zero vector stays zero here, which leaves sliding with no effective axis.
		constrainDirection = constrainDirection.normalized;
		initialOrientation = transform.localRotation;
		lastRigidbodyDieTime = Time.time;
	}

	/// <summary>
	/// Recovers from a NaN position. It removes the rigidbody so physics stops driving the bad
	/// value, then puts the part back at the last finite position. It runs from OnWillRenderObject,
	/// so only while a camera renders the object.
	/// </summary>
	private void GlitchBusters()
	{
		if (float.IsNaN(transform.position.x) || float.IsNaN(transform.position.y) || float.IsNaN(transform.position.z))
		{
			Debug.LogError(gameObject.name + " glitched out, restoring");
			Rigidbody rigidbody = GetComponent<Rigidbody>();
			if (rigidbody)
			{
				Destroy(rigidbody);
			}
			transform.position = lastPos;
		}
		else
		{
			lastPos = transform.position;
		}
	}

	private void OnWillRenderObject()
	{
		GlitchBusters();
	}

	protected void FixedUpdate()
	{
		if (disassembleState != DisassembleState.Disassembled && autoDisassemble && CanDisassemble())
		{
			print("auto disassemble " + this);
			autoDisassemble = false;
			// The first call moves Assembled to InProgress and the second moves InProgress to
			// Disassembled. If the part was already InProgress, the first call finishes it and the
			// second does nothing.
			OnDisassemble();
			OnDisassemble();
		}
		if (outOfBoundsDestroy && transform.position.y < -50f)
		{
			print("out of bounds destroy " + this);
			Destroy(gameObject);
		}
		// A disassembled, sleeping body that is not being dragged gives up its rigidbody once it
		// has gone rigidbodyDieTime seconds without a wake-up. For example, with 10 seconds and a
		// last wake at 3s, this happens on the first sleeping step after 13s.
		if (disassembleState == DisassembleState.Disassembled && GetComponent<Rigidbody>() && GetComponent<Rigidbody>().IsSleeping() && !progressTransform && Time.time - lastRigidbodyDieTime > rigidbodyDieTime)
		{
			PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
			if (prepRigidbody)
			{
				// All six freeze flags are cleared. The rigidbody is removed only when a
				// PrepRigidbody exists that can build one again.
				prepRigidbody.freezePosition[0] = prepRigidbody.freezePosition[1] = prepRigidbody.freezePosition[2] = false;
				prepRigidbody.freezeRotation[0] = prepRigidbody.freezeRotation[1] = prepRigidbody.freezeRotation[2] = false;
				Destroy(GetComponent<Rigidbody>());
			}
			if (selfDestruct)
			{
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Handles each contact in turn: forwards the hit to child parts that have their own threshold,
	/// and revives nearby disassembled parts that lost their rigidbody. If this object's own
	/// collider was hit, it then either breaks the part or makes an already disassembled part
	/// dynamic again.
	/// </summary>
	protected void OnCollisionEnter(Collision collision)
	{
		Disassemble otherPart = null;
		bool hitSelf = false;
		foreach (ContactPoint contact in collision.contacts)
		{
			if (contact.thisCollider.gameObject == gameObject)
			{
				// Once hitSelf is set it stays true, so forwarding stops after the first contact
				// on this object's own collider.
				hitSelf = true;
			}
			if (!hitSelf && contact.thisCollider.transform.IsChildOf(transform) && contact.thisCollider.gameObject.GetComponent<Disassemble>() != null && contact.thisCollider.gameObject.GetComponent<Disassemble>().collisionThreshold != float.PositiveInfinity)
			{
				// Unity reports hits on child colliders to the rigidbody's object, so child parts
				// with a finite threshold learn of them only through this forward.
				contact.thisCollider.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
			}
			if (contact.otherCollider.gameObject.GetComponent<Disassemble>() == null)
			{
				// For a collider without its own Disassemble, the nearest Disassemble up the
				// hierarchy is woken. If it is disassembled but has no rigidbody, it gets a
				// dynamic one.
				otherPart = contact.otherCollider.gameObject.GetComponentInParent<Disassemble>();
				if (otherPart && otherPart.GetDisassembled() && otherPart.gameObject.GetComponent<Rigidbody>() == null)
				{
					otherPart.WakeUp();
					if (otherPart.gameObject.GetComponent<PrepRigidbody>())
					{
						Rigidbody rigidbody = otherPart.gameObject.GetComponent<PrepRigidbody>().CreateRigidbody();
						rigidbody.isKinematic = false;
						rigidbody.useGravity = true;
					}
				}
			}
		}
		if (hitSelf)
		{
			float impactSpeed = collision.relativeVelocity.magnitude;
			// For example, with collisionThreshold 5, a relative speed of 6 breaks the part, while
			// a speed of 4 does nothing to an assembled part.
			if (impactSpeed > collisionThreshold && disassembleState != DisassembleState.Disassembled)
			{
				// The start sound is muted for both calls, so a break plays only finishSound; the
				// clip is restored afterwards.
				AudioClip sound = disassembleSound;
				disassembleSound = null;
				OnDisassemble();
				OnDisassemble();
				disassembleSound = sound;
			}
			else if (disassembleState == DisassembleState.Disassembled)
			{
				// Any hit on a disassembled part counts as a wake-up and makes its body dynamic
				// again, unless Pause is holding it kinematic.
				lastRigidbodyDieTime = Time.time;
				PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
				if (prepRigidbody && !GetComponent<Rigidbody>())
				{
					prepRigidbody.CreateRigidbody();
				}
				if (!rigidPaused)
				{
					GetComponent<Rigidbody>().isKinematic = false;
					GetComponent<Rigidbody>().useGravity = true;
				}
			}
		}
	}

	/// <summary>
	/// Leaving contact also resets the die timer and restores a dynamic body, the same as a hit
	/// does.
	/// </summary>
	protected void OnCollisionExit()
	{
		if (disassembleState == DisassembleState.Disassembled)
		{
			lastRigidbodyDieTime = Time.time;
			PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
			if (prepRigidbody && !GetComponent<Rigidbody>())
			{
				prepRigidbody.CreateRigidbody();
			}
			if (!rigidPaused)
			{
				GetComponent<Rigidbody>().isKinematic = false;
				GetComponent<Rigidbody>().useGravity = true;
			}
		}
	}

	protected void OnDestroy()
	{
		// A part destroyed before it was counted as disassembled is reported now, so destruction
		// counts as disassembly. An error is logged if it was also never counted as assembled and
		// is not optional.
		if (disassembleCounted == 0)
		{
			if (assembleCounted == 0 && !isOptional)
			{
				Debug.LogError(gameObject + " counted as disassembled");
			}
			GameManager.GetInstance().OnDisassemble(this);
		}
	}

	/// <summary>
	/// Called before OnExplode to record which hit targets the blast reaches, found through
	/// Bomb.FindHitTargetTransform. It replaces the previous list, and null colliders or colliders
	/// without a target are skipped.
	/// </summary>
	public void OnPreExplode(Collider[] explodingObjects)
	{
		this.explodingObjects = new List<GameObject>();
		for (int i = 0; i < explodingObjects.Length; i++)
		{
			if (explodingObjects[i])
			{
				Transform target = Bomb.FindHitTargetTransform(explodingObjects[i].transform);
				if (target)
				{
					this.explodingObjects.Add(target.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Guards skip a part that already exploded, cannot explode, will be handled by an exploding
	/// parent, or still has hit points. Otherwise the part becomes dynamic, leaves a physics
	/// parent, loses its joints, passes the blast to its physics children, is reported once and
	/// gets a random push.
	/// </summary>
	public void OnExplode(Bomb bomb)
	{
		if (lastBomb && isExploded)
		{
			return;
		}
		if (!canExplode)
		{
			return;
		}
		if (bomb == null)
		{
			return;
		}
		if (transform.parent && transform.parent.GetComponent<Disassemble>() && transform.parent.GetComponent<Disassemble>().canExplode && explodingObjects.Contains(transform.parent.gameObject))
		{
			return;
		}
		HitPoints hitPoints = GetComponent<HitPoints>();
		if (hitPoints && hitPoints.hitPoints > 0f)
		{
			return;
		}
		lastBomb = bomb;
		// A bomb whose object is named "LinkedCrash Dummy" leaves isExploded clear, so the part
		// can still react to later explosions.
		if (bomb.gameObject.name != "LinkedCrash Dummy")
		{
			isExploded = true;
		}
		PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
		if (prepRigidbody && !GetComponent<Rigidbody>())
		{
			prepRigidbody.CreateRigidbody();
		}
		// This also includes the part's own rigidbody.
		foreach (Rigidbody childBody in GetComponentsInChildren<Rigidbody>())
		{
			childBody.isKinematic = false;
			childBody.useGravity = true;
			childBody.constraints = RigidbodyConstraints.None;
		}
		// The part leaves its parent only when the parent is physics-driven, so it stops following
		// that body.
		if (transform.parent && (transform.parent.GetComponent<Rigidbody>() || transform.parent.GetComponent<PrepRigidbody>()))
		{
			transform.parent = null;
		}
		if (breakJoints)
		{
			Joint[] joints = GetComponents<Joint>();
			for (int j = 0; j < joints.Length; j++)
			{
				Destroy(joints[j]);
			}
		}
		// Children are collected into a list before any are unparented. Changing parents while
		// enumerating transform would alter the collection being iterated.
		List<Transform> physicsChildren = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.GetComponent<Rigidbody>() || child.GetComponent<PrepRigidbody>())
			{
				physicsChildren.Add(child);
			}
		}
		foreach (Transform child in physicsChildren)
		{
			// A child held by a joint stays parented unless joints are being broken; either way it
			// receives OnExplode.
			if (!child.GetComponent<Joint>() || breakJoints)
			{
				child.parent = null;
			}
			Disassemble childPart = child.GetComponent<Disassemble>();
			Breakable breakable = child.GetComponent<Breakable>();
			if (childPart)
			{
				childPart.OnExplode(bomb);
			}
			if (breakable)
			{
				breakable.OnExplode(bomb);
			}
		}
		if (disassembleCounted == 0)
		{
			GameManager.GetInstance().OnDisassemble(this);
		}
		// From here on a rigidbody must exist, normally the one built above through PrepRigidbody.
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
		// The force scales with mass, so lighter and heavier parts get the same speed range. For
		// example, power 10 and mass 2 give a force between 10 and 20.
		float force = UnityEngine.Random.Range(0.5f * bomb.power * GetComponent<Rigidbody>().mass, bomb.power * GetComponent<Rigidbody>().mass);
		GetComponent<Rigidbody>().AddExplosionForce(force, bomb.explosionPos, bomb.radius, bomb.under);
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		// An explosion goes straight to Disassembled and skips InProgress.
		disassembleState = DisassembleState.Disassembled;
		foreach (GameObject listener in listeners)
		{
			if (listener)
			{
				listener.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
				listener.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public DisassembleState GetDisassembleState()
	{
		return disassembleState;
	}

	public bool GetDisassembled()
	{
		return disassembleState == DisassembleState.Disassembled;
	}

	public bool CanDisassemble()
	{
		// Returns false once the part is disassembled or while canDisassemble is off. Otherwise
		// every non-null prerequisite must already be disassembled; an empty array passes.
		bool canDisassembleNow = !GetDisassembled() && canDisassemble;
		if (!canDisassembleNow)
		{
			return canDisassembleNow;
		}
		foreach (GameObject prerequisite in prerequisites)
		{
			if (prerequisite != null && !prerequisite.GetComponent<Disassemble>().GetDisassembled())
			{
				canDisassembleNow = false;
				break;
			}
		}
		return canDisassembleNow;
	}

	public bool HasConstraints()
	{
		// True while an undisassembled part still has a slide or rotation range. Such parts get no
		// rigidbody at the first step, so the drag code can move them by transform.
		return (constrainDistance > 0f || Mathf.Abs(rotationAngle) > 0f) && !GetDisassembled();
	}

	/// <summary>
	/// Advances the state by one step per call and does nothing once the part is Disassembled. From
	/// Assembled it plays the start sound, makes an unconstrained part physical and cuts the
	/// parent's joints to it. From InProgress it frees the body, re-enables colliders, zeroes hit
	/// points, releases children and reports to GameManager.
	/// </summary>
	public void OnDisassemble()
	{
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		if (disassembleState == DisassembleState.Assembled)
		{
			if (GetComponent<AudioSource>() && disassembleSound)
			{
				PlayOneShot(disassembleSound);
			}
			if (!rigidbody)
			{
				if (!HasConstraints())
				{
					PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
					if (prepRigidbody)
					{
						rigidbody = prepRigidbody.CreateRigidbody();
					}
				}
			}
			else
			{
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
			}
			if (transform.parent && breakJoints)
			{
				Joint[] joints = transform.parent.GetComponents<Joint>();
				// Only a part with no slide and no rotation range leaves its parent at this step.
				// A constrained part keeps following the parent until the second step.
				if (constrainDistance == 0f && rotationAngle == 0f)
				{
					transform.parent = null;
				}
				for (int i = 0; i < joints.Length; i++)
				{
					if (joints[i].connectedBody == rigidbody)
					{
						Destroy(joints[i]);
					}
				}
			}
			// A part that only slides keeps its orientation while it has a rigidbody.
			if (rigidbody && constrainDistance > 0f && rotationAngle == 0f)
			{
				rigidbody.freezeRotation = true;
			}
			disassembleState = DisassembleState.InProgress;
			foreach (GameObject listener in listeners)
			{
				if (listener)
				{
					listener.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
					listener.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
				}
			}
			return;
		}
		if (disassembleState == DisassembleState.InProgress)
		{
			if (GetComponent<AudioSource>() && finishSound)
			{
				PlayOneShot(finishSound);
			}
			// The part is unparented only from a physics parent; a plain transform parent stays.
			if (transform.parent)
			{
				PrepRigidbody parentPrepRigidbody = transform.parent.GetComponent<PrepRigidbody>();
				if (transform.parent.GetComponent<Rigidbody>() || parentPrepRigidbody)
				{
					transform.parent = null;
				}
			}
			if (!rigidbody)
			{
				PrepRigidbody prepRigidbody = GetComponent<PrepRigidbody>();
				if (prepRigidbody)
				{
					rigidbody = prepRigidbody.CreateRigidbody();
				}
			}
			if (rigidbody)
			{
				rigidbody.constraints = RigidbodyConstraints.None;
			}
			// Turns back on the colliders that StartDrag disables for mandatory constraints.
			// Colliders on child parts that opt out stay as they are.
			if (renableCollisionsOnDisassemble)
			{
				foreach (Collider collider in GetComponentsInChildren<Collider>())
				{
					Disassemble part = collider.gameObject.GetComponent<Disassemble>();
					if (!part || part.renableCollisionsOnDisassemble)
					{
						collider.enabled = true;
					}
				}
			}
			HitPoints hitPoints = GetComponent<HitPoints>();
			if (hitPoints)
			{
				hitPoints.hitPoints = 0f;
			}
			disassembleState = DisassembleState.Disassembled;
			// Runs after the state is set, so children released here see this part as
			// Disassembled.
			SetGravity();
			if (GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Pause();
			}
			foreach (GameObject listener in listeners)
			{
				if (listener)
				{
					listener.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
					listener.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (disassembleCounted == 0)
			{
				GameManager.GetInstance().OnDisassemble(this);
			}
		}
	}

	public bool CanDrag()
	{
		TouchAnim touchAnim = GetComponent<TouchAnim>();
		// Without a TouchAnim, or while it is not selected, the part can never be dragged.
		if (touchAnim && touchAnim.GetSelected())
		{
			// A selected part can be dragged if it can come apart or already has. A blocked part
			// can still move within its limits when it does not disassemble at the max limit,
			// unless Reconstrain's current constraint is one a limit sets off (Disassembled).
			if (CanDisassemble() || GetDisassembled())
			{
				return true;
			}
			if (!CanDisassemble())
			{
				Reconstrain reconstrain = GetComponent<Reconstrain>();
				if (reconstrain != null && reconstrain.GetCurrentConstraint() != null && reconstrain.GetCurrentConstraint().constrainCondition == ConstraintCondition.Disassembled)
				{
					return false;
				}
			}
			if (!disassembleOnExceedConstraint && (rotationAngle != 0f || constrainDistance != 0f))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Begins a drag at the world touch point springPos. When CanDrag refuses, it returns false and
	/// changes nothing. The helper copies the parent, the local position and the initial
	/// orientation, so later touch points are measured in the starting frame even after the part
	/// moves.
	/// </summary>
	public bool StartDrag(Vector3 springPos)
	{
		if (!CanDrag())
		{
			print("Can't drag " + this);
			return false;
		}
		if (!progressTransform)
		{
			progressTransform = new GameObject("Progress Transform").transform;
		}
		progressTransform.parent = transform.parent;
		progressTransform.localPosition = transform.localPosition;
		progressTransform.localRotation = initialOrientation;
		progressTouchPosition = progressTransform.InverseTransformPoint(springPos);
		if (GetComponent<AudioSource>() && disassembleState != DisassembleState.Disassembled)
		{
			GetComponent<AudioSource>().Play();
		}
		PrepRigidbody prepRigidbody = gameObject.GetComponent<PrepRigidbody>();
		// An unconstrained part becomes a dynamic body as soon as the drag starts.
		if (prepRigidbody && !GetComponent<Rigidbody>() && !HasConstraints())
		{
			prepRigidbody.CreateRigidbody();
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().useGravity = true;
		}
		// With a mandatory constraint under a physics parent, all colliders in the part are
		// disabled for the drag. StopDrag and the final OnDisassemble step turn them back on.
		if (constrainMandatory || rotationMandatory)
		{
			if (transform.parent)
			{
				Rigidbody parentRigidbody = transform.parent.GetComponent<Rigidbody>();
				PrepRigidbody parentPrepRigidbody = transform.parent.GetComponent<PrepRigidbody>();
				if (parentRigidbody || parentPrepRigidbody)
				{
					Collider[] colliders = GetComponentsInChildren<Collider>();
					for (int i = 0; i < colliders.Length; i++)
					{
						colliders[i].enabled = false;
					}
				}
			}
		}
		// Dragging an assembled part moves it to InProgress, which DoDrag requires.
		if (disassembleState == DisassembleState.Assembled)
		{
			OnDisassemble();
		}
		foreach (GameObject listener in listeners)
		{
			if (listener)
			{
				listener.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		return true;
	}

	/// <summary>
	/// Moves the part for the current touch point, and only while it is InProgress. The slide is
	/// handled first and then the rotation, and either one can call OnDisassemble at a limit; after
	/// that, later calls return early.
	/// </summary>
	public void DoDrag(Vector3 springPos)
	{
		if (disassembleState != DisassembleState.InProgress)
		{
			return;
		}
		if (constrainDistance > 0f)
		{
			// The first slide call of a drag only records the start point and resets
			// distanceMoved; the part does not move on that call.
			if (originalPosition == Vector3.zero)
			{
				originalPosition = progressTouchPosition;
				distanceMoved = 0f;
			}
			else
			{
				if (progressTransform.parent)
				{
					Debug.DrawLine(progressTransform.position, progressTransform.position + progressTransform.parent.TransformDirection(initialOrientation * constrainDirection), Color.magenta);
				}
				// Signed travel along the slide axis since the drag began, in helper-local units.
				contDistance = Vector3.Dot(progressTransform.InverseTransformPoint(springPos) - progressTouchPosition, constrainDirection);
				float totalDistance = distanceMoved + contDistance;
				// For example, with limits -1 and 3, distanceMoved 2 and a new travel of 2.5, the
				// total of 4.5 is clamped to 3 and contDistance becomes 1.
				totalDistance = Mathf.Clamp(totalDistance, Mathf.Min(constrainMinDistance, constrainDistance), Mathf.Max(constrainMinDistance, constrainDistance));
				if (Mathf.Abs(totalDistance) > 0f)
				{
					print("moved: " + totalDistance);
				}
				contDistance = totalDistance - distanceMoved;
				// The position is rebuilt from the helper on each call, so only this drag's share
				// is added on top.
				transform.localPosition = contDistance * (initialOrientation * constrainDirection) + progressTransform.localPosition;
				Debug.DrawLine(transform.TransformPoint(originalPosition), progressTransform.position, Color.red);
				Debug.DrawLine(progressTransform.position, transform.position, Color.green);
				foreach (GameObject listener in listeners)
				{
					if (listener)
					{
						listener.SendMessage("OnLinkedMovement", totalDistance, SendMessageOptions.DontRequireReceiver);
					}
				}
				if (totalDistance <= constrainMinDistance && disassembleOnExceedMinConstraint)
				{
					OnDisassemble();
				}
				if (totalDistance >= constrainDistance && disassembleOnExceedConstraint)
				{
					OnDisassemble();
				}
			}
		}
		if (!(Mathf.Abs(rotationAngle) > 0f))
		{
			return;
		}
		// The touch point is taken in helper space and, unless freeRotation is set, projected onto
		// the rotation plane.
		projected = progressTransform.InverseTransformPoint(springPos);
		if (!freeRotation)
		{
			projected = ProjectOntoPlane(projected, rotationDirection);
		}
		// Captures the reference at the start of a drag. A zero marker means the first rotation,
		// so the angle total restarts; the one marker from StopDrag keeps the total.
		if (originalProjected == Vector3.zero || originalProjected == Vector3.one)
		{
			originalProjected = projected;
			projectedDelta = projected;
			originalLocalRotation = transform.localRotation;
			if (originalProjected == Vector3.zero)
			{
				distanceRotated = 0f;
			}
			return;
		}
		Debug.DrawLine(progressTransform.position, progressTransform.position + progressTransform.TransformDirection(rotationDirection), Color.magenta);
		Debug.DrawLine(progressTransform.position, progressTransform.position + progressTransform.TransformDirection(ProjectOntoPlane(projected, rotationDirection)).normalized, new Color(1f, 0.8f, 0.4f));
		Debug.DrawLine(progressTransform.position, progressTransform.position + progressTransform.TransformDirection(ProjectOntoPlane(projectedDelta, rotationDirection)).normalized, Color.blue);
		Debug.DrawLine(progressTransform.position, progressTransform.TransformPoint(originalProjected), Color.green);
		Debug.DrawLine(progressTransform.position, springPos, Color.cyan);
		Quaternion localRotation = initialOrientation;
		if (freeRotation)
		{
			// ToAngleAxis yields 0 to 360 degrees. With limits 0 to 90, for example, a 120-degree
			// turn is clamped to 90 around the same axis.
			Quaternion quaternion = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projected);
			float angle;
			Vector3 axis;
			quaternion.ToAngleAxis(out angle, out axis);
			angle = Mathf.Clamp(angle, rotationMinAngle, rotationAngle);
			quaternion = Quaternion.AngleAxis(angle, axis);
			localRotation = quaternion;
			distanceRotated = angle;
			foreach (GameObject listener in listeners)
			{
				if (listener)
				{
					listener.SendMessage("OnLinkedRotationFree", localRotation, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			Vector3 axis;
			// This angle is never negative; its sign comes from comparing the axis with
			// rotationDirection below.
			Quaternion.FromToRotation(projectedDelta, projected).ToAngleAxis(out contAngle, out axis);
			// At a limit, moves where the touch direction has swung more than about 18 degrees
			// from the reference keep the current rotation.
			if (hitRotationLimit && Vector3.Dot(projectedDelta.normalized, projected.normalized) < 0.95f)
			{
				localRotation = transform.localRotation;
				contAngle = 0f;
			}
			else
			{
				if (Vector3.Dot(rotationDirection, axis) < 0f)
				{
					axis *= -1f;
					contAngle *= -1f;
				}
				// For example, with distanceRotated 30, a step of 80 and limits 0 to 90, the total
				// of 110 is clamped to 90 and contAngle becomes 60.
				float totalAngle = distanceRotated + contAngle;
				totalAngle = Mathf.Clamp(totalAngle, rotationMinAngle, rotationAngle);
				contAngle = totalAngle - distanceRotated;
				// FromToRotation measures at most 180 degrees. Once this drag's share passes 90,
				// the reference moves to the current direction and the share is added to
				// distanceRotated.
				if (Mathf.Abs(contAngle) > 90f)
				{
					projectedDelta = projected;
					distanceRotated += contAngle;
					contAngle = 0f;
				}
				// At a limit, the reference is turned by the clamped share, so the rotation stops
				// exactly at the limit and the total is stored.
				if (totalAngle <= rotationMinAngle || totalAngle >= rotationAngle)
				{
					projectedDelta = Quaternion.AngleAxis(contAngle, axis) * projectedDelta;
					localRotation = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projectedDelta);
					contAngle = 0f;
					distanceRotated = totalAngle;
					hitRotationLimit = true;
				}
				else
				{
					hitRotationLimit = false;
					localRotation = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projected);
				}
				foreach (GameObject listener in listeners)
				{
					if (listener)
					{
						listener.SendMessage("OnLinkedRotation", totalAngle, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		// distanceRotated holds the limit value after a clamp, so reaching a limit during the drag
		// disassembles at once.
		if (disassembleOnExceedConstraint && distanceRotated >= rotationAngle)
		{
			OnDisassemble();
		}
		if (disassembleOnExceedMinConstraint && distanceRotated <= rotationMinAngle)
		{
			OnDisassemble();
		}
		// The rotation is applied after the checks, so the final pose is kept even when the part
		// disassembles.
		transform.localRotation = localRotation;
	}

	/// <summary>
	/// Ends a drag. It sets the rotation marker to one, adds this drag's slide and angle to the
	/// totals and may disassemble. It also re-enables colliders on a part still InProgress, removes
	/// the helper and notifies listeners.
	/// </summary>
	public void StopDrag()
	{
		originalProjected = Vector3.one;
		distanceRotated += contAngle;
		distanceMoved += contDistance;
		if (GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Pause();
		}
		// Each mandatory axis must have reached its upper limit, and a non-mandatory axis counts
		// as met. With neither mandatory, releasing the drag is enough to disassemble.
		if (disassembleOnExceedConstraint && ((constrainMandatory && distanceMoved >= constrainDistance) || !constrainMandatory) && ((rotationMandatory && distanceRotated >= rotationAngle) || !rotationMandatory))
		{
			OnDisassemble();
		}
		// The same test against the lower limits, for parts that disassemble at their minimum.
		if (disassembleOnExceedMinConstraint && ((constrainMandatory && distanceMoved <= constrainMinDistance) || !constrainMandatory) && ((rotationMandatory && distanceRotated <= rotationMinAngle) || !rotationMandatory))
		{
			OnDisassemble();
		}
		if (disassembleState == DisassembleState.InProgress && renableCollisionsOnDisassemble)
		{
			foreach (Collider collider in GetComponentsInChildren<Collider>())
			{
				Disassemble part = collider.gameObject.GetComponent<Disassemble>();
				if (!part || part.renableCollisionsOnDisassemble)
				{
					collider.enabled = true;
				}
			}
		}
		if (progressTransform)
		{
			Destroy(progressTransform.gameObject);
			progressTransform = null;
		}
		// Restarts the die timer, so a just-dropped part keeps its rigidbody for rigidbodyDieTime.
		WakeUp();
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().WakeUp();
		}
		foreach (GameObject listener in listeners)
		{
			if (listener)
			{
				listener.SendMessage("OnDragStop", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Restarts drag tracking from the current pose: both start markers go back to zero, the
	/// current rotation becomes the initial orientation and the angle total is cleared.
	/// distanceMoved is kept.
	/// </summary>
	public void ResetProgressTransform()
	{
		originalProjected = Vector3.zero;
		originalPosition = Vector3.zero;
		initialOrientation = transform.localRotation;
		distanceRotated = 0f;
		if (progressTransform)
		{
			progressTransform.position = transform.position;
			progressTransform.localRotation = transform.localRotation;
		}
	}

	public void ReparentProgressTransform(Transform newParent)
	{
		if (progressTransform)
		{
			progressTransform.parent = newParent;
		}
	}

	public bool IsDragging()
	{
		return progressTransform != null;
	}

	public void SetProgressTransformPosition(Vector3 pos)
	{
	}

	public void SetConvex()
	{
	}

	public float GetDistanceMoved()
	{
		return distanceMoved;
	}

	public void SetDistanceMoved(float dist)
	{
		// Setting a position other than the origin here means DoDrag skips its first-call capture
		// and treats this as the slide start.
		distanceMoved = dist;
		originalPosition = transform.position;
	}

	public bool GetRigidPaused()
	{
		return rigidPaused;
	}

	public bool GetAssembleCounted()
	{
		return assembleCounted > 0;
	}

	public void SetAssembleCounted()
	{
		assembleCounted++;
		if (assembleCounted > 1)
		{
			Debug.LogError("Part " + gameObject + " assemble counted " + assembleCounted);
		}
	}

	public bool GetDisassembleCounted()
	{
		return disassembleCounted > 0;
	}

	public void SetDisassembleCounted()
	{
		disassembleCounted++;
		if (disassembleCounted > 1)
		{
			Debug.LogError("Part " + gameObject + " disassemble counted " + disassembleCounted);
		}
	}

	/// <summary>
	/// Only restarts the die timer; the rigidbody itself is not touched.
	/// </summary>
	public void WakeUp()
	{
		lastRigidbodyDieTime = Time.time;
	}

	/// <summary>
	/// Walks up from the parent to the nearest ancestor with a rigidbody. If that ancestor has a
	/// Disassemble, Pause makes its body kinematic.
	/// </summary>
	private void PauseParent()
	{
		print("pause parent: " + transform.parent);
		if (transform.parent)
		{
			Rigidbody rigidbody = transform.parent.GetComponent<Rigidbody>();
			Transform ancestor;
			// The loop body is empty; the for header does the climbing, moving one level up per
			// pass until it finds a rigidbody or reaches the root.
			for (ancestor = transform.parent; !rigidbody && ancestor.parent; rigidbody = ancestor.parent.GetComponent<Rigidbody>(), ancestor = ancestor.parent)
			{
			}
			if (rigidbody)
			{
				Disassemble parentPart = rigidbody.gameObject.GetComponent<Disassemble>();
				if (parentPart)
				{
					print("pause parentdis: " + parentPart);
					parentPart.Pause(this);
				}
			}
		}
	}

	private void UnPauseParent()
	{
		if (transform.parent)
		{
			Rigidbody rigidbody = transform.parent.GetComponent<Rigidbody>();
			Transform ancestor;
			for (ancestor = transform.parent; !rigidbody && ancestor.parent; rigidbody = ancestor.parent.GetComponent<Rigidbody>(), ancestor = ancestor.parent)
			{
			}
			if (rigidbody)
			{
				Disassemble parentPart = rigidbody.gameObject.GetComponent<Disassemble>();
				if (parentPart)
				{
					parentPart.UnPause(this);
				}
			}
		}
	}

	/// <summary>
	/// Acts only on a dynamic body that is not yet paused, so repeated calls keep the first saved
	/// velocities.
	/// </summary>
	private void Pause(Disassemble childDis)
	{
		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().isKinematic && !rigidPaused)
		{
			print(gameObject + " pause physics");
			rigidVelocity = GetComponent<Rigidbody>().velocity;
			rigidAngularVelocity = GetComponent<Rigidbody>().angularVelocity;
			GetComponent<Rigidbody>().isKinematic = true;
			rigidPaused = true;
		}
	}

	/// <summary>
	/// Acts only after Pause: it restores the saved velocities, wakes the body and clears the saved
	/// values.
	/// </summary>
	private void UnPause(Disassemble childDis)
	{
		if (GetComponent<Rigidbody>() && GetComponent<Rigidbody>().isKinematic && rigidPaused)
		{
			print(gameObject + " unpause physics");
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().velocity = rigidVelocity;
			GetComponent<Rigidbody>().angularVelocity = rigidAngularVelocity;
			GetComponent<Rigidbody>().WakeUp();
			rigidVelocity = Vector3.zero;
			rigidAngularVelocity = Vector3.zero;
			rigidPaused = false;
		}
	}

	/// <summary>
	/// Makes this body dynamic, then fully disassembles each child rigidbody that has a Disassemble
	/// and is not reached through this object's joint chain. Bodies in the chain are made dynamic
	/// by GetConnectedToMe instead.
	/// </summary>
	private void SetGravity()
	{
		List<GameObject> connected = new List<GameObject>();
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		if (rigidbody)
		{
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
		}
		connected.AddRange(GetConnectedToMe(gameObject));
		foreach (Rigidbody childBody in GetComponentsInChildren<Rigidbody>())
		{
			if (childBody.gameObject != gameObject && !connected.Contains(childBody.gameObject))
			{
				Disassemble childPart = childBody.gameObject.GetComponent<Disassemble>();
				if (childPart)
				{
					childPart.OnDisassemble();
					childPart.OnDisassemble();
				}
			}
		}
	}

	/// <summary>
	/// Follows the joints on me to their connected bodies, one level after another, freeing each
	/// body and collecting its object.
	/// </summary>
	private List<GameObject> GetConnectedToMe(GameObject me)
	{
		List<GameObject> connected = new List<GameObject>();
		foreach (Joint joint in me.GetComponents<Joint>())
		{
			if (joint && joint.connectedBody)
			{
				connected.Add(joint.connectedBody.gameObject);
				joint.connectedBody.isKinematic = false;
				joint.connectedBody.useGravity = true;
				joint.connectedBody.constraints = RigidbodyConstraints.None;
				connected.AddRange(GetConnectedToMe(joint.connectedBody.gameObject));
			}
		}
		return connected;
	}

	private Vector3 ProjectOntoPlane(Vector3 project, Vector3 plane)
	{
		// Removes the part along plane. For example, with plane (0,1,0), the point (2,3,0) becomes
		// (2,0,0).
		return project - Vector3.Dot(project, plane) * plane;
	}

	private void PlayOneShot(AudioClip clip)
	{
		// The sound plays on a temporary object placed at the part with full 3D blend, and that
		// object is destroyed after the clip length. The sound therefore keeps playing even if the
		// part moves or is destroyed.
		GameObject soundObject = new GameObject("Disassemble sound");
		AudioSource audioSource = soundObject.AddComponent<AudioSource>();
		soundObject.transform.position = transform.position;
		audioSource.playOnAwake = false;
		audioSource.clip = clip;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.spatialBlend = 1f;
		audioSource.Play();
		Destroy(soundObject, clip.length);
	}

	protected void OnDrawGizmosSelected()
	{
		if (constrainDirection != Vector3.zero)
		{
			Gizmos.color = new Color(1f, 0.5f, 0f);
			// In the editor, draws the slide axis scaled to constrainDistance.
			Gizmos.DrawRay(transform.position, constrainDistance * transform.TransformDirection(constrainDirection).normalized);
		}
	}
}
