using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("In App Purchase/PurchaseManager")]
public class PurchaseManager : MonoBehaviour 
{
	#region member variables
	GameObject itemCallback;

	Dictionary<string, string> purchasedItems = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    #endregion
    
    #region MonoBehavior
	protected void Start()
	{
		purchasedItems[ProductId.ITEMPACK1] = string.Empty;

		purchasedItems[ProductId.WEAPON_EYE] = string.Empty;
		purchasedItems[ProductId.WEAPON_HAND] = string.Empty;
		purchasedItems[ProductId.WEAPON_DYNAMITE] = string.Empty;
		purchasedItems[ProductId.WEAPON_CANNON] = string.Empty;
		purchasedItems[ProductId.WEAPON_M240] = string.Empty;
		purchasedItems[ProductId.WEAPON_RPG7] = string.Empty;
		purchasedItems[ProductId.WEAPON_MANNEQUIN] = string.Empty;

		IAPComboEventListener.SetCallback(this.gameObject);
		IAPCombo.init(ProductId.INITPARAMS);

		RefreshPurchases();
		
		DontDestroyOnLoad(this);
	}

    public void RefreshPurchases()
    {
		string[] transactions = IAPCombo.getAllSavedTransactions();
		foreach (string t in transactions)
		{
			purchasedItems[t] = string.Empty;
			CheckForValuePack(t);
		}
    }

    public void SetCallback(GameObject itemGui)
    {
        itemCallback = itemGui;
    }

    public bool IsPurchased(string productId)
    {
		return true;
    }

    public bool IsValuePackAvailable(string valuePackId)
    {
		return true;
    }

	public bool ShowAds()
	{
		return false;
	}
	
	public bool CanMakePayments()
	{
		return IAPCombo.canMakePayments();
	}

	public string CanMakePaymentsError()
	{
		return IAPComboEventListener.BillingNotSupportedError;
	}

	public void RequestProductData(string productId)
	{
		if (Application.isEditor)
		{
			ProductDataReceived(new IAPComboProduct(productId, "RM1.99"));
		}
		else
		{
			IAPCombo.requestProductData(productId);
		}
	}

	public void PurchaseProduct(string productId)
	{
		if (Application.isEditor)
		{
			PurchaseSuccess(productId);
		}
		else
		{
			IAPCombo.purchaseProduct(productId);
		}
	}

	public void RestorePurchases()
	{
		if (Application.isEditor)
		{
			RestorePurchasesSuccess();
		}
		else
		{
			IAPCombo.restoreCompletedTransactions();
		}
	}
    #endregion

    #region In App Purchase Events
	public void ProductDataReceived(IAPComboProduct product)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("ProductDataReceived", product);
		}
	}

	public void ProductDataFailed(string error)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("ProductDataFailed", error);
		}
	}
	
	public void ProductDataUnavailable(string id)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("ProductDataUnavailable", id);
		}
	}

	public void PurchaseFailed(string error)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("PurchaseFailed", error);
		}
	}

	public void PurchaseCancelled(string error)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("PurchaseCancelled", error);
		}
	}

	public void PurchaseSuccess(string productId) 
	{
		if (!purchasedItems.ContainsKey(productId)) 
		{
			purchasedItems[productId] = string.Empty;
			CheckForValuePack(productId);

            if (itemCallback)
            {
                itemCallback.SendMessage("PurchaseSuccess", productId);
            }
		}
	}

	public void PurchaseRefund(string productId)
	{
		if (purchasedItems.ContainsKey(productId))
		{
			purchasedItems.Remove(productId);
			RemoveValuePack(productId);
			
			if (itemCallback)
			{
				itemCallback.SendMessage("PurchaseFailed", "Purchase refunded or cancelled.");
			}
		}
	}

	public void RestorePurchasesFailed(string error)
	{
		if (itemCallback)
		{
			itemCallback.SendMessage("RestorePurchasesFailed", error);
		}
	}

	public void RestorePurchasesSuccess()
	{
		RefreshPurchases();
		
		if (itemCallback)
		{
			itemCallback.SendMessage("RestorePurchasesSuccess");
		}
	}
    #endregion
    
    void CheckForValuePack(string productId)
    {
        if (productId.Equals(ProductId.VALUEPACK1, StringComparison.OrdinalIgnoreCase))
        {
			purchasedItems[ProductId.ITEMPACK2] = string.Empty;
			purchasedItems[ProductId.ITEMPACK3] = string.Empty;
			purchasedItems[ProductId.ITEMPACK4] = string.Empty;
		}

		if (productId.Equals(ProductId.VALUEPACK2, StringComparison.OrdinalIgnoreCase))
        {
			purchasedItems[ProductId.ITEMPACK5] = string.Empty;
			purchasedItems[ProductId.ITEMPACK6] = string.Empty;
			purchasedItems[ProductId.ITEMPACK7] = string.Empty;
		}

		if (productId.Equals(ProductId.VALUEPACK3, StringComparison.OrdinalIgnoreCase))
		{
			purchasedItems[ProductId.ITEMPACK8] = string.Empty;
			purchasedItems[ProductId.ITEMPACK9] = string.Empty;
			purchasedItems[ProductId.ITEMPACK10] = string.Empty;
		}

		if (productId.Equals(ProductId.FULLLIFETIMEACCESS, StringComparison.OrdinalIgnoreCase))
		{
			purchasedItems[ProductId.VALUEPACK1] = string.Empty;
			purchasedItems[ProductId.ITEMPACK2] = string.Empty;
			purchasedItems[ProductId.ITEMPACK3] = string.Empty;
			purchasedItems[ProductId.ITEMPACK4] = string.Empty;

			purchasedItems[ProductId.VALUEPACK2] = string.Empty;
			purchasedItems[ProductId.ITEMPACK5] = string.Empty;
			purchasedItems[ProductId.ITEMPACK6] = string.Empty;
			purchasedItems[ProductId.ITEMPACK7] = string.Empty;

			purchasedItems[ProductId.VALUEPACK3] = string.Empty;
			purchasedItems[ProductId.ITEMPACK8] = string.Empty;
			purchasedItems[ProductId.ITEMPACK9] = string.Empty;
			purchasedItems[ProductId.ITEMPACK10] = string.Empty;
			purchasedItems[ProductId.ITEMPACK11] = string.Empty;

			purchasedItems[ProductId.WEAPON_AT4] = string.Empty;
			purchasedItems[ProductId.WEAPON_C4] = string.Empty;
			purchasedItems[ProductId.WEAPON_M2] = string.Empty;
			purchasedItems[ProductId.WEAPON_NUCLEARBOMB] = string.Empty;
			purchasedItems[ProductId.WEAPON_M134] = string.Empty;
			purchasedItems[ProductId.WEAPON_LAU68] = string.Empty;
			purchasedItems[ProductId.WEAPON_M82] = string.Empty;
			purchasedItems[ProductId.WEAPON_TANK] = string.Empty;
		}
    }

    void RemoveValuePack(string productId)
    {
        if (productId.Equals(ProductId.VALUEPACK1, StringComparison.OrdinalIgnoreCase))
        {
			purchasedItems.Remove(ProductId.ITEMPACK2);
			purchasedItems.Remove(ProductId.ITEMPACK3);
			purchasedItems.Remove(ProductId.ITEMPACK4);
		}

		if (productId.Equals(ProductId.VALUEPACK2, StringComparison.OrdinalIgnoreCase))
        {
			purchasedItems.Remove(ProductId.ITEMPACK5);
			purchasedItems.Remove(ProductId.ITEMPACK6);
			purchasedItems.Remove(ProductId.ITEMPACK7);
		}
		
		if (productId.Equals(ProductId.VALUEPACK3, StringComparison.OrdinalIgnoreCase))
        {
			purchasedItems.Remove(ProductId.ITEMPACK8);
			purchasedItems.Remove(ProductId.ITEMPACK9);
			purchasedItems.Remove(ProductId.ITEMPACK10);
		}

		if (productId.Equals(ProductId.FULLLIFETIMEACCESS, StringComparison.OrdinalIgnoreCase))
		{
			purchasedItems.Remove(ProductId.VALUEPACK1);
			purchasedItems.Remove(ProductId.ITEMPACK2);
			purchasedItems.Remove(ProductId.ITEMPACK3);
			purchasedItems.Remove(ProductId.ITEMPACK4);

			purchasedItems.Remove(ProductId.VALUEPACK2);
			purchasedItems.Remove(ProductId.ITEMPACK5);
			purchasedItems.Remove(ProductId.ITEMPACK6);
			purchasedItems.Remove(ProductId.ITEMPACK7);

			purchasedItems.Remove(ProductId.VALUEPACK3);
			purchasedItems.Remove(ProductId.ITEMPACK8);
			purchasedItems.Remove(ProductId.ITEMPACK9);
			purchasedItems.Remove(ProductId.ITEMPACK10);
			purchasedItems.Remove(ProductId.ITEMPACK11);

			purchasedItems.Remove(ProductId.WEAPON_AT4);
			purchasedItems.Remove(ProductId.WEAPON_C4);
			purchasedItems.Remove(ProductId.WEAPON_M2);
			purchasedItems.Remove(ProductId.WEAPON_NUCLEARBOMB);
			purchasedItems.Remove(ProductId.WEAPON_M134);
			purchasedItems.Remove(ProductId.WEAPON_LAU68);
			purchasedItems.Remove(ProductId.WEAPON_M82);
			purchasedItems.Remove(ProductId.WEAPON_TANK);
		}
    }
}
