// Stand-in for the in-app billing plugin (no store here): billing is there, but the store never answers with a sale,
// so product data, purchases and restores fail with StoreUnavailableError. Results go back by message to the object set
// with IAPComboEventListener.SetCallback, as the plugin's do. Only a test's own call to AnswerPaidForTest makes it
// answer as a store that sells.
using System.Collections.Generic;
using UnityEngine;

public static class IAPCombo
{
	public static string StoreUnavailableError = "Cannot connect to the store.";

	static bool paid;
	static readonly List<string> transactions = new List<string>();

	public static void AnswerPaidForTest(bool answerPaid)
	{
		paid = answerPaid;
		transactions.Clear();
	}

	public static void init(string[] initParams) { }

	public static string[] getAllSavedTransactions() { return transactions.ToArray(); }

	public static bool canMakePayments() { return true; }

	public static void requestProductData(string productId)
	{
		if (paid)
			IAPComboEventListener.Send("ProductDataReceived", new IAPComboProduct(productId, "$0.99"));
		else
			IAPComboEventListener.Send("ProductDataFailed", StoreUnavailableError);
	}

	public static void purchaseProduct(string productId)
	{
		if (!paid)
		{
			IAPComboEventListener.Send("PurchaseFailed", StoreUnavailableError);
			return;
		}
		transactions.Add(productId);
		IAPComboEventListener.Send("PurchaseSuccess", productId);
	}

	public static void restoreCompletedTransactions()
	{
		if (paid)
			IAPComboEventListener.Send("RestorePurchasesSuccess", null);
		else
			IAPComboEventListener.Send("RestorePurchasesFailed", StoreUnavailableError);
	}
}
