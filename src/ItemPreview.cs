using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

#if UNITY_ANDROID || (UNITY_3_5_4 || UNITY_3_5_5 || UNITY_4_0)
using System.Linq;
#endif

public class ItemPreview : BaseScrollingGUI
{
	public string productId;
	public string itemTitle;
	public string itemPrice = "--.--";
	public ItemPackImage[] itemImages;
	
	private string lastTitle = "Loading...";
	private string lastError = string.Empty;
	private int retries = 3;
	private int state; //0: Loading, 1: Error/Cancel, 2: success
	private PurchaseManager purchaseManager;
	
	public void InitGUI()
	{
		BaseScrollingGUI.scrollPosition.x = 0;
		BaseScrollingGUI.scrollPosition.y = 10*scale;
		
		GameObject go = GameObject.Find("/PurchaseManager");
        if (!go)
        {
        	print("Warning: PurchaseManager not found");
        	return;
        }
        purchaseManager = go.GetComponent<PurchaseManager>();
        purchaseManager.SetCallback(this.gameObject);
        
        if (productId == "RestorePurchases")
        {
        	state = 2;
        }
        else if (purchaseManager.CanMakePayments())
        {
        	purchaseManager.RequestProductData(productId);
        }
        else
        {
        	lastTitle = "Error";
        	lastError = string.IsNullOrEmpty(purchaseManager.CanMakePaymentsError()) ? "In-App purchases have been disabled on this device" : purchaseManager.CanMakePaymentsError();
        	state = 1;
        }
        
        AutoScaleResolution();
        LoadImages();
	}

	public void LoadImages()
	{
		string suffix = "@4x";
		
		for (int i = 0; i < itemImages.Length; i++)
		{
			itemImages[i].texture = Resources.Load(itemImages[i].imageName+suffix) as Texture2D;
		}
	}

	public IEnumerator ProductDataReceived(IAPComboProduct product)
    {
    	if (product.ProductId.Equals(productId, StringComparison.OrdinalIgnoreCase))
    	{
    		if (Application.isEditor)
    		{
    			yield return new WaitForSeconds(2);
    		}
    		itemPrice = product.Price;
    		state = 2;
    	}
    }
    public IEnumerator ProductDataFailed(string error)
    {
    	if (Application.isEditor)
    	{
    		yield return new WaitForSeconds(2);
    	}
    	if (retries == 0)
    	{
	    	lastTitle = "Error";
	    	lastError = error;
	    	state = 1;
    	}
    	else
    	{
    		print ("Product request failed, retrying... " + retries);
    		retries--;
    		purchaseManager.RequestProductData(productId);
    	}
    }
    public void ProductDataUnavailable(string id)
    {
    	lastTitle = "Error";
    	lastError = "Product not available: " + id;
    	state = 1;
    }
    public IEnumerator PurchaseFailed(string error)
    {
    	if (Application.isEditor)
    	{
    		yield return new WaitForSeconds(2);
    	}
    	lastTitle = "Error";
    	lastError = error;
    	state = 1;
    }
    public IEnumerator PurchaseCancelled(string error)
    {
    	if (Application.isEditor)
    	{
    		yield return new WaitForSeconds(2);
    	}
    	state = 2;
    }
    public IEnumerator PurchaseSuccess(string productId)
    {
    	if (this.productId.Equals(productId, StringComparison.OrdinalIgnoreCase))
    	{
    		if (Application.isEditor)
    		{
    			yield return new WaitForSeconds(2);
    		}
	    	lastTitle = "Success";
	    	lastError = itemTitle + " purchased";
	    	state = 1;
    	}
    }
    public IEnumerator RestorePurchasesFailed(string error)
    {
    	if (productId == "RestorePurchases")
    	{
    		if (Application.isEditor)
    		{
    			yield return new WaitForSeconds(2);
    		}
	    	lastTitle = "Error";
	    	lastError = error;
	    	state = 1;
    	}
    }
    public IEnumerator RestorePurchasesSuccess()
    {
    	if (productId == "RestorePurchases")
    	{
    		if (Application.isEditor)
    		{
    			yield return new WaitForSeconds(2);
    		}
	    	lastTitle = "Success";
	    	lastError = "All previous purchases restored";
	    	state = 1;
    	}
    }
    
	protected void OnGUI()
	{
		GUI.skin = guiSkin;
		AutoScaleResolution();
		
		StylusTracker.UpdateTapCount(scale);
	    TouchTracker.UpdateTapCount(scale);
			
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, 50*scale), GUI.skin.GetStyle("TitleBackdrop"));
			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.Label(itemTitle, GetScaleStyle("MainTitle"));
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(Screen.width-70*scale, 5*scale, 60*scale, 40*scale));
			if (GUILayout.Button(GetIcon(0), GUILayout.Width(60*scale), GUILayout.Height(40*scale)) || backButtonPressed) 
			{
				backButtonPressed = false;			
				BaseScrollingGUI.scrollPosition.x = 0;
				if (previousGui)
				{
					PopGUI();
				}
				else
				{
					SwitchGUI(mainMenu);
				}
			}
		GUILayout.EndArea();
		
		int adHeight = 0;
	    
	    adHeight = AdAdapter.GetAdMobHeight(purchaseManager.ShowAds());
			
		if (state < 2) //Loading, Error/Cancel
		{
			GUILayout.BeginArea(new Rect(0, 50*scale, Screen.width, Screen.height-50*scale-adHeight), GUI.skin.GetStyle("GrayBackdrop"));
				GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.Label(lastTitle, GetScaleStyle("MainTitle"));
					GUILayout.Label(lastError);
					GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		else
		{
			Rect backRect = new Rect(0, 50*scale, Screen.width, Screen.height-90*scale-adHeight);
			GUILayout.BeginArea(backRect, GUI.skin.GetStyle("GrayBackdrop"));
					
				float scaling = backRect.width < backRect.height ? 0.9f : 0.95f;
				if (itemImages.Length == 1)
				{
					scaling = 1.0f;
				}
				int size = (int)(scaling * Mathf.Min(backRect.width, backRect.height));
				int ptrSize = size;
	            
	            float pScale = size / 256.0f;
	            if (pScale > 4.0f)
	            	pScale = 4.0f;
				GUIStyle pStyle = new GUIStyle(GUI.skin.GetStyle("PromoTextBox"));
				pStyle.fontSize = (int)(pScale * 13);
				
				if (productId == "RestorePurchases")
				{
					GUILayout.BeginVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.Space(20*scale);
		            GUILayout.Label("If you have reinstalled this app, tap Restore to restore any previously purchased products for free. Your account will not be charged.");
					GUILayout.Space(20*scale);
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.EndVertical();
				}
				else
				{
					BaseScrollingGUI.scrollPosition = GUILayout.BeginScrollView(BaseScrollingGUI.scrollPosition);
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					if (itemImages.Length > 1)
						GUILayout.Space(4*scale);
					GUILayout.FlexibleSpace();
					
		            if (itemImages != null)
		            {
						foreach(ItemPackImage itemImage in itemImages) 
						{
			                Texture2D img2print = itemImage.texture;
			                float imgAspect = itemImage.aspect;
			                
			                if (imgAspect == 1.0f)
			                	GUILayout.Box(string.Empty, GUILayout.Width(size), GUILayout.Height(ptrSize));
			                else if (backRect.width > backRect.height)
			                	GUILayout.Box(string.Empty, GUILayout.Width((int)(imgAspect*size)), GUILayout.Height(ptrSize));
			                else
			                	GUILayout.Box(string.Empty, GUILayout.Width(size), GUILayout.Height((int)(ptrSize/imgAspect)));
			                
			                Rect labelRect = GUILayoutUtility.GetLastRect();
			                GUI.DrawTexture(labelRect, img2print, ScaleMode.StretchToFill);
			                
							if (!string.IsNullOrEmpty(itemImage.promoText))
							{
				                labelRect.xMin += 12 * pScale;
				                labelRect.xMax -= 12 * pScale;
				                labelRect.yMax -= 8 * pScale;
				                labelRect.yMin = labelRect.yMax - 35*pScale;
				                GUI.Box(labelRect, itemImage.promoText, pStyle);
							}
						}
		            }
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.EndScrollView();
				}
			GUILayout.EndArea();
			
			GUILayout.BeginArea(new Rect(0, Screen.height-40*scale-adHeight, Screen.width, 40*scale), GUI.skin.GetStyle("TitleBackdrop"));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (productId == "RestorePurchases")
			{
				DrawRestoreButton();
			}
			else
			{
				DrawBuyButton();
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();		
		}
	}
	
	protected void DrawBuyButton()
	{
		string noAdsText = purchaseManager.ShowAds() ? "+No Ads" : string.Empty;
		string itemPriceXX = itemPrice+noAdsText;
		string buyLabel = "Buy (" + itemPriceXX + ")";
		if (itemPriceXX == string.Empty)
			buyLabel = "Buy";
    	if (GUILayout.Button(new GUIContent(buyLabel, GetIcon(1)), GUI.skin.GetStyle("BuyButton"), GUILayout.Width(240*scale), GUILayout.Height(35*scale))) 
    	{
			if ((Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended && 
	    		TouchTracker.GetTapCount() == 1 && lastTouchCount < 2)) || Input.touchCount == 0)
			{
				print("Buy " + itemTitle);
				purchaseManager.PurchaseProduct(productId);
				lastTitle = "Purchasing...";
				lastError = "Please wait";
				state = 1;
			}
		}
	}
	
	protected void DrawRestoreButton()
	{
    	if (GUILayout.Button(new GUIContent("Restore", GetIcon(2)), GUI.skin.GetStyle("BuyButton"), GUILayout.Width(240*scale), GUILayout.Height(35*scale))) 
    	{
			if ((Input.touchCount == 1 && (Input.GetTouch(0).phase == TouchPhase.Ended && 
	    		TouchTracker.GetTapCount() == 1 && lastTouchCount < 2)) || Input.touchCount == 0)
			{
				print("Restore purchases");
				lastTitle = "Restoring purchases...";
				lastError = "Please wait";
				state = 1;
				purchaseManager.RestorePurchases();
			}
		}
	}
}
