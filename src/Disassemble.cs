using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Disassemble : MonoBehaviour
{
	public DisassembleState disassembleState;

	public bool autoDisassemble;

	public Vector3 constrainDirection = Vector3.zero;

	public bool constrainMandatory;

	public float constrainDistance;

	public float constrainMinDistance;

	public bool freeRotation;

	public Vector3 rotationDirection = Vector3.zero;

	public bool rotationMandatory;

	public float rotationAngle;

	public float rotationMinAngle;

	public bool disassembleOnExceedConstraint = true;

	public bool disassembleOnExceedMinConstraint;

	public bool canDisassemble = true;

	public GameObject[] prerequisites = new GameObject[0];

	public AudioClip disassembleSound;

	public AudioClip finishSound;

	public GameObject[] listeners = new GameObject[0];

	public bool isExploded;

	public bool canExplode = true;

	public bool isOptional;

	public bool isScoring = true;

	public bool breakJoints = true;

	public bool selfDestruct;

	public bool renableCollisionsOnDisassemble = true;

	public float collisionThreshold = float.PositiveInfinity;

	public float rigidbodyDieTime = 10f;

	private float distanceMoved;

	private float contDistance;

	private Vector3 originalPosition = Vector3.zero;

	private Quaternion originalLocalRotation;

	private float contAngle;

	private float distanceRotated;

	private bool hitRotationLimit;

	private Vector3 projected;

	private Vector3 projectedDelta;

	private Vector3 originalProjected = Vector3.zero;

	private Quaternion initialOrientation = Quaternion.identity;

	private Transform progressTransform;

	public Disassemble redirectDrag;

	private Vector3 progressTouchPosition;

	private Bomb lastBomb;

	private List<GameObject> explodingObjects = new List<GameObject>();

	private float lastRigidbodyDieTime;

	private bool rigidPaused;

	private Vector3 rigidVelocity;

	private Vector3 rigidAngularVelocity;

	private int assembleCounted;

	private int disassembleCounted;

	public bool outOfBoundsDestroy = true;

	private Vector3 lastPos = Vector3.zero;

	protected void Start()
	{
		constrainDirection = constrainDirection.normalized;
		initialOrientation = base.transform.localRotation;
		lastRigidbodyDieTime = Time.time;
	}

	/// <summary>
	/// Called each render. A NaN position from a physics blow-up is reverted to the last good
	/// position, and the rigidbody is removed so it cannot recur.
	/// </summary>
	private void GlitchBusters()
	{
		if (float.IsNaN(base.transform.position.x) || float.IsNaN(base.transform.position.y) || float.IsNaN(base.transform.position.z))
		{
			Debug.LogError(base.gameObject.name + " glitched out, restoring");
			Rigidbody component = GetComponent<Rigidbody>();
			if (component)
			{
				Destroy(component);
			}
			base.transform.position = lastPos;
		}
		else
		{
			lastPos = base.transform.position;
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
			// Cleared before the calls so the part auto-disassembles only once, even if it is
			// later reassembled.
			autoDisassemble = false;
			// OnDisassemble is a two-step state machine: the first call moves Assembled to
			// InProgress, the second moves InProgress to Disassembled. Calling it twice takes a
			// part straight to Disassembled.
			OnDisassemble();
			OnDisassemble();
		}
		if (outOfBoundsDestroy && base.transform.position.y < -50f)
		{
			print("out of bounds destroy " + this);
			Destroy(base.gameObject);
		}
		// A disassembled part whose rigidbody has slept longer than rigidbodyDieTime since its
		// last wake is stripped of physics. This is skipped while it is being dragged.
		if (disassembleState == DisassembleState.Disassembled && GetComponent<Rigidbody>() && GetComponent<Rigidbody>().IsSleeping() && !progressTransform && Time.time - lastRigidbodyDieTime > rigidbodyDieTime)
		{
			PrepRigidbody component = GetComponent<PrepRigidbody>();
			if (component)
			{
				// Freeze flags are cleared before the rigidbody is destroyed, so a rigidbody that
				// PrepRigidbody creates later starts unconstrained.
				component.freezePosition[0] = component.freezePosition[1] = component.freezePosition[2] = false;
				component.freezeRotation[0] = component.freezeRotation[1] = component.freezeRotation[2] = false;
				Destroy(GetComponent<Rigidbody>());
			}
			if (selfDestruct)
			{
				Destroy(base.gameObject);
			}
		}
	}

	protected void OnCollisionEnter(Collision collision)
	{
		Disassemble component = null;
		bool flag = false;
		foreach (ContactPoint item in collision.contacts)
		{
			if (item.thisCollider.gameObject == base.gameObject)
			{
				flag = true;
			}
			// Contacts on a child collider that has its own finite threshold are forwarded to that
			// child. Once this object's own collider has been seen, forwarding stops for the rest
			// of the contact list.
			if (!flag && item.thisCollider.transform.IsChildOf(base.transform) && item.thisCollider.gameObject.GetComponent<Disassemble>() != null && item.thisCollider.gameObject.GetComponent<Disassemble>().collisionThreshold != float.PositiveInfinity)
			{
				item.thisCollider.gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
			}
			// The other collider belongs to a sub-object rather than a part itself. Its nearest
			// Disassemble ancestor is woken and given a rigidbody again if it had settled and lost
			// one.
			if (item.otherCollider.gameObject.GetComponent<Disassemble>() == null)
			{
				component = item.otherCollider.gameObject.GetComponentInParent<Disassemble>();
				if (component && component.GetDisassembled() && component.gameObject.GetComponent<Rigidbody>() == null)
				{
					component.WakeUp();
					if (component.gameObject.GetComponent<PrepRigidbody>())
					{
						Rigidbody rigidbody2 = component.gameObject.GetComponent<PrepRigidbody>().CreateRigidbody();
						rigidbody2.isKinematic = false;
						rigidbody2.useGravity = true;
					}
				}
			}
		}
		if (flag)
		{
			float magnitude = collision.relativeVelocity.magnitude;
			// A part breaks loose on impact only when relative speed exceeds collisionThreshold.
			// The default of positive infinity means collisions never break it.
			if (magnitude > collisionThreshold && disassembleState != DisassembleState.Disassembled)
			{
				AudioClip audioClip = disassembleSound;
				// The clip is cleared for the two calls so an impact break does not play the
				// drag-start sound, then restored for later drags.
				disassembleSound = null;
				OnDisassemble();
				OnDisassemble();
				disassembleSound = audioClip;
			}
			else if (disassembleState == DisassembleState.Disassembled)
			{
				lastRigidbodyDieTime = Time.time;
				PrepRigidbody component2 = GetComponent<PrepRigidbody>();
				if (component2 && !GetComponent<Rigidbody>())
				{
					component2.CreateRigidbody();
				}
				// While a parent is paused for a child's drag, its rigidbody is kept kinematic so
				// the stored velocity can be restored later.
				if (!rigidPaused)
				{
					GetComponent<Rigidbody>().isKinematic = false;
					GetComponent<Rigidbody>().useGravity = true;
				}
			}
		}
	}

	protected void OnCollisionExit()
	{
		if (disassembleState == DisassembleState.Disassembled)
		{
			lastRigidbodyDieTime = Time.time;
			PrepRigidbody component = GetComponent<PrepRigidbody>();
			if (component && !GetComponent<Rigidbody>())
			{
				component.CreateRigidbody();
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
		// A part destroyed before it was counted is still reported to the GameManager, so the
		// score stays complete. An error is logged if it was never counted as assembled either,
		// unless it is optional.
		if (disassembleCounted == 0)
		{
			if (assembleCounted == 0 && !isOptional)
			{
				Debug.LogError(base.gameObject + " counted as disassembled");
			}
			GameManager.GetInstance().OnDisassemble(this);
		}
	}

	public void OnPreExplode(Collider[] explodingObjects)
	{
		this.explodingObjects = new List<GameObject>();
		for (int i = 0; i < explodingObjects.Length; i++)
		{
			if (explodingObjects[i])
			{
				Transform transform = Bomb.FindHitTargetTransform(explodingObjects[i].transform);
				if (transform)
				{
					this.explodingObjects.Add(transform.gameObject);
				}
			}
		}
	}

	public void OnExplode(Bomb bomb)
	{
		// An explosion is ignored once this part has already exploded from a real bomb. The
		// "LinkedCrash Dummy" bomb does not set isExploded, so it can fire repeatedly.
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
		// The part is skipped when an explodable parent was hit by the same blast, because the
		// parent's OnExplode recurses into its children itself.
		if (base.transform.parent && base.transform.parent.GetComponent<Disassemble>() && base.transform.parent.GetComponent<Disassemble>().canExplode && explodingObjects.Contains(base.transform.parent.gameObject))
		{
			return;
		}
		HitPoints component = GetComponent<HitPoints>();
		// A part with hit points left survives the blast.
		if (component && component.hitPoints > 0f)
		{
			return;
		}
		lastBomb = bomb;
		if (bomb.gameObject.name != "LinkedCrash Dummy")
		{
			isExploded = true;
		}
		PrepRigidbody component2 = GetComponent<PrepRigidbody>();
		if (component2 && !GetComponent<Rigidbody>())
		{
			component2.CreateRigidbody();
		}
		Rigidbody[] componentsInChildren = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody2 in componentsInChildren)
		{
			rigidbody2.isKinematic = false;
			rigidbody2.useGravity = true;
			rigidbody2.constraints = RigidbodyConstraints.None;
		}
		if (base.transform.parent && (base.transform.parent.GetComponent<Rigidbody>() || base.transform.parent.GetComponent<PrepRigidbody>()))
		{
			base.transform.parent = null;
		}
		if (breakJoints)
		{
			Joint[] components = GetComponents<Joint>();
			for (int j = 0; j < components.Length; j++)
			{
				Destroy(components[j]);
			}
		}
		// Children are collected into a list before any are unparented. Changing parents while
		// enumerating base.transform would alter the collection being iterated.
		List<Transform> list = new List<Transform>();
		foreach (Transform item in base.transform)
		{
			if (item.GetComponent<Rigidbody>() || item.GetComponent<PrepRigidbody>())
			{
				list.Add(item);
			}
		}
		foreach (Transform item2 in list)
		{
			// A jointed child stays attached unless breakJoints is set, but it still receives the
			// explosion.
			if (!item2.GetComponent<Joint>() || breakJoints)
			{
				item2.parent = null;
			}
			Disassemble component3 = item2.GetComponent<Disassemble>();
			Breakable component4 = item2.GetComponent<Breakable>();
			if (component3)
			{
				component3.OnExplode(bomb);
			}
			if (component4)
			{
				component4.OnExplode(bomb);
			}
		}
		if (disassembleCounted == 0)
		{
			GameManager.GetInstance().OnDisassemble(this);
		}
		// This assumes a Rigidbody exists by now, either already present or created above from
		// PrepRigidbody.
		GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
		// The force is scaled by mass so parts of different weight get similar speeds. For
		// example, power 10 and mass 2 give a random force between 10 and 20.
		float two = UnityEngine.Random.Range(0.5f * bomb.power * GetComponent<Rigidbody>().mass, bomb.power * GetComponent<Rigidbody>().mass);
		GetComponent<Rigidbody>().AddExplosionForce(two, bomb.explosionPos, bomb.radius, bomb.under);
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		disassembleState = DisassembleState.Disassembled;
		GameObject[] array2 = listeners;
		foreach (GameObject gameObject in array2)
		{
			if (gameObject)
			{
				gameObject.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
				gameObject.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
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
		// An already-disassembled part can never be disassembled again. Null entries in
		// prerequisites are ignored. A prerequisite with no Disassemble component would throw.
		bool flag = !GetDisassembled() && canDisassemble;
		if (!flag)
		{
			return flag;
		}
		GameObject[] array = prerequisites;
		foreach (GameObject gameObject in array)
		{
			if (!(gameObject == null) && !gameObject.GetComponent<Disassemble>().GetDisassembled())
			{
				flag = false;
				break;
			}
		}
		return flag;
	}

	public bool HasConstraints()
	{
		// A part has drag constraints only while not yet disassembled and when a slide distance or
		// a nonzero rotation limit is set.
		return (constrainDistance > 0f || Mathf.Abs(rotationAngle) > 0f) && !GetDisassembled();
	}

	public void OnDisassemble()
	{
		Rigidbody rigidbody = GetComponent<Rigidbody>();
		if (disassembleState == DisassembleState.Assembled)
		{
			if (GetComponent<AudioSource>() && disassembleSound)
			{
				PlayOneShot(disassembleSound);
			}
			// A constrained part gets no rigidbody at drag start, so physics cannot fight the
			// scripted slide or rotation.
			if (!rigidbody)
			{
				if (!HasConstraints())
				{
					PrepRigidbody component = GetComponent<PrepRigidbody>();
					if (component)
					{
						rigidbody = component.CreateRigidbody();
					}
				}
			}
			else
			{
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
			}
			if (base.transform.parent && breakJoints)
			{
				Joint[] components = base.transform.parent.GetComponents<Joint>();
				// Only an unconstrained part is unparented immediately. A constrained part must
				// stay under its parent so its localPosition and localRotation keep meaning during
				// the drag.
				if (constrainDistance == 0f && rotationAngle == 0f)
				{
					base.transform.parent = null;
				}
				for (int i = 0; i < components.Length; i++)
				{
					// Only the parent's joints that hold this rigidbody are removed. If the
					// rigidbody is still null, joints with no connected body match instead.
					if (components[i].connectedBody == rigidbody)
					{
						Destroy(components[i]);
					}
				}
			}
			// A pure slide has its rotation frozen so it moves only along the axis.
			if (rigidbody && constrainDistance > 0f && rotationAngle == 0f)
			{
				rigidbody.freezeRotation = true;
			}
			disassembleState = DisassembleState.InProgress;
			GameObject[] array = listeners;
			foreach (GameObject gameObject in array)
			{
				if (gameObject)
				{
					gameObject.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
					gameObject.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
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
			if (base.transform.parent)
			{
				PrepRigidbody component2 = base.transform.parent.GetComponent<PrepRigidbody>();
				// The part is unparented only from a physics parent, so it does not inherit that
				// body's motion once free.
				if (base.transform.parent.GetComponent<Rigidbody>() || component2)
				{
					base.transform.parent = null;
				}
			}
			if (!rigidbody)
			{
				PrepRigidbody component3 = GetComponent<PrepRigidbody>();
				if (component3)
				{
					rigidbody = component3.CreateRigidbody();
				}
			}
			if (rigidbody)
			{
				rigidbody.constraints = RigidbodyConstraints.None;
			}
			if (renableCollisionsOnDisassemble)
			{
				Collider[] componentsInChildren = GetComponentsInChildren<Collider>();
				foreach (Collider collider in componentsInChildren)
				{
					Disassemble component4 = collider.gameObject.GetComponent<Disassemble>();
					if (!component4 || component4.renableCollisionsOnDisassemble)
					{
						collider.enabled = true;
					}
				}
			}
			HitPoints component5 = GetComponent<HitPoints>();
			if (component5)
			{
				component5.hitPoints = 0f;
			}
			// The state is set before SetGravity, because SetGravity calls OnDisassemble on child
			// parts and may re-enter this object through shared hierarchies.
			disassembleState = DisassembleState.Disassembled;
			SetGravity();
			if (GetComponent<AudioSource>())
			{
				GetComponent<AudioSource>().Pause();
			}
			GameObject[] array2 = listeners;
			foreach (GameObject gameObject2 in array2)
			{
				if (gameObject2)
				{
					gameObject2.SendMessage("OnAchievementTracker", this, SendMessageOptions.DontRequireReceiver);
					gameObject2.SendMessage("OnLinkedDisassemble", disassembleState, SendMessageOptions.DontRequireReceiver);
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
		TouchAnim component = GetComponent<TouchAnim>();
		if (component && component.GetSelected())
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
				Reconstrain component2 = GetComponent<Reconstrain>();
				if (component2 != null && component2.GetCurrentConstraint() != null && component2.GetCurrentConstraint().constrainCondition == ConstraintCondition.Disassembled)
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
		progressTransform.parent = base.transform.parent;
		progressTransform.localPosition = base.transform.localPosition;
		progressTransform.localRotation = initialOrientation;
		progressTouchPosition = progressTransform.InverseTransformPoint(springPos);
		if (GetComponent<AudioSource>() && disassembleState != DisassembleState.Disassembled)
		{
			GetComponent<AudioSource>().Play();
		}
		PrepRigidbody component = base.gameObject.GetComponent<PrepRigidbody>();
		if (component && !GetComponent<Rigidbody>() && !HasConstraints())
		{
			component.CreateRigidbody();
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().useGravity = true;
		}
		// Colliders are turned off while a mandatory-constrained part is dragged inside a physics
		// parent, so contact with that parent does not push it. StopDrag or disassembly turns them
		// back on.
		if (constrainMandatory || rotationMandatory)
		{
			if (base.transform.parent)
			{
				Rigidbody component2 = base.transform.parent.GetComponent<Rigidbody>();
				PrepRigidbody component3 = base.transform.parent.GetComponent<PrepRigidbody>();
				if (component2 || component3)
				{
					Collider[] componentsInChildren = GetComponentsInChildren<Collider>();
					for (int i = 0; i < componentsInChildren.Length; i++)
					{
						componentsInChildren[i].enabled = false;
					}
				}
			}
		}
		if (disassembleState == DisassembleState.Assembled)
		{
			OnDisassemble();
		}
		GameObject[] array = listeners;
		foreach (GameObject gameObject in array)
		{
			if (gameObject)
			{
				gameObject.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		return true;
	}

	public void DoDrag(Vector3 springPos)
	{
		if (disassembleState != DisassembleState.InProgress)
		{
			return;
		}
		if (constrainDistance > 0f)
		{
			float num = constrainMinDistance;
			float num2 = constrainDistance;
			// A zero originalPosition is the unset marker. The first DoDrag only records the touch
			// point, so movement starts on the second call.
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
				// The drag offset is projected onto the slide axis and added to the distance
				// carried over from earlier drags. The result is clamped within both limits in
				// either order. For example, with min -1, max 2, carried 1.5 and a new offset 1,
				// the total 2.5 clamps to 2 and contDistance becomes 0.5.
				contDistance = Vector3.Dot(progressTransform.InverseTransformPoint(springPos) - progressTouchPosition, constrainDirection);
				float num3 = distanceMoved + contDistance;
				num3 = Mathf.Clamp(num3, Mathf.Min(num, num2), Mathf.Max(num, num2));
				if (Mathf.Abs(num3) > 0f)
				{
					print("moved: " + num3);
				}
				contDistance = num3 - distanceMoved;
				base.transform.localPosition = contDistance * (initialOrientation * constrainDirection) + progressTransform.localPosition;
				Debug.DrawLine(base.transform.TransformPoint(originalPosition), progressTransform.position, Color.red);
				Debug.DrawLine(progressTransform.position, base.transform.position, Color.green);
				GameObject[] array = listeners;
				foreach (GameObject gameObject in array)
				{
					if (gameObject)
					{
						gameObject.SendMessage("OnLinkedMovement", num3, SendMessageOptions.DontRequireReceiver);
					}
				}
				if (num3 <= constrainMinDistance && disassembleOnExceedMinConstraint)
				{
					OnDisassemble();
				}
				if (num3 >= constrainDistance && disassembleOnExceedConstraint)
				{
					OnDisassemble();
				}
			}
		}
		if (!(Mathf.Abs(rotationAngle) > 0f))
		{
			return;
		}
		projected = progressTransform.InverseTransformPoint(springPos);
		if (!freeRotation)
		{
			projected = ProjectOntoPlane(projected, rotationDirection);
		}
		// Vector3.one marks "a drag ended". It rebases the start vector but keeps distanceRotated,
		// while zero also resets it.
		if (originalProjected == Vector3.zero || originalProjected == Vector3.one)
		{
			originalProjected = projected;
			projectedDelta = projected;
			originalLocalRotation = base.transform.localRotation;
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
			Quaternion quaternion = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projected);
			float angle;
			Vector3 axis;
			quaternion.ToAngleAxis(out angle, out axis);
			angle = Mathf.Clamp(angle, rotationMinAngle, rotationAngle);
			quaternion = Quaternion.AngleAxis(angle, axis);
			localRotation = quaternion;
			distanceRotated = angle;
			GameObject[] array2 = listeners;
			foreach (GameObject gameObject2 in array2)
			{
				if (gameObject2)
				{
					gameObject2.SendMessage("OnLinkedRotationFree", localRotation, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		else
		{
			Vector3 axis2;
			Quaternion.FromToRotation(projectedDelta, projected).ToAngleAxis(out contAngle, out axis2);
			// When the limit has been hit, the pose holds until the pointer comes back near the
			// limit direction, with a cosine of at least 0.95. This stops a wrap-around from
			// jumping the part to the far side.
			if (hitRotationLimit && Vector3.Dot(projectedDelta.normalized, projected.normalized) < 0.95f)
			{
				localRotation = base.transform.localRotation;
				contAngle = 0f;
			}
			else
			{
				// FromToRotation gives an unsigned angle around an arbitrary axis. The angle is
				// signed by aligning the axis with rotationDirection.
				if (Vector3.Dot(rotationDirection, axis2) < 0f)
				{
					axis2 *= -1f;
					contAngle *= -1f;
				}
				float num4 = distanceRotated + contAngle;
				num4 = Mathf.Clamp(num4, rotationMinAngle, rotationAngle);
				contAngle = num4 - distanceRotated;
				// A step over 90 degrees is folded into distanceRotated and the reference is
				// rebased. This keeps FromToRotation from becoming ambiguous near 180 degrees.
				if (Mathf.Abs(contAngle) > 90f)
				{
					projectedDelta = projected;
					distanceRotated += contAngle;
					contAngle = 0f;
				}
				if (num4 <= rotationMinAngle || num4 >= rotationAngle)
				{
					// At a limit the reference vector is advanced only by the clamped amount, so
					// the part rests exactly at the limit.
					projectedDelta = Quaternion.AngleAxis(contAngle, axis2) * projectedDelta;
					localRotation = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projectedDelta);
					contAngle = 0f;
					distanceRotated = num4;
					hitRotationLimit = true;
				}
				else
				{
					hitRotationLimit = false;
					localRotation = originalLocalRotation * Quaternion.FromToRotation(originalProjected, projected);
				}
				GameObject[] array3 = listeners;
				foreach (GameObject gameObject3 in array3)
				{
					if (gameObject3)
					{
						gameObject3.SendMessage("OnLinkedRotation", num4, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		if (disassembleOnExceedConstraint && distanceRotated >= rotationAngle)
		{
			OnDisassemble();
		}
		if (disassembleOnExceedMinConstraint && distanceRotated <= rotationMinAngle)
		{
			OnDisassemble();
		}
		base.transform.localRotation = localRotation;
	}

	public void StopDrag()
	{
		// Stored drag deltas are committed so the next drag continues from here. Vector3.one tells
		// DoDrag to take a new reference without resetting the accumulated angle.
		originalProjected = Vector3.one;
		distanceRotated += contAngle;
		distanceMoved += contDistance;
		if (GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Pause();
		}
		// The part finishes on release only when every mandatory axis reached its limit. Axes that
		// are not mandatory are ignored.
		if (disassembleOnExceedConstraint && ((constrainMandatory && distanceMoved >= constrainDistance) || !constrainMandatory) && ((rotationMandatory && distanceRotated >= rotationAngle) || !rotationMandatory))
		{
			OnDisassemble();
		}
		if (disassembleOnExceedMinConstraint && ((constrainMandatory && distanceMoved <= constrainMinDistance) || !constrainMandatory) && ((rotationMandatory && distanceRotated <= rotationMinAngle) || !rotationMandatory))
		{
			OnDisassemble();
		}
		if (disassembleState == DisassembleState.InProgress && renableCollisionsOnDisassemble)
		{
			Collider[] componentsInChildren = GetComponentsInChildren<Collider>();
			foreach (Collider collider in componentsInChildren)
			{
				Disassemble component = collider.gameObject.GetComponent<Disassemble>();
				if (!component || component.renableCollisionsOnDisassemble)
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
		// The sleep timer is refreshed so a freshly released part is not stripped of physics at
		// once.
		WakeUp();
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().WakeUp();
		}
		GameObject[] array = listeners;
		foreach (GameObject gameObject in array)
		{
			if (gameObject)
			{
				gameObject.SendMessage("OnDragStop", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void ResetProgressTransform()
	{
		originalProjected = Vector3.zero;
		originalPosition = Vector3.zero;
		initialOrientation = base.transform.localRotation;
		distanceRotated = 0f;
		if (progressTransform)
		{
			progressTransform.position = base.transform.position;
			progressTransform.localRotation = base.transform.localRotation;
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
		distanceMoved = dist;
		originalPosition = base.transform.position;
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
			Debug.LogError("Part " + base.gameObject + " assemble counted " + assembleCounted);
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
			Debug.LogError("Part " + base.gameObject + " disassemble counted " + disassembleCounted);
		}
	}

	public void WakeUp()
	{
		lastRigidbodyDieTime = Time.time;
	}

	private void PauseParent()
	{
		print("pause parent: " + base.transform.parent);
		if (base.transform.parent)
		{
			Rigidbody rigidbody = base.transform.parent.GetComponent<Rigidbody>();
			Transform transform;
			// The loop walks up to the nearest ancestor with a rigidbody, starting at the parent.
			for (transform = base.transform.parent; !rigidbody && transform.parent; rigidbody = transform.parent.GetComponent<Rigidbody>(), transform = transform.parent)
			{
			}
			if (rigidbody)
			{
				Disassemble component = rigidbody.gameObject.GetComponent<Disassemble>();
				if (component)
				{
					print("pause parentdis: " + component);
					component.Pause(this);
				}
			}
		}
	}

	private void UnPauseParent()
	{
		if (base.transform.parent)
		{
			Rigidbody rigidbody = base.transform.parent.GetComponent<Rigidbody>();
			Transform transform;
			for (transform = base.transform.parent; !rigidbody && transform.parent; rigidbody = transform.parent.GetComponent<Rigidbody>(), transform = transform.parent)
			{
			}
			if (rigidbody)
			{
				Disassemble component = rigidbody.gameObject.GetComponent<Disassemble>();
				if (component)
				{
					component.UnPause(this);
				}
			}
		}
	}

	private void Pause(Disassemble childDis)
	{
		// Velocities are saved only on the first pause. Repeated calls from several children do
		// not overwrite them.
		if (GetComponent<Rigidbody>() && !GetComponent<Rigidbody>().isKinematic && !rigidPaused)
		{
			print(base.gameObject + " pause physics");
			rigidVelocity = GetComponent<Rigidbody>().velocity;
			rigidAngularVelocity = GetComponent<Rigidbody>().angularVelocity;
			GetComponent<Rigidbody>().isKinematic = true;
			rigidPaused = true;
		}
	}

	private void UnPause(Disassemble childDis)
	{
		if (GetComponent<Rigidbody>() && GetComponent<Rigidbody>().isKinematic && rigidPaused)
		{
			print(base.gameObject + " unpause physics");
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().velocity = rigidVelocity;
			GetComponent<Rigidbody>().angularVelocity = rigidAngularVelocity;
			GetComponent<Rigidbody>().WakeUp();
			rigidVelocity = Vector3.zero;
			rigidAngularVelocity = Vector3.zero;
			rigidPaused = false;
		}
	}

	private void SetGravity()
	{
		List<GameObject> list = new List<GameObject>();
		Rigidbody component = GetComponent<Rigidbody>();
		if (component)
		{
			component.isKinematic = false;
			component.useGravity = true;
		}
		// Bodies jointed to this part are freed with it. Other child rigidbodies that are not
		// jointed to it are fully disassembled.
		list.AddRange(GetConnectedToMe(base.gameObject));
		Rigidbody[] componentsInChildren = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rigidbody in componentsInChildren)
		{
			if (!(rigidbody.gameObject == base.gameObject) && !list.Contains(rigidbody.gameObject))
			{
				Disassemble component2 = rigidbody.gameObject.GetComponent<Disassemble>();
				if (component2)
				{
					component2.OnDisassemble();
					component2.OnDisassemble();
				}
			}
		}
	}

	private List<GameObject> GetConnectedToMe(GameObject me)
	{
		List<GameObject> list = new List<GameObject>();
		Joint[] components = me.GetComponents<Joint>();
		foreach (Joint joint in components)
		{
			// Recursion follows joints transitively. A cycle of joints would recurse without end.
			if (joint && joint.connectedBody)
			{
				list.Add(joint.connectedBody.gameObject);
				joint.connectedBody.isKinematic = false;
				joint.connectedBody.useGravity = true;
				joint.connectedBody.constraints = RigidbodyConstraints.None;
				list.AddRange(GetConnectedToMe(joint.connectedBody.gameObject));
			}
		}
		return list;
	}

	private Vector3 ProjectOntoPlane(Vector3 project, Vector3 plane)
	{
		// This assumes plane is a unit normal. Otherwise the result is not the true projection.
		return project - Vector3.Dot(project, plane) * plane;
	}

	private void PlayOneShot(AudioClip clip)
	{
		// A separate positioned object is used so the sound keeps playing and stays in place after
		// the part moves or is destroyed. It is destroyed when the clip ends.
		GameObject gameObject = new GameObject("Disassemble sound");
		AudioSource audioSource = gameObject.AddComponent<AudioSource>();
		gameObject.transform.position = base.transform.position;
		audioSource.playOnAwake = false;
		audioSource.clip = clip;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.spatialBlend = 1f;
		audioSource.Play();
		Destroy(gameObject, clip.length);
	}

	protected void OnDrawGizmosSelected()
	{
		if (constrainDirection != Vector3.zero)
		{
			Gizmos.color = new Color(1f, 0.5f, 0f);
			Gizmos.DrawRay(base.transform.position, constrainDistance * base.transform.TransformDirection(constrainDirection).normalized);
		}
	}
}
