/*
 * Lists the inventory as gift rows for the girl selected in the parent TopicsController, hands her
 * the chosen gift and plays her response. OnEnable reads the selection and the inventory, spawns
 * one row per item and, when the topics controller asks for it, starts keyboard input a frame
 * later; OnDisable strips the dialogue buttons out of navigation and destroys the rows. A click
 * goes through GiftGirl to ProcessGiftForGrill, which sets the gifted-today flag, removes one
 * item, and then either loads a scripted visual-novel scene or builds a short dynamic scene with a
 * relationship change. The panel is then rebuilt through ResetGiftsPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class GiftController : MonoBehaviour {

    /// <summary>
    /// Relationship gain per response type, indexed by the item tier clamped to 0..3 in
    /// PlaySingleLineResponse; for example, a LIKE gift of tier 2 adds 6. The clamp uses
    /// DISLIKE_INCREASE.Length, so every table needs that same length.
    /// </summary>
    public static readonly int[] LEGENDARY_INCREASE = { 500, 500, 500, 500 }; /*< legendary gifts */
    public static readonly int[] V_LOVE_INCREASE = { 100, 100, 100, 100 };    /*< very loved gifts */
    public static readonly int[] LOVE_INCREASE = { 15, 17, 20, 25 };          /*< loved gifts */
    public static readonly int[] V_LIKE_INCREASE = { 9, 11, 13, 15 };         /*< very liked gifts */
    public static readonly int[] LIKE_INCREASE = { 4, 5, 6, 8 };              /*< liked gifts */
    public static readonly int[] NEUTRAL_INCREASE = { 1, 2, 3, 4 };           /*< neutral reactions */
    public static readonly int[] DISLIKE_INCREASE = { 0, 0, 0, 0 };             /*< disliked gifts */

    [SerializeField]
    private GameObject giftCellTemplate;
    [SerializeField]
    private Transform giftCellParent;
    [SerializeField]
    private TopicsController topicsController;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    [Range(0, 1f)]
    private float scrollSpeed;
    [SerializeField]
    private Text noGiftText;

    [SerializeField]
    private InputManager inpManager;
    public InputManager tutInputManager;

    /// <summary>
    /// Row objects spawned for the current inventory, cleared on disable and rebuilt after each
    /// gift.
    /// </summary>
    private List<GameObject> cells = new List<GameObject>();
    private float cellHeight;
    private List<ItemObject> gifts;

    /// <summary>
    /// Stays NOTGIRL until OnEnable copies the selection from the nearest TopicsController above
    /// this object.
    /// </summary>
    private Girls SelectedGrill = Girls.NOTGIRL;
    /// <summary>
    /// The entry added to tutInputManager for the first row, kept so the next SpawnCells can remove
    /// it before adding its replacement.
    /// </summary>
    private NavigatableButton tutNavButton;

    /// <summary>
    /// Runs on every enable and is also called directly by ResetGiftsPanel. An empty inventory only
    /// shows noGiftText, while a non-empty one spawns rows.
    /// </summary>
    private void OnEnable() {
        this.SelectedGrill = this.GetComponentInParent<TopicsController>().selectedGrill;

        this.gifts = DataContainerBase<InventoryDataContainer>.Instance.m_Items;

        if (!this.gifts.IsNullOrEmpty()) {
            this.SpawnCells();
        } else {
            this.noGiftText.enabled = true;
        }

        if (this.topicsController.willInitInput) {
            this.StartCoroutine(this.InitInputManager());
        }
    }
    /// <summary>
    /// Removes the navigation entries for the dialogue's action and leave buttons. If no entry
    /// matches, Find yields null and Remove changes nothing. Input is then deinitialized and the
    /// rows are destroyed.
    /// </summary>
    private void OnDisable() {

        this.inpManager.navButtons.Remove(this.inpManager.navButtons.Find((x) => {
                return x.buttonObj == topicsController.townSayDialogue.m_ActionButton.gameObject;
        }));

        this.inpManager.navButtons.Remove(this.inpManager.navButtons.Find((x) => {
            return x.buttonObj == topicsController.townSayDialogue.m_LeaveButton.gameObject;
        }));

        this.inpManager.DeInit();
        foreach(var cell in this.cells) {
            Destroy(cell);
        }

        this.cells.Clear();
    }
    /// <summary>
    /// Spawns one row per gift. With willInitInput set, the rows, the action button (only while
    /// active) and the leave button are chained vertically by SetupListNavUpDown. The first row
    /// then becomes the start and nav entry for tutInputManager, which needs at least one row;
    /// OnEnable calls this only with a non-empty list.
    /// </summary>
    private void SpawnCells() {

        this.noGiftText.enabled = false;
        if (this.gifts.Count != 0) {
            foreach (ItemObject g in gifts) {
                GameObject cell = GameObject.Instantiate<GameObject>(giftCellTemplate, giftCellParent);
                cell.SetActive(true);
                cell.GetComponent<GiftCellHandler>().Init(this, g);
                this.cells.Add(cell);
            }

            if (this.topicsController.willInitInput) {
                List<GameObject> cellsGO = new List<GameObject>();

                foreach (var cell in this.cells) {
                    cellsGO.Add(cell.GetComponent<GiftCellHandler>().button.gameObject);
                }

                if (this.topicsController.townSayDialogue.m_ActionButton.gameObject.activeInHierarchy) {
                    cellsGO.Add(this.topicsController.townSayDialogue.m_ActionButton.gameObject);
                }

                cellsGO.Add(this.topicsController.townSayDialogue.m_LeaveButton.gameObject);


                ObriTroUtilities.SetupListNavUpDown(ref cellsGO);
            }
            
        } else {
            this.noGiftText.enabled = true;
        }

        var x = this.cells[0].GetComponent<GiftCellHandler>();
        var start = new NavStartProfile(x.button,x.button,x.button,x.button);
        this.tutInputManager.navProfile = start;

        NavigatableButton navab = new NavigatableButton();
        navab.buttonObj = x.button.gameObject;
        // Dropping the previous entry first keeps tutInputManager from collecting one old entry
        // per rebuild.
        this.tutInputManager.navButtons.Remove(this.tutNavButton);
        this.tutInputManager.navButtons.Add(navab);
        this.tutNavButton = navab;
    }

    /// <summary>
    /// Builds explicit up/down links: each row points to its neighbours, and the last row points
    /// down to the action button when active, otherwise to the leave button. Navigation is a
    /// struct, so each copy is edited and assigned back. With three rows and an active action
    /// button the chain runs row 3, then action, then leave, and leave has no down target.
    /// </summary>
    private void SetupNavigation() {
        for (int i = 0; i < this.cells.Count; i++) {
            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            if (i > 0) {
                nav.selectOnUp = this.cells[i - 1].GetComponent<GiftCellHandler>().button;
            }
            if (i + 1 < this.cells.Count) {
                nav.selectOnDown = this.cells[i + 1].GetComponent<GiftCellHandler>().button;
                this.cells[i].GetComponent<GiftCellHandler>().button.navigation = nav;
            } else {
                bool actButFesntivalActive = this.topicsController.townSayDialogue.m_ActionButton.IsActive();
                if (actButFesntivalActive) {
                    nav.selectOnDown = this.topicsController.townSayDialogue.m_ActionButton;
                } else {
                    nav.selectOnDown = this.topicsController.townSayDialogue.m_LeaveButton;
                }
                this.cells[i].GetComponent<GiftCellHandler>().button.navigation = nav;
                if (actButFesntivalActive) {
                    nav = this.topicsController.townSayDialogue.m_ActionButton.navigation;
                    nav.mode = Navigation.Mode.Explicit;
                    nav.selectOnUp = this.cells[i].GetComponent<GiftCellHandler>().button;
                    nav.selectOnDown = this.topicsController.townSayDialogue.m_LeaveButton;
                    this.topicsController.townSayDialogue.m_ActionButton.navigation = nav;
                }
                nav = this.topicsController.townSayDialogue.m_LeaveButton.navigation;
                nav.mode = Navigation.Mode.Explicit;
                if (!actButFesntivalActive) {
                    nav.selectOnUp = this.cells[i].GetComponent<GiftCellHandler>().button;
                }
                nav.selectOnDown = null;
                this.topicsController.townSayDialogue.m_LeaveButton.navigation = nav;
            }
        }
    }

    /// <summary>
    /// Waits until the end of the frame so the rows spawned in OnEnable exist before input starts.
    /// Both up and down start at the first row, Escape closes the topics popup, and Backspace
    /// toggles the action panels.
    /// </summary>
    public System.Collections.IEnumerator InitInputManager() {
        yield return new WaitForEndOfFrame();
        List<GameObject> options = new List<GameObject>();

        foreach (var cell in this.cells) {
            options.Add(cell.GetComponent<GiftCellHandler>().button.gameObject);
        }
        NavStartProfile nav = new NavStartProfile();
        if (!options.IsNullOrEmpty()) {
            nav.m_SelectUp = options[0].GetComponent<Selectable>();
            nav.m_SelectDown = options[0].GetComponent<Selectable>();
        }

        if (this.inpManager != null) {
            this.inpManager.navProfile = nav;
            this.inpManager.Init(options);
            this.inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, new UnityEngine.Events.UnityAction(this.CloseTopics), "closeText");
            this.inpManager.AssignFunctions(KBKeyTypes.OnBackspacePressed, new UnityEngine.Events.UnityAction(this.topicsController.ToggleActionPanels), "topicsText");
        }else {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
    }

    /// <summary>
    /// Clears the dialogue, closes the topmost popup, and then hides and deactivates the dialogue.
    /// </summary>
    private void CloseTopics() {
        this.topicsController.townSayDialogue.Clear();
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
        this.topicsController.townSayDialogue.TownHideUI();
        this.topicsController.townSayDialogue.SetActive(false);
    }

    public void GiftGirl(ItemObject gift) {
        NewTownPlacesController townPlacesController = NewTownPlacesController.Instance;

        this.ProcessGiftForGrill(this.SelectedGrill, gift);

        this.ResetGiftsPanel();
    }

    /// <summary>
    /// Rebuilds the list after a gift. With items left, DestroyImmediate removes the old rows at
    /// once, whereas Destroy would defer removal to the end of the frame. OnEnable then re-reads
    /// the inventory, now one item fewer, and respawns the rows. Input is re-inited with the new
    /// rows plus the navigation entries of the dialogue's own InputManager.
    /// </summary>
    private void ResetGiftsPanel() {

        if (!this.gifts.IsNullOrEmpty()) {
            this.inpManager.DeInit();
            foreach (var cell in this.cells) {
                DestroyImmediate(cell);
            }
        } else {
            foreach (var cell in this.cells) {
                Destroy(cell);
            }
        }
        this.cells.Clear();
        // Calling OnEnable directly repeats all of its setup, including starting InitInputManager
        // again when willInitInput is set.
        this.OnEnable();

        if (this.gifts.IsNullOrEmpty()) {
            this.noGiftText.enabled = true;
        } else {
            List<GameObject> cellsGO = new List<GameObject>();
            foreach (var cell in this.cells) {
                cellsGO.Add(cell.GetComponent<GiftCellHandler>().button.gameObject);
            }
            this.inpManager.navButtons.AddRange(this.topicsController.townSayDialogue.m_ActionButton.GetComponentInParent<InputManager>().navButtons);
            this.inpManager.Init(cellsGO);
        }
    }

    /// <summary>
    /// The response type comes from the preferences for this girl's ID and the item's class. The
    /// achievements, the gifted-today flag and the item removal all happen before any scene is
    /// chosen. A first VERY_LOVE gift plays FirstLoveScene, item class 19 plays OcarinaScene when
    /// allowed, and anything else gets a single-line response.
    /// </summary>
    private void ProcessGiftForGrill(Girls selectedGrill, ItemObject gift) {
        GirlPreferences girlsPreference = GameLoader.Instance.GirlPreferencesData;

        GirlController controller = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(selectedGrill);
        GiftResponseTypes responseType = girlsPreference.GetGiftResponse(controller.GirlID, gift.GetItem().item_class);

        this.CheckGiftAchievements(selectedGrill, gift);

        DataContainerBase<GirlsDataContainer>.Instance.SetGiftedTodayFlag(selectedGrill, true);
        DataContainerBase<InventoryDataContainer>.Instance.RemoveItem(gift.ItemID, 1);

        if (responseType == GiftResponseTypes.VERY_LOVE && controller.GiftResponsesCollection.IsFirstLove()) {
            controller.SetGift(gift.GetItem());
            this.LoadVNScene(controller.GirlID, controller.GiftResponsesCollection.FirstLoveScene);
        } else {
            GiftResponsSet responseSet = controller.GiftResponsesCollection.GetGiftResponse(gift);
            if (19 == gift.GetItem().item_class && controller.GiftResponsesCollection.CanPlayOcarinaScene()) {
                controller.SetGift(gift.GetItem());
                this.LoadVNScene(controller.GirlID, controller.GiftResponsesCollection.OcarinaScene);
            } else {
                this.PlaySingleLineResponse(responseSet, controller, gift.GetItem());
            }
        }
    }

    private void CheckGiftAchievements(Girls grill, ItemObject gift) {

        // Every gift unlocks achievement id 102 before the per-class check.
        BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(102);

        this.CheckVeryLikedGiftAchievements(grill, gift);
    }

    /// <summary>
    /// For item classes 2, 8 and 5, the girl's enum value indexes a five-entry id array, so class 8
    /// with enum value 2 unlocks 123. Other classes unlock nothing, and the enum value must lie in
    /// 0..4 for the listed classes.
    /// </summary>
    private void CheckVeryLikedGiftAchievements(Girls grill, ItemObject gift) {
        int[] achs = new int[0];
        switch (gift.GetItem().item_class) {
            case 2:
                achs =  new int[] { 116, 119, 122, 128, 125 };
                break;
            case 8:
                achs = new int[] { 117, 120, 123, 129, 126 };
                break;
            case 5:
                achs = new int[] { 118, 121, 124, 130, 127 };
                break;
        }
        if (achs.Length != 0) {

            int toUnlockIndex = achs[(int)grill];
            BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(toUnlockIndex);
        }
    }

    private void PlaySingleLineResponse(GiftResponsSet set, GirlController controller, Item itemGifted) {
        int increaseAmount = 0;
        // Keeps the tier inside the tables: tier 7 becomes 3 and tier -1 becomes 0.
        int t = Mathf.Clamp(itemGifted.tier, 0, GiftController.DISLIKE_INCREASE.Length - 1);

        GiftResponseTypes toTypeTocheck = set.ForResponseType;
        // A DUPE response reuses the table of the previous response type and is halved with
        // integer division below, so a previous LIKE of tier 1 gives 5 / 2 = 2. SOMBER uses the
        // neutral table, and unlisted types leave 0.
        if (set.ForResponseType == GiftResponseTypes.DUPE) {
            toTypeTocheck = set.PrevResponseType;
        }

        switch (toTypeTocheck) {
            case GiftResponseTypes.VERYLIKE:
                increaseAmount = GiftController.V_LIKE_INCREASE[t];
                break;
            case GiftResponseTypes.LIKE:
                increaseAmount = GiftController.LIKE_INCREASE[t];
                break;
            case GiftResponseTypes.NEUTRAL:
                increaseAmount = GiftController.NEUTRAL_INCREASE[t];
                break;
            case GiftResponseTypes.DISLIKE:
                increaseAmount = GiftController.DISLIKE_INCREASE[t];
                break;
            case GiftResponseTypes.LOVE:
                increaseAmount = GiftController.LOVE_INCREASE[t];
                break;
            case GiftResponseTypes.VERY_LOVE:
                increaseAmount = GiftController.V_LOVE_INCREASE[t];
                break;
            case GiftResponseTypes.SOMBER:
                increaseAmount = GiftController.NEUTRAL_INCREASE[t];
                break;
            case GiftResponseTypes.LEGENDARY:
                increaseAmount = GiftController.LEGENDARY_INCREASE[t];
                break;
        }

        if(set.ForResponseType == GiftResponseTypes.DUPE) {
            increaseAmount = increaseAmount / 2;
        }

        // The generated scene runs a background change, shows the character, says the line,
        // applies an optional relationship change and hides the character, then plays in vnScene.
        List<string> dynamicCommands = new List<string>();
        dynamicCommands.Add(ChangeToCurrentLocationBGCommand.BuildChangeToCurrentLocationBGCommand("", "0", "1.5", "Black"));
        dynamicCommands.Add(ShowSplitCharacterCommand.BuildCommand(controller.girlData.CharacterName, set.Expressions, "Show", "Middle"));
        string msgToUse = set.ResponseText;
        // Outside the default language, the line is localized using the VO file name as its key.
        if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage) {
            msgToUse = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText(set.VOFile);
        }

        // The displayed speaker name swaps one character name for a shorter form, and the hide
        // command below maps that short form back.
        dynamicCommands.Add(Fungus.Say.BuildCommand(controller.girlData.CharacterName, controller.girlData.CharacterName == "Amelie" ? "Amy" : controller.girlData.CharacterName, msgToUse, set.VOFile));

        // No relationship command is added when the amount is 0, as with any DISLIKE gift.
        if (increaseAmount != 0) {
            dynamicCommands.Add(ModifyRelationshipCommand.BuildCommand(controller.girlData.CharacterName, increaseAmount.ToString()));
        }

        dynamicCommands.Add(ShowSplitCharacterCommand.BuildCommand(controller.girlData.CharacterName == "Amy" ? "Amelie" : controller.girlData.CharacterName, set.Expressions, "Hide", "Middle"));
        controller.SetGift(itemGifted);
        DataContainerBase<VNDataManager>.Instance.GenerateDynamicScene(dynamicCommands.ToArray());
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null, null, true, true, 0.0f, 0.0f);
    }

    /// <summary>
    /// Loads a named scene for the girl and then switches to vnScene with the same load settings as
    /// the single-line path.
    /// </summary>
    private void LoadVNScene(Girls grill, string scene) {
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(grill, scene, false, false);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null, null, true, true, 0.0f, 0.0f);
    }
}
