/*
 * A Unity immediate-mode menu that lists building packs as level buttons and shop entries, redrawn
 * on every OnGUI call. Start looks up the PurchaseManager once, and OnGUI reads it on each draw to
 * decide which levels open, which shop rows appear and whether the value packs show. Each call
 * scales the layout, loads the icon cache on the first call only, and draws the title, back button
 * and a scrolling list of pack boxes. A level button either records loadingLevel and starts
 * loading, after which OnGUI draws only the progress dialog, or it hands the pack's data to a
 * preview screen.
 */
using UnityEngine;

[UnityEngine.AddComponentMenu("GUI/MainMenu")]
public class MainMenu : BaseScrollingGUI
{
    /// <summary>
    /// Resource base names indexed in the order OnGUI asks for them; GetLevelIcon is called with
    /// indices 0 to 14, so this array needs at least 15 entries.
    /// </summary>
    public string[] levelIcons;

    /// <summary>
    /// Screenshot sets handed unchanged to the preview screen; which set goes with which pack is
    /// chosen at each DrawItemButton or DrawPreviewButton call.
    /// </summary>
    public ItemPackImage[] itemPack2Images;
    public ItemPackImage[] itemPack3Images;
    public ItemPackImage[] itemPack4Images;
    public ItemPackImage[] itemPack5Images;
    public ItemPackImage[] itemPack6Images;
    public ItemPackImage[] itemPack7Images;
    public ItemPackImage[] itemPack8Images;
    public ItemPackImage[] itemPack9Images;
    public ItemPackImage[] itemPack10Images;
    public ItemPackImage[] itemPack11Images;
    public ItemPackImage[] valuePack1Images;
    public ItemPackImage[] valuePack2Images;
    public ItemPackImage[] valuePack3Images;
    public ItemPackImage[] bombImages;
    public ItemPackImage[] lifetimeImages;

    /// <summary>
    /// Layout sizes in unscaled units; every use multiplies them by scale, so an item button at
    /// scale 2 is 160 by 240 pixels.
    /// </summary>
    public int itemPackHeight = 150;
    public int itemWidth = 80;
    public int itemHeight = 120;

    /// <summary>
    /// Stays null when no PurchaseManager exists; every purchase check first tests it, so in that
    /// case no pack counts as owned and no shop or value pack row is drawn.
    /// </summary>
    private PurchaseManager purchaseManager;

    /// <summary>
    /// Cache filled by LoadLevelIcons; null until the first OnGUI call.
    /// </summary>
    private Texture2D[] levelIconTextures;

    /// <summary>
    /// Find the purchase manager.
    /// </summary>
    protected void Start()
    {
        // The leading slash restricts Unity's lookup to a root-level object with that name.
        GameObject purchaseManagerObject = GameObject.Find("/PurchaseManager");
        if (!purchaseManagerObject)
        {
            print("Warning: PurchaseManager not found");
            return;
        }
        // Looked up by string name, so the component's class must keep the name PurchaseManager
        // for the cast to succeed.
        purchaseManager = (PurchaseManager)purchaseManagerObject.GetComponent("PurchaseManager");
    }

    /// <summary>
    /// Draw the GUI.
    /// </summary>
    protected void OnGUI()
    {
        GUI.skin = guiSkin;
        AutoScaleResolution();
        // Must run before any GetLevelIcon call below, because the cache is empty until this first
        // fills it.
        LoadLevelIcons();
        // The trackers are refreshed with the current scale on every GUI event, before the buttons
        // below read their tap counts.
        StylusTracker.UpdateTapCount(scale);
        TouchTracker.UpdateTapCount(scale);

        // Once a level is chosen, only the loading dialog is drawn. Progress is mapped to 0 to
        // 0.9, so 0.5 shows as 0.45, and a missing loadProgress shows 0.
        if (loadingLevel != null)
        {
            DrawLoadingDialog(0.9f * (loadProgress == null ? 0f : loadProgress.progress));
            return;
        }

        //draw title
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, 50 * scale), GUI.skin.GetStyle("TitleBackdrop"));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Ultimate Demolition", GetScaleStyle("MainTitle"));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();

        //draw back button
        GUILayout.BeginArea(new Rect(Screen.width - 70 * scale, 5 * scale, 60 * scale, 40 * scale));
        if (GUILayout.Button(GetIcon(0), GUILayout.Width(60 * scale), GUILayout.Height(40 * scale)) || backButtonPressed)
        {
            // The flag is cleared here so the switch fires once and not on every later GUI event.
            backButtonPressed = false;
            SwitchGUI(titleScreen);
        }
        GUILayout.EndArea();

        //begin scroll view
        GUILayout.BeginArea(new Rect(0, 50 * scale, Screen.width, Screen.height - 50 * scale));
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        // These two locals are reassigned before each section, and each section reads them for its
        // box title and product checks.
        string itemPackHeading = "Building Pack 1";
        string itemPackProductId = ProductId.ITEMPACK1;

        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(itemPackHeight * scale));
        // The 25-unit gap keeps the buttons below the box's title text.
        GUILayout.Space(25 * scale);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        // This pack draws no Shop row; its buttons still check ITEMPACK1 ownership before loading
        // a level.
        DrawItemButton("Shack", "House0", GetLevelIcon(0), itemPackHeading, itemPackProductId, itemPack2Images);
        DrawItemButton("Modern House 1", "House1", GetLevelIcon(1), itemPackHeading, itemPackProductId, itemPack2Images);
        DrawItemButton("Beach Tower", "House2", GetLevelIcon(2), itemPackHeading, itemPackProductId, itemPack2Images);
            
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();



        itemPackHeading = "Building Pack 2";
        itemPackProductId = ProductId.ITEMPACK2;

        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(itemPackHeight * scale));
        GUILayout.Space(25 * scale);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        DrawItemButton("Suburb House", "House3", GetLevelIcon(3), itemPackHeading, itemPackProductId, itemPack2Images);
        DrawItemButton("Douglas House", "House4", GetLevelIcon(4), itemPackHeading, itemPackProductId, itemPack2Images);
        DrawItemButton("Petronas Towers", "House5", GetLevelIcon(5), itemPackHeading, itemPackProductId, itemPack2Images);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        // The Shop row is drawn only while the pack is known to be unowned; it stays hidden once
        // the pack is bought or when no manager was found.
        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId))
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, itemPack2Images);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        itemPackHeading = "Building Pack 3";
        itemPackProductId = ProductId.ITEMPACK3;
        
        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(itemPackHeight * scale));
        GUILayout.Space(25 * scale);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        DrawItemButton("Modern House 2", "House6", GetLevelIcon(6), itemPackHeading, itemPackProductId, itemPack3Images);
        DrawItemButton("Parking Garage", "House7", GetLevelIcon(7), itemPackHeading, itemPackProductId, itemPack3Images);
        DrawItemButton("Marina Bay", "House8", GetLevelIcon(8), itemPackHeading, itemPackProductId, itemPack3Images);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId))
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, itemPack3Images);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        itemPackHeading = "Building Pack 4";
        itemPackProductId = ProductId.ITEMPACK4;

        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(itemPackHeight * scale));
        GUILayout.Space(25 * scale);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        DrawItemButton("Restau rant", "House9", GetLevelIcon(9), itemPackHeading, itemPackProductId, itemPack4Images);
        DrawItemButton("Villa Savoye", "House10", GetLevelIcon(10), itemPackHeading, itemPackProductId, itemPack4Images);
        DrawItemButton("Neusch wanstein", "House11", GetLevelIcon(11), itemPackHeading, itemPackProductId, itemPack4Images);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId))
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, itemPack4Images);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        itemPackHeading = "Building Pack 5";
        itemPackProductId = ProductId.ITEMPACK5;

        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(itemPackHeight * scale));
        GUILayout.Space(25 * scale);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        DrawItemButton("Osama's House", "House12", GetLevelIcon(12), itemPackHeading, itemPackProductId, itemPack5Images);
        DrawItemButton("Falling water", "House13", GetLevelIcon(13), itemPackHeading, itemPackProductId, itemPack5Images);
        DrawItemButton("Empire State", "House14", GetLevelIcon(14), itemPackHeading, itemPackProductId, itemPack5Images);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId))
        {
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, itemPack5Images);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        }

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();


        itemPackHeading = "Building Pack 6";
        // This box shows only a label, so the product id set here is never checked.
        itemPackProductId = ProductId.ITEMPACK11;

        //draw level buttons
        GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(50 * scale));
        GUILayout.Space(25 * scale);
        GUILayout.Label("Coming soon!");
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();




        //draw value pack
        itemPackHeading = "Value Pack 1";
        itemPackProductId = ProductId.VALUEPACK1;

        // A value pack also needs IsValuePackAvailable to return true; otherwise its whole box is
        // skipped, as is the Full Lifetime Access box below.
        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId) && purchaseManager.IsValuePackAvailable(itemPackProductId))
        {
            // The discount text is joined to the heading in the box title only; the heading
            // without the discount text goes to the preview.
            GUILayout.BeginVertical(itemPackHeading + " (33% off!)", GetScaleStyle("ItemPackBox"), GUILayout.Height(80 * scale));
            GUILayout.Space(25 * scale);
            GUILayout.Label(new GUIContent("Includes Building Packs 2, 3, and 4", GetIcon(4)));        

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, valuePack1Images);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }

        itemPackHeading = "Full Lifetime Access";
        itemPackProductId = ProductId.FULLLIFETIMEACCESS;

        if(purchaseManager && !purchaseManager.IsPurchased(itemPackProductId) && purchaseManager.IsValuePackAvailable(itemPackProductId))
        {
            GUILayout.BeginVertical(itemPackHeading, GetScaleStyle("ItemPackBox"), GUILayout.Height(80 * scale));
            GUILayout.Space(25 * scale);
            GUILayout.Label(new GUIContent("All building packs and weapons, including all future ones!", GetIcon(3)));        

            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            DrawPreviewButton(itemPackHeading, itemPackProductId, lifetimeImages);
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }

        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }

    /// <summary>
    /// A click counts only when Unity reports the button pressed and the input was a clean single
    /// tap. That means either one touch ending with a tap count of 1 and lastTouchCount below 2, or
    /// no touches with the stylus phase Ended and a stylus tap count of 1.
    /// </summary>
    protected void DrawItemButton(string buttonName, string levelName, Texture2D icon, string productTitle, string productId, ItemPackImage[] previewImages)
    {   
        if (GUILayout.Button(new GUIContent(buttonName, icon), GUILayout.Width(itemWidth * scale), GUILayout.Height(itemHeight * scale)) &&
            ((Input.touchCount==1 && 
            (Input.GetTouch(0).phase == TouchPhase.Ended && TouchTracker.GetTapCount() == 1 && lastTouchCount<2)) ||
            (Input.touchCount==0 && StylusTracker.touchPhase == TouchPhase.Ended && StylusTracker.GetTapCount() == 1)))
        {
            // Owned packs load the level; otherwise, including when no manager was found, the tap
            // opens the pack's preview instead.
            if(purchaseManager && purchaseManager.IsPurchased(productId))
            {
                // loadingLevel is set before LoadLevel runs, and because it is no longer null,
                // later OnGUI calls draw only the loading dialog.
                loadingLevel = levelName;
                PauseMusic();
                LoadLevel();
            }
            else
            {
                SwitchToPreview(productTitle, productId, previewImages);
            }
        }  
    }

    protected void DrawPreviewButton(string itemTitle, string productId, ItemPackImage[] previewImages)
    {
        // This button is three item widths wide and uses the same single-tap gating as the level
        // buttons.
        if (GUILayout.Button(new GUIContent("Shop", GetIcon(2)), GUI.skin.GetStyle("BuyButton"), GUILayout.Width(3 * itemWidth * scale), GUILayout.Height(40 * scale)) &&
            ((Input.touchCount==1 && 
            (Input.GetTouch(0).phase == TouchPhase.Ended && TouchTracker.GetTapCount() == 1 && lastTouchCount<2)) ||
            (Input.touchCount==0 && StylusTracker.touchPhase == TouchPhase.Ended && StylusTracker.GetTapCount() == 1)))
        {           
            SwitchToPreview(itemTitle, productId, previewImages);
        }
    }

    /// <summary>
    /// Creates an ItemPreview object from the itemPreview prefab and fills in its product id, title
    /// and images before passing it to SwitchGUI. The local instance is destroyed right after
    /// SwitchGUI returns.
    /// </summary>
    protected void SwitchToPreview(string itemTitle, string productId, ItemPackImage[] previewImages)
    {
        GameObject previewGUI = Instantiate(itemPreview, Vector3.zero, Quaternion.identity) as GameObject;
        // Looked up by string name, so a prefab without an ItemPreview component leaves this null
        // and the field assignments below throw.
        ItemPreview itemPreviewComponent = (ItemPreview)previewGUI.GetComponent("ItemPreview");

        itemPreviewComponent.productId = productId;
        itemPreviewComponent.itemTitle = itemTitle;
        itemPreviewComponent.itemImages = previewImages;

        SwitchGUI(previewGUI);

        Destroy(previewGUI);
    }

    /// <summary>
    /// Gets the level icon.
    /// </summary>
    /// <returns>
    /// img.
    /// </returns>
    /// <param name='index'>
    /// Index.
    /// </param>
    private Texture2D GetLevelIcon(int index)
    {
        // There is no bounds check; an index at or past levelIcons.Length throws
        // IndexOutOfRangeException.
        return levelIconTextures[index];
    }

    /// <summary>
    /// Loads the level icons.
    /// </summary>
    public void LoadLevelIcons()
    {
        // OnGUI calls this on every event, and the null test makes the loading happen once.
        if(levelIconTextures == null)
        {
            // The suffix is added to each base name, so "House0" is loaded as "House0@4x".
            string suffix = "@4x";
            levelIconTextures = new Texture2D[levelIcons.Length];

            for(int i = 0; i < levelIcons.Length; i++)
            {
                // A missing resource, or one that is not a Texture2D, leaves a null entry, and
                // that button then shows only its text.
                levelIconTextures[i] = Resources.Load(levelIcons[i] + suffix) as Texture2D;
            }
        }
    }

}
