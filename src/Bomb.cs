using UnityEngine;
using System.Collections.Generic;

// Explodes when it receives OnBomb (sent by the HUD to placed bombs, or by a Projectile on impact);
// it does nothing on its own.
public class Bomb : MonoBehaviour
{
	public float power;
	public float radius;
	public float under;
	public Vector3 explosionPos;

	public void OnBomb()
	{
		explosionPos = transform.position;
		Collider[] hits = Physics.OverlapSphere(explosionPos, radius);
		List<GameObject> parts = new List<GameObject>();
		foreach (Collider hit in hits)
		{
			Transform part = FindHitTargetTransform(hit.transform);
			if (part && !parts.Contains(part.gameObject))
			{
				parts.Add(part.gameObject);
			}
		}
		// Every part learns what the blast hit before any explodes, so a part whose parent is hit
		// too leaves itself to the parent's explosion.
		foreach (GameObject part in parts)
		{
			part.SendMessage("OnPreExplode", hits, SendMessageOptions.DontRequireReceiver);
		}
		foreach (GameObject part in parts)
		{
			if (part)
			{
				part.SendMessage("OnExplode", this, SendMessageOptions.DontRequireReceiver);
			}
		}
		Destroy(gameObject);
	}

	// The part a collider belongs to: the nearest object with a TouchAnim at or above it, as the
	// hand tool picks parts; null when it belongs to none.
	public static Transform FindHitTargetTransform(Transform colliderTransform)
	{
		ConcaveRehit concaveRehit = colliderTransform.GetComponent<ConcaveRehit>();
		if (concaveRehit && concaveRehit.parentObject)
		{
			colliderTransform = concaveRehit.parentObject.transform;
		}
		for (Transform t = colliderTransform; t; t = t.parent)
		{
			if (t.GetComponent<TouchAnim>())
			{
				return t;
			}
		}
		return null;
	}
}
