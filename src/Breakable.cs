using UnityEngine;

// A body that a blast on its part breaks loose, even where a joint would keep it on.
public class Breakable : MonoBehaviour
{
	public void OnExplode(Bomb bomb)
	{
		transform.parent = null;
		foreach (Joint joint in GetComponents<Joint>())
		{
			Destroy(joint);
		}
		PrepRigidbody prep = GetComponent<PrepRigidbody>();
		Rigidbody body = prep ? prep.CreateRigidbody() : GetComponent<Rigidbody>();
		if (body)
		{
			body.isKinematic = false;
			body.useGravity = true;
			body.constraints = RigidbodyConstraints.None;
			body.AddExplosionForce(bomb.power * body.mass, bomb.explosionPos, bomb.radius, bomb.under);
		}
		SendMessage("OnBreak", SendMessageOptions.DontRequireReceiver);
	}
}
