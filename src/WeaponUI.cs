/*
 * Runs the weapon selection bar. Each button shows a weaponList entry through its WeaponIndex.
 * Clicks, keys, the scroll wheel and VR controller input all go through FireSelectionChanged,
 * which highlights a button and sends the weapon's prefab, offsets and purchase state to the
 * listeners by SendMessage. Start runs PreloadWeapons, which sends every weapon to the listeners,
 * one per frame, behind a loading screen, then restores the saved button order and selects button
 * 0. Update fits the bar to the orientation, hides buttons that do not fit and shows purchase
 * details for buttons from index 2 up, whose weapons the arrows can cycle and PlayerPrefsX saves.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[AddComponentMenu("UI/WeaponUI")]
public class WeaponUI : BaseUI {
    public WeaponButton[] weaponButtons;
    public AudioClip buttonSound;
	public Weapon[] weaponList;
    public GameObject[] listeners;
    public GameObject detailPanel;
	public GameObject buttonBar;
    public GameObject buyButton;
    public GameObject placementText;
    public GameObject weaponNameUI;
    public GameObject weaponPowerUI;
    public GameObject adPanel;
    PurchaseManager purchaseManager;

    /// <summary>
    /// -1 means nothing is selected yet; FireSelectionChanged ignores -1, so OnEnable before
    /// preloading finishes broadcasts nothing.
    /// </summary>
    int buttonIndex = -1;

    bool preloading = true;
    /// <summary>
    /// Preloading adds 0.1 spread evenly over the weapons, so with four weapons each step adds
    /// 0.025 and ends at 1.0.
    /// </summary>
    float preloadProgress = 0.9f;
    int weaponButtonsLength = 1;

    protected void Start() {
        // Immediately destroy weapon UI if in demo mode.
        if (GameManager.GetInstance().GetDemoMode()) {
            // In demo mode the loading-screen copy made in Awake is removed and this object is
            // deactivated before any preloading starts.
            preloading = false;
            loadingScreen.SetActive(false);
            Destroy(loadingScreen);
            gameObject.SetActive(false);
            return;
        }

        StartCoroutine(PreloadWeapons());
        // If no root PurchaseManager is found the field stays null, which the purchase and ad
        // checks read as not purchased and no ad height.
        GameObject pmObj = GameObject.Find("/PurchaseManager");
        if (!pmObj) {
            print("Warning: PurchaseManager not found");
            return;
        }
        purchaseManager = pmObj.GetComponent<PurchaseManager>();
    }

    protected void Awake() {
        // Keep our own copy of the loading screen to prevent the loading screen from disappearing
        // one on scene load.
        loadingScreen = Instantiate(loadingScreen, Vector3.zero, Quaternion.identity) as GameObject;
        // Awake runs before Start, so this copy already exists when Start or the preload coroutine
        // deactivates and destroys it.
        loadingScreen.GetComponent<LoadingUI>().progress = preloadProgress;
        loadingScreen.GetComponent<LoadingUI>().useOwnProgress = true;
    }

    protected void OnEnable() {
        // Fire selection updates when we we reenter the gui.
        FireSelectionChanged(buttonIndex);
    }

    public void OnBomb() {
        FireSelectionChanged(0);
    }

    public void OnBombPlaced(GameObject bomb) {
        // A placed object carrying Disassemble selects button 1; anything else selects button 0.
        if (bomb.GetComponent<Disassemble>()) {
            FireSelectionChanged(1);
        } else {
            FireSelectionChanged(0);
        }
    }

    public void OnBuyBomb() {
        // Opens the purchase preview for the weapon on the selected button, using its name,
        // product tag and preview images.
        SwitchToPreview(GetWeapon(buttonIndex).name, 
                GetWeapon(buttonIndex).productTag, 
                GetWeapon(buttonIndex).previewImages);
    }

	public void SetSelectedWeapon(int index) {
		FireSelectionChanged(index);
	}
    
    public void Update() {
		RectTransform buttonBarRect = buttonBar.GetComponent<RectTransform>();
		iPhoneXInset insetBehavior = buttonBar.GetComponent<iPhoneXInset>();
		float leftInset;
		float negXSizeDelta;
		if(insetBehavior != null) {
			leftInset = insetBehavior.inset.x;
			negXSizeDelta = insetBehavior.sizeDelta.x;
		} else {
			leftInset = 0.0f;		
			negXSizeDelta = 0.0f;
		}
		// In landscape the inset component's left inset and width are added to the fixed 110
		// offset and 160 width reduction; in portrait fixed values are used and the insets are
		// ignored.
		if(Screen.width > Screen.height) { // ipad, etc
			buttonBarRect.sizeDelta = new Vector2(-160-negXSizeDelta, buttonBarRect.sizeDelta.y);
			buttonBarRect.anchoredPosition = new Vector2(110+leftInset, buttonBarRect.anchoredPosition.y);
		} else { // iphone
			buttonBarRect.sizeDelta = new Vector2(-110, buttonBarRect.sizeDelta.y);
			buttonBarRect.anchoredPosition = new Vector2 (110, buttonBarRect.anchoredPosition.y);
		}
		float buttonWidth = buttonBar.GetComponent<GridLayoutGroup>().cellSize.x;
		float horizSpacing = buttonBar.GetComponent<GridLayoutGroup>().spacing.x+2;
		// This leaves room for one extra cell: a bar 800 wide with 100-wide cells and spacing 8
		// (plus 2 gives 10) fits (800-10-100-10)/110 = 6.18, so 6 buttons, capped at
		// weaponButtons.Length.
		weaponButtonsLength = Mathf.FloorToInt((buttonBarRect.rect.width-10-buttonWidth-horizSpacing)/(buttonWidth+horizSpacing));
		if(weaponButtonsLength > weaponButtons.Length) {
			weaponButtonsLength = weaponButtons.Length;
		}
		for(int i = 0; i < weaponButtons.Length; i++) {
			WeaponButton wb = weaponButtons[i];
			if(i < weaponButtonsLength) {
				wb.gameObject.SetActive(true);
			} else {
				wb.gameObject.SetActive(false);
			}
		}

		// if the button index is out of range, select the first bomb.
		if(buttonIndex >= weaponButtonsLength) {
			FireSelectionChanged(0);
		}
		
		// Check for mouse scroll wheel or stylus buttons.
		if(Input.mouseScrollDelta.y != 0.0f) {
			// Sign turns any scroll amount into a step of 1 or -1, and the clamp keeps the step
			// within the visible buttons.
			FireSelectionChanged(Mathf.Clamp(buttonIndex + (int)Mathf.Sign(Input.mouseScrollDelta.y), 0, weaponButtonsLength-1));
		}
		if(VRControllerTracker.GetWeaponUpDown()) {
			FireSelectionChanged(Mathf.Clamp(buttonIndex + 1, 0, weaponButtonsLength-1));
		}
		if(VRControllerTracker.GetWeaponDownDown()) {
			FireSelectionChanged(Mathf.Clamp(buttonIndex - 1, 0, weaponButtonsLength-1));
		}
        
		// Left and right on the VR controller reorder the weapon in the slot instead of changing
		// the selection.
		if(VRControllerTracker.GetWeaponLeftDown()) {
			OnLeftArrow();
		}
		if(VRControllerTracker.GetWeaponRightDown()) {
			OnRightArrow();
		}

        // Check keyboard.
		for(int i=0; i < weaponButtonsLength; i++) {
			if (Input.GetKeyDown(weaponButtons[i].buttonKeyCode)) {
				FireSelectionChanged(i);
			}
		}
		
		// Buttons 0 and 1 have no detail panel; from 2 up the panel shows the name and the radius
		// of the first Bomb found in the weapon, including inactive children, or 0 if there is
		// none.
		if(buttonIndex > 1) {
			detailPanel.SetActive( true );

			// Find bomb script.
			Bomb bombScript = null;
			Bomb[] scripts = GetWeapon(buttonIndex).gameObject.GetComponentsInChildren<Bomb>(true);
			if (scripts.Length > 0) {
				bombScript = scripts[0];
			}
			
			weaponNameUI.GetComponent<Text>().text = GetWeapon(buttonIndex).name;
			weaponPowerUI.GetComponent<Text>().text = "Power: " + (bombScript == null ? 0 : bombScript.radius);

            // Show placement text if purchased.
            if ( purchaseManager && purchaseManager.IsPurchased( ProductId.GetProductId(GetWeapon( buttonIndex ).productTag)) ) {
                placementText.SetActive( true );
                buyButton.SetActive( false );
            } else {
                placementText.SetActive( false );
                buyButton.SetActive( true );
            }
		} else {
			detailPanel.SetActive( false );
		}

        // Without a PurchaseManager the height stays 0, which collapses the ad panel.
        int adHeight = 0;
        if (purchaseManager != null) {
            adHeight = AdAdapter.GetAdMobHeight(purchaseManager.ShowAds());
        }
        adPanel.GetComponent<LayoutElement>().preferredHeight = adHeight;
	}
    
    // Button selection changed.
    public void FireSelectionChanged(int buttonIndex) {
		// -1 means uninitialized. Ignore it.
		if (buttonIndex == -1) return;

        // The click sound plays only when an existing selection moves to a different button, so
        // the first selection and reselecting the same button are silent.
        if (this.buttonIndex != -1 && this.buttonIndex != buttonIndex) {
            GetComponent<AudioSource>().PlayOneShot(buttonSound);
        }
		this.buttonIndex = buttonIndex;
		
		// Clearing every button and then setting one leaves exactly one selected; each
		// WeaponButton applies the change to its graphics in its own Update.
		foreach( WeaponButton button in weaponButtons ) {
			button.isSelected = false;
		}
		weaponButtons[buttonIndex].isSelected = true;

        // Choose proper prefab from grid.
        bool purchased = false;
        if (purchaseManager && purchaseManager.IsPurchased(ProductId.GetProductId(GetWeapon( buttonIndex ).productTag))) {
            purchased = true;
        }
        
        // Empty listener slots are skipped, and DontRequireReceiver lets a listener omit any
        // handler; the four messages always go out in the same order: prefab, offset, camera
        // offset, purchased.
        foreach (GameObject listener in listeners) {
            if (listener) {
                listener.SendMessage("OnSetBombPrefab", GetWeapon(buttonIndex).gameObject, SendMessageOptions.DontRequireReceiver);
                listener.SendMessage("OnSetBombOffset", GetWeapon(buttonIndex).offset, SendMessageOptions.DontRequireReceiver );
				listener.SendMessage("OnSetBombCameraOffset", GetWeapon(buttonIndex).cameraOffsetDir, SendMessageOptions.DontRequireReceiver );
                listener.SendMessage("OnSetBombPurchased", purchased, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // Undo button.
    public void OnUndo() {
        GetComponent<AudioSource>().PlayOneShot(buttonSound);
        foreach (GameObject listener in listeners) {
            // Every listener is told to remove a bomb; which bomb goes is up to the listener.
            listener.SendMessage("OnBombRemoved", SendMessageOptions.DontRequireReceiver);
        }
    }
	
	// Move weapon to earlier.
	public void OnLeftArrow() {
		// Only slots from 2 up can change, and their index never drops below 2, so weapons 0 and 1
		// stay in their own slots. For example, slot 3 holding weapon 5 moves to 4, reloads its
		// icon by the lowercased product tag, saves, and reselects to broadcast the new weapon.
		if(buttonIndex > 1 && weaponButtons[buttonIndex].WeaponIndex > 2) {
			// bubble down
			weaponButtons[buttonIndex].WeaponIndex--;
			weaponButtons[buttonIndex].WeaponSprite = Resources.Load<Sprite>(weaponList[weaponButtons[buttonIndex].WeaponIndex].productTag.ToLowerInvariant());
			SaveButtonList();
			FireSelectionChanged(buttonIndex);
		}
	}
	
	// Move weapon to later.
	public void OnRightArrow() {
		// The upper bound is the last weaponList entry, so the index cannot step past the array.
		if(buttonIndex > 1 && weaponButtons[buttonIndex].WeaponIndex < weaponList.Length-1) {
			// bubble up
			weaponButtons[buttonIndex].WeaponIndex++;
			weaponButtons[buttonIndex].WeaponSprite = Resources.Load<Sprite>(weaponList[weaponButtons[buttonIndex].WeaponIndex].productTag.ToLowerInvariant());
			SaveButtonList();
			FireSelectionChanged(buttonIndex);
		}	
	}
	
	Weapon GetWeapon(int buttonIdx) {
		// Buttons and weapons are separate arrays: the button's WeaponIndex picks the entry in
		// weaponList.
		return weaponList[weaponButtons[buttonIdx].WeaponIndex];
	}

    IEnumerator PreloadWeapons() {
        print("preloading weapons");
        // Collect all the gameobject prefabs.
        foreach (Weapon weapon in weaponList) {
            foreach (GameObject listener in listeners) {
                listener.SendMessage("OnSetBombPrefab", weapon.gameObject, SendMessageOptions.DontRequireReceiver);
                listener.SendMessage("OnSetBombOffset", weapon.offset, SendMessageOptions.DontRequireReceiver );
				listener.SendMessage("OnSetBombCameraOffset", weapon.cameraOffsetDir, SendMessageOptions.DontRequireReceiver );
                listener.SendMessage("OnSetBombPurchased", false, SendMessageOptions.DontRequireReceiver);
            }

            // Yielding 0 waits one frame per weapon, so each prefab reaches the listeners in its
            // own frame while the progress bar advances.
            yield return 0;
            preloadProgress += 1.0f/weaponList.Length*0.1f;
            loadingScreen.GetComponent<LoadingUI>().SetProgress(preloadProgress);
        }

        preloading = false;
        loadingScreen.SetActive(false);
        Destroy(loadingScreen);
        
        print("preloading weapons done");

		// The saved order is loaded before FireSelectionChanged(0) so that the first broadcast
		// uses the restored indices.
		LoadButtonList();
        // Fire now so we're ready to go.
        FireSelectionChanged(0);
        
    }
    
    void SwitchToPreview(string itemTitle, string productTag, 
            ItemPackImage[] previewImages ) {
        GameObject previewGUI = Instantiate( itemPreview, Vector3.zero, Quaternion.identity 
                ) as GameObject;
        ItemPreview previewGUIScript = previewGUI.GetComponent<ItemPreview>();
        // The preview gets the id from ProductId rather than the raw tag, the same lookup used for
        // the purchase checks.
        previewGUIScript.productId = ProductId.GetProductId(productTag);
        previewGUIScript.itemTitle = itemTitle;
        previewGUIScript.itemImages = previewImages;
        previewGUIScript.previousGui = this.gameObject;
        previewGUIScript.PushGUI( this.gameObject, previewGUI );
        Destroy( previewGUI );
    }

	void LoadButtonList() {
		int[] buttonList = PlayerPrefsX.GetIntArray("WeaponButtons");
		// A saved list longer than the bar is read as far as the bar goes, and an index past the
		// weapon list is taken as left over too.
		for(int i = 0; i < buttonList.Length && i < weaponButtons.Length; i++) {
			int n = buttonList[i];
			// security to make sure it's a valid list
			if(i == 0) {
				n = 0;
			}
			if(i == 1) {
				n = 1;
			}
			// make sure not left over from old patches
			if(i > 1 && (n <= 1 || n >= weaponList.Length)) { 
				n = 2;
			}
			weaponButtons[i].WeaponIndex = n;
			weaponButtons[i].WeaponSprite = Resources.Load<Sprite>(weaponList[n].productTag.ToLowerInvariant());
		}
	}
	
	void SaveButtonList() {
		// Every button's index is saved, hidden ones included, in bar order, under the key
		// LoadButtonList reads.
		int[] buttonList = new int[weaponButtons.Length];
		for(int i = 0; i < weaponButtons.Length; i++) {
			buttonList[i] = weaponButtons[i].WeaponIndex;
		}
		PlayerPrefsX.SetIntArray("WeaponButtons", buttonList);
	}
}
