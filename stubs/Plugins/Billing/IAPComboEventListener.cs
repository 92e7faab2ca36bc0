// Stand-in for the in-app billing plugin's event listener: it hands the store's answers to the callback object.
using UnityEngine;

public static class IAPComboEventListener
{
	public static string BillingNotSupportedError = "Billing is not supported on this device.";

	static GameObject callback;

	public static void SetCallback(GameObject target) { callback = target; }

	internal static void Send(string message, object value)
	{
		if (callback)
			callback.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
