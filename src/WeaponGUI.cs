/*
 * Draws the weapon taskbar at the bottom of the screen and, for most slots, an info panel for the
 * selected weapon. Each slot in `weaponButtons` points into `weaponList` through its `weaponIdx`.
 * Slots can be picked by clicking, a key, the scroll wheel or other GUIs. Each change of selection
 * goes through `FireSelectionChanged`, which sends the weapon's prefab, offsets and purchase state
 * to `listeners`. At start, `PreloadWeapons` first sends every weapon once, with the GUI showing a
 * loading dialog. After that it restores the saved slot-to-weapon assignments from player
 * preferences.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("GUI/WeaponGUI")]
public class WeaponGUI : BaseGUI, SubGUI {
    /// <summary>
    /// The selected slot in `weaponButtons`, not an index into `weaponList`.
    /// </summary>
    public int buttonIndex = 0;
    public WeaponButton[] weaponButtons;
    public AudioClip buttonSound;
    public Weapon[] weaponList;
    public GameObject[] listeners;

    private PurchaseManager purchaseManager;
    private bool preloading = true;
    /// <summary>
    /// Starts at 0.9, and preloading adds the last 0.1 in equal steps per weapon.
    /// </summary>
    private float preloadProgress = 0.9f;
    /// <summary>
    /// Number of slots that fit on screen, recomputed on each `OnSubGUI` pass; until the first pass
    /// only slot 0 counts as visible.
    /// </summary>
    int weaponButtonsLength = 1;

    /// <summary>
    /// Serializable so the slot keys and weapon indices can be edited in the inspector, and
    /// `weaponIdx` can be changed at run time by the arrow buttons.
    /// </summary>
    [Serializable]
    public class WeaponButton {
        public KeyCode buttonKeyCode;
        public int weaponIdx;
    }

    /// <summary>
    /// Preloading starts before the purchase manager is looked up, but the coroutine's first frame
    /// yields before it needs purchase data.
    /// </summary>
    protected void Start() {
        StartCoroutine(PreloadWeapons());

        // The leading slash limits the search to a root-level object with that name. Without it,
        // every purchase check below counts as not purchased.
        GameObject findPurchaseManager = GameObject.Find("/PurchaseManager");
        if (!findPurchaseManager) {
            print("Warning: PurchaseManager not found");
        } else {
            purchaseManager = findPurchaseManager.GetComponent<PurchaseManager>();
        }
    }

    /// <summary>
    /// Appends each weapon's lowercased product tag to the inherited `icons` list; the taskbar
    /// later asks `GetIcon` for that same lowercased tag.
    /// </summary>
    protected void Awake() {
        List<string> tmp_icons = new List<string>(icons);

        foreach (Weapon w in weaponList) {
            tmp_icons.Add(w.productTag.ToLowerInvariant());
        }
        icons = tmp_icons.ToArray();
    }

    /// <summary>
    /// OnEnable is called when the script is enabled
    /// </summary>
    protected void OnEnable() {
        // Re-announces the current weapon each time the component is enabled, so listeners are
        // back in step after being switched off.
        FireSelectionChanged(buttonIndex);
    }

    /// <summary>
    /// OnBombPlaced method is used to respond to an event
    /// </summary>
    /// <param name="bomb">
    /// A <see cref="GameObject"/> Associated GameObject
    /// </param>
    public void OnBombPlaced(GameObject bomb) {
        // send BombGUI back to first button, except if disassembler
        if (bomb.GetComponent<Disassemble>()) {
            // Slot 1 is used after placing a disassembler and slot 0 after anything else.
            buttonIndex = 1;
        } else {
            buttonIndex = 0;
        }
        FireSelectionChanged(buttonIndex);
    }

    //from other GUI
    public void SetSelectedWeapon(int index) {
        // Selecting the slot that is already selected plays no sound and sends no messages.
        if (buttonIndex != index) {
            buttonIndex = index;
            GetComponent<AudioSource>().PlayOneShot(buttonSound);
            FireSelectionChanged(buttonIndex);
        }
    }

    public void Update() {
        // If the screen has shrunk so the selected slot no longer fits, the selection falls back
        // to slot 0.
        if (buttonIndex >= weaponButtonsLength) {
            buttonIndex = 0;
            FireSelectionChanged(buttonIndex);
        }

        float mouseScroll = Input.mouseScrollDelta.y;
        if (mouseScroll != 0) {
            // Moves one slot per scrolled frame in the scroll's direction, clamped to the visible
            // slots. For example, scrolling up on the last of 10 visible slots stays at slot 9.
            buttonIndex = Mathf.Clamp(buttonIndex + (int)Mathf.Sign(mouseScroll), 0, weaponButtonsLength - 1);
            FireSelectionChanged(buttonIndex);
        }
    }

    public void OnSubGUI(BaseGUI parent, List<Rect> guiRects, List<Rect> deadRects, params SubGUIOption[] options) {
        // Depth 1 plus the shared skin and resolution scaling are applied before any drawing, so
        // every rect below uses the same `scale`.
        GUI.depth = 1;
        GUI.skin = guiSkin;
        AutoScaleResolution();

        float scaleCameraLook = 1;
        bool isShowTimeSlider = false;
        bool isCameraLookHelpShowing = false;
        bool showCompletionDialog = false;
        bool showScreenshotDialog = false;
        bool showExitConfirmation = false;

        bool clicked = false;

        // preload logic
        if (preloading) {
            // While preloading, only the loading dialog is drawn, so no input reaches the taskbar
            // yet.
            DrawLoadingDialog(preloadProgress);
            return;
        }

        int adMobHeight = 0;
        if (purchaseManager != null) {
            // Height reserved at the bottom for ads, which lifts the panel and taskbar; it stays 0
            // without a purchase manager.
            adMobHeight = AdAdapter.GetAdMobHeight(purchaseManager.ShowAds());
        }

        // get game options status
        for (int i = 0; i < options.Length; i++) {
            // Options are matched by exact name, and unknown names are ignored.
            SubGUIOption option = options[i];
            if (option.Name == "CameraLookScale") {
                scaleCameraLook = option.FloatValue;
            }
            if (option.Name == "ShowTimeSlider") {
                isShowTimeSlider = option.BoolValue;
            }
            if (option.Name == "IsCameraLookHelpShowing") {
                isCameraLookHelpShowing = option.BoolValue;
            }
            if (option.Name == "ShowCompletionDialog") {
                showCompletionDialog = option.BoolValue;
            }
            if (option.Name == "ShowScreenshotDialog") {
                showScreenshotDialog = option.BoolValue;
            }
            if ("ShowExitConfirmation" == option.Name) {
                showExitConfirmation = option.BoolValue;
            }
        }

        // unselect weapon if forced help
        if (isShowTimeSlider || isCameraLookHelpShowing || showCompletionDialog || showScreenshotDialog || showExitConfirmation) {
            // Any blocking overlay resets the selection to slot 0 and skips both the info panel
            // and the taskbar for this pass.
            buttonIndex = 0;
            FireSelectionChanged(buttonIndex);
            return;
        } else if (buttonIndex > 1) {
            // draw weapon info panel
            Bomb bomb = GetWeapon(buttonIndex).gameObject.GetComponentsInChildren<Bomb>(true)[0];
            // A panel 200×scale wide, centred horizontally, starting 40×scale from the top and
            // ending 60×scale plus the ad height above the bottom. Slots 0 and 1 never get this
            // panel.
            Rect infoRect = new Rect((Screen.width-200*scale)/2, 40*scale, 200*scale, Screen.height-100*scale-adMobHeight);
            GUILayout.BeginArea(infoRect);
            // Each text is drawn twice: first with the `LabelShadow` style to reserve layout
            // space, then plainly over the same rect during repaint, giving a shadowed label.
            GUILayout.Label(GetWeapon(buttonIndex).name, GUI.skin.GetStyle("LabelShadow"));
            if (Event.current.type == EventType.Repaint) {
                GUI.Label(GUILayoutUtility.GetLastRect(), GetWeapon(buttonIndex).name);
            }
            
            GUILayout.Space(10*scale);
            GUILayout.Label("Power: "+bomb.radius, GUI.skin.GetStyle("LabelShadow"));
            if (Event.current.type == EventType.Repaint) {
                GUI.Label(GUILayoutUtility.GetLastRect(), "Power: "+bomb.radius);
            }
            GUILayout.FlexibleSpace();

            // The weapon is treated as owned only if a purchase manager exists and reports its
            // product as purchased; otherwise a Shop button is shown.
            if (purchaseManager && purchaseManager.IsPurchased(ProductId.GetProductId(GetWeapon(buttonIndex).productTag))) {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace(); // center
                GUILayout.Label("Tap on a nearby surface to place.", GUI.skin.GetStyle("LabelShadow"));
                if (Event.current.type == EventType.Repaint) {
                    GUI.Label(GUILayoutUtility.GetLastRect(), "Tap on a nearby surface to place.");
                }
                GUILayout.FlexibleSpace(); // center
                GUILayout.EndHorizontal();
                GUILayout.Space(10*scale);
            } else {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace(); // center
                // The Shop button opens a preview of the selected weapon's product, with its name
                // and preview images.
                clicked = GUILayout.Button(new GUIContent("Shop", GetIcon(0)), GUI.skin.GetStyle("BuyButton"), 
                        GUILayout.Width(200*scale), GUILayout.Height(35*scale));
                if (ProcessButtonClick(infoRect, ref clicked)) {
                    SwitchToPreview(parent, GetWeapon(buttonIndex).name, GetWeapon(buttonIndex).productTag, 
                            GetWeapon(buttonIndex).previewImages);
                }
                if (Event.current.type == EventType.Repaint) {
                    Rect lastRect = GUILayoutUtility.GetLastRect();
                    // `GetLastRect` is relative to the area, so the area's origin is added to
                    // record the button in screen space. This is done only on repaint, when layout
                    // rects are final.
                    guiRects.Add(new Rect(infoRect.x + lastRect.x, infoRect.y + lastRect.y, lastRect.width, lastRect.height));
                }
                GUILayout.FlexibleSpace(); // center
                GUILayout.EndHorizontal();
                GUILayout.Space(10*scale);
            }
            GUILayout.EndArea();

            // draw weapon arrows
            GUILayout.BeginArea(infoRect);
            GUILayout.BeginVertical();
            GUILayout.Space(10*scale);
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            // The left arrow appears only above weapon index 2, so the arrows never move a slot
            // onto `weaponList` entries 0–2.
            if (weaponButtons[buttonIndex].weaponIdx > 2) {
                clicked = GUILayout.Button(GetIcon(1), GUILayout.Width(20*scale), GUILayout.Height(60*scale));
                if (ProcessButtonClick(infoRect, ref clicked)) {
                    weaponButtons[buttonIndex].weaponIdx--;
                    GetComponent<AudioSource>().PlayOneShot(buttonSound);
                    SaveButtonList();
                    FireSelectionChanged(buttonIndex);
                }
                if (Event.current.type == EventType.Repaint) {
                    Rect lastRect = GUILayoutUtility.GetLastRect();
                    guiRects.Add(new Rect(infoRect.x + lastRect.x, infoRect.y + lastRect.y, lastRect.width, lastRect.height));
                }
            }
            GUILayout.FlexibleSpace();
            // The right arrow appears only while a later weapon exists; each step is saved at once
            // and re-announced to listeners.
            if (weaponButtons[buttonIndex].weaponIdx < weaponList.Length-1) {
                clicked = GUILayout.Button(GetIcon(2), GUILayout.Width(20*scale), GUILayout.Height(60*scale));
                if (ProcessButtonClick(infoRect, ref clicked)) {
                    // The bound is checked again before incrementing, so the index can never pass
                    // the end of `weaponList`.
                    if (weaponButtons[buttonIndex].weaponIdx < weaponList.Length-1) {
                        weaponButtons[buttonIndex].weaponIdx++;
                        GetComponent<AudioSource>().PlayOneShot(buttonSound);
                        SaveButtonList();
                        FireSelectionChanged(buttonIndex);
                    }
                }
                if (Event.current.type == EventType.Repaint) {
                    Rect lastRect = GUILayoutUtility.GetLastRect();
                    guiRects.Add(new Rect(infoRect.x + lastRect.x, infoRect.y + lastRect.y, lastRect.width, lastRect.height));
                }
            }
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }

        // draw buttons
        float leftTaskEdge = 60*scaleCameraLook;
        // A bar 40×scale high placed 50×scale plus the ad height above the bottom. It starts after
        // a left margin that grows with the camera-look scale, and all of it is registered as GUI
        // area.
        Rect btnRect = new Rect(leftTaskEdge, Screen.height-50*scale-adMobHeight, Screen.width-leftTaskEdge, 40*scale);
        guiRects.Add(btnRect);
        GUILayout.BeginArea(btnRect); // task bar
        GUILayout.BeginHorizontal(); // buttons
        GUILayout.FlexibleSpace();

        clicked = false;
        // center region
        weaponButtonsLength = Mathf.FloorToInt((Screen.width-leftTaskEdge-45*scale)/(35*scale));
        // The slot count is how many 35×scale-wide steps fit after the margin and 45×scale for the
        // trailing button, capped at the number of slots. For example, at width 800 with both
        // scales 1, (800−60−45)/35 gives 19.
        if (weaponButtonsLength > weaponButtons.Length) {
            weaponButtonsLength = weaponButtons.Length;
        }

        for (int i = 0; i < weaponButtonsLength; i++) {
            // The selected slot is drawn highlighted, and its click result is not stored.
            if (i == buttonIndex) {
                GUILayout.Button(GetIcon(GetWeapon(i).productTag.ToLowerInvariant()), GetScaleStyle("ButtonHighlight"), 
                        GUILayout.Width(30*scale), GUILayout.Height(30*scale));
            } else {
                clicked = GUILayout.Button(GetIcon(GetWeapon(i).productTag.ToLowerInvariant()), 
                        GUILayout.Width(30*scale), GUILayout.Height(30*scale));
            }

            ProcessButtonClick(btnRect, ref clicked);
            // Holding a slot's key selects it just like a click.
            if (Input.GetKey(weaponButtons[i].buttonKeyCode)) {
                clicked = true;
            }

            if (clicked && buttonIndex != i) {
                buttonIndex = i;
                GetComponent<AudioSource>().PlayOneShot(buttonSound);
                FireSelectionChanged(buttonIndex);
            }
        }
        GUILayout.Space(10*scale);
        // The trailing button sends `OnBombRemoved` to every listener and leaves the selection as
        // it is.
        clicked = GUILayout.Button(GetIcon(3), GUILayout.Width(30*scale), GUILayout.Height(30*scale));
        if (ProcessButtonClick(btnRect, ref clicked)) {
            GetComponent<AudioSource>().PlayOneShot(buttonSound);
            foreach (GameObject go in listeners) {
                go.SendMessage("OnBombRemoved", SendMessageOptions.DontRequireReceiver);
            }
        }

        GUILayout.FlexibleSpace(); // center

        GUILayout.EndHorizontal(); // buttons
        GUILayout.EndArea(); // task bar
    }

    public void SwitchToPreview(BaseGUI parent, string itemTitle, string productTag, ItemPackImage[] previewImages) {
        // Builds a preview GUI from the inherited `itemPreview` prefab and fills in the product,
        // title, images and return GUI before pushing it.
        GameObject previewGUI = (GameObject)Instantiate(itemPreview, Vector3.zero, Quaternion.identity);
        ItemPreview previewGUIScript = previewGUI.GetComponent<ItemPreview>();
        previewGUIScript.productId = ProductId.GetProductId(productTag);
        previewGUIScript.itemTitle = itemTitle;
        previewGUIScript.itemImages = previewImages;
        previewGUIScript.previousGui = parent.gameObject;

        previewGUIScript.PushGUI(parent.gameObject, previewGUI);
        // The instance created here is destroyed straight after `PushGUI` returns.
        Destroy(previewGUI);
    }

    /// <summary>
    /// The parameter hides the field of the same name, so callers choose which slot is announced.
    /// Each listener receives the prefab, offset, camera offset direction and purchase flag, in
    /// that order.
    /// </summary>
    private void FireSelectionChanged(int buttonIndex) {
        bool purchased = false;
        if (purchaseManager && purchaseManager.IsPurchased(ProductId.GetProductId(GetWeapon(buttonIndex).productTag))) {
            purchased = true;
        }

        foreach (GameObject go in listeners) {
            go.SendMessage("OnSetBombPrefab", GetWeapon(buttonIndex).gameObject, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnSetBombOffset", GetWeapon(buttonIndex).offset, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnSetBombCameraOffset", GetWeapon(buttonIndex).cameraOffsetDir, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnSetBombPurchased", purchased, SendMessageOptions.DontRequireReceiver);
        }
    }

    private Weapon GetWeapon(int buttonIdx) {
        // Looks up the slot's weapon index first, then the weapon; both indices must be in range.
        return weaponList[this.weaponButtons[buttonIdx].weaponIdx];
    }

    private IEnumerator PreloadWeapons() {
        // Sends every weapon to the listeners one per frame, with its purchase flag always false.
        // For example, with 4 weapons the progress goes 0.925, 0.95, 0.975, 1.0.
        print("preloading weapons");
        foreach (Weapon weapon in weaponList) {
            foreach (GameObject go in listeners) {
                go.SendMessage("OnSetBombPrefab", weapon.gameObject, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnSetBombOffset", weapon.offset, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnSetBombCameraOffset", weapon.cameraOffsetDir, SendMessageOptions.DontRequireReceiver);
                go.SendMessage("OnSetBombPurchased", false, SendMessageOptions.DontRequireReceiver);
            }
            yield return 0;
            // Progress is added after the yield, so the dialog shows each step one frame after
            // that weapon was sent.
            preloadProgress += (1f/weaponList.Length)*0.1f;
        }

        preloading = false;
        print("preloading weapons done");

        // do after preloading since it calls FireSelectionChanged, and the script refs might not be set
        LoadButtonList();
        FireSelectionChanged(buttonIndex);
    }

    private void LoadButtonList() {
        // Copies saved indices slot by slot, as far as both the saved array and the slots go; an
        // index past the weapon list (saved by an older build) leaves its slot as it is.
        int[] buttons = PlayerPrefsX.GetIntArray("WeaponButtons");
        for (int i=0; i<buttons.Length && i<this.weaponButtons.Length; i++) {
            if (buttons[i] < weaponList.Length) {
                this.weaponButtons[i].weaponIdx = buttons[i];
            }
        } 
    }

    private void SaveButtonList() {
        // Stores each slot's weapon index in slot order, matching what `LoadButtonList` reads
        // back.
        int[] buttons = new int[this.weaponButtons.Length];
        for (int i=0; i<this.weaponButtons.Length; i++) {
            buttons[i] = this.weaponButtons[i].weaponIdx;
        }
        // Saved under the same `WeaponButtons` key that `LoadButtonList` reads.
        PlayerPrefsX.SetIntArray("WeaponButtons", buttons);
    }
}
