// Stand-in for the in-app billing plugin's event listener: it hands the store's answers to the callback object. A
// store answers later, never within the call that asked it, so each answer arrives on the next frame.
using System.Collections;
using UnityEngine;

public static class IAPComboEventListener
{
	public static string BillingNotSupportedError = "Billing is not supported on this device.";

	static GameObject callback;

	public static void SetCallback(GameObject target) { callback = target; }

	internal static void Send(string message, object value)
	{
		if (callback)
			callback.GetComponent<MonoBehaviour>().StartCoroutine(Answer(callback, message, value));
	}

	static IEnumerator Answer(GameObject target, string message, object value)
	{
		yield return null;
		if (target)
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
