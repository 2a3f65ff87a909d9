/*
 * Runs a shop screen: Init looks up the shop by ID, loads the shopkeeper's lines from two text
 * assets, and builds a scrollable list of item buttons for buying or selling, depending on which
 * of two toggles is on. Each rebuild also rewires up/down navigation between the tabs, the list
 * and the dialogue's leave button. Selecting a button records the chosen item, may play a spoken
 * description and scrolls the button into view. Buying goes through a confirmation popup to OnBuy,
 * while selling hands the item to a sell popup that receives this controller. ParseResponses and
 * SpawnCharacter must run before any line is played, since PlayResponse reads their results.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class ShopController : MonoBehaviour
{
    private Shop shop;


    [HideInInspector]
    public List<ShopItemButton> shopItemsButtons = new List<ShopItemButton>();

    /// <summary>
    /// The item that the buy and sell popups act on; in sell mode it can be a fresh ItemObject with
    /// quantity 1 when the shop does not stock that ID.
    /// </summary>
    private ItemObject selectedItemObject;
    private ShopItemButton selectedShopItemButton;

    /// <summary>
    /// NONE is the result when both toggles, or neither, are on.
    /// </summary>
    private enum SHOP_MODES
    {
        BUYING,
        SELLING,
        NONE
    }

    [SerializeField]
    private InputManager inputManager;

    [SerializeField]
    private TextAsset serenaResponsesData;
    [SerializeField]
    private TextAsset serenaDescriptionsData;

    [SerializeField]
    private List<SerenaResponse> serenaResponses = new List<SerenaResponse>();

    [SerializeField]
    private GameObject serenaSplitCharacter;
    private GameObject currentSplitCharacter;
    private SplitCharacter splitCharaController;

    [SerializeField]
    private Transform characterHolder;
    private TownSayDialogue townSayDialogue;

    [SerializeField]
    private Image shopChara;
    [SerializeField]
    private Image shopBG;
    [SerializeField]
    private GameObject shopItemTemplate;
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    [Range(0.0f, 1f)]
    private float scrollSpeed = 0.2f;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Text shopName;
    [SerializeField]
    private Text charaName;
    [SerializeField]
    private Selectable buyTab;
    [SerializeField]
    private Selectable sellTab;

    /// <summary>
    /// Index 0 is the buy toggle and index 1 the sell toggle throughout this class.
    /// </summary>
    [SerializeField]
    private Toggle[] toogles;

    private SHOP_MODES shopMode;
    /// <summary>
    /// The mode last applied to the list; ToggleItemDisplay rebuilds only when the new mode differs
    /// from it.
    /// </summary>
    private SHOP_MODES prev_ShopMode;

    private bool arrowsPressed;

    public delegate void OnPurchaseCompleteHandler();
    /// <summary>
    /// Static, so listeners need no reference to this controller; raised after each successful
    /// single-unit purchase.
    /// </summary>
    public static event OnPurchaseCompleteHandler OnPurchaseComplete;

    public void Init(string shopID)
    {
        Debug.Log("Opening Shop Canvas");
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        townSayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;

        shop = DataContainerBase<ShopsManager>.Instance.GetShop(shopID);

        if (shop == null)
        {
            Debug.LogError("Unable to initialize shop: " + shopID);
            // Returns before the input manager is wired, so an unknown ID leaves the canvas
            // without key bindings.
            return;
        }
        shop.Init();
        // Responses are parsed before InitShopUI, because its greeting picks from them.
        ParseResponses();
        Debug.Log(shop.itemObjects.Count);
        InitShopUI();

        // The leave button is the starting navigation target; RefreshItemButtons adds the item
        // sections later.
        var _nav = new List<GameObject> { townSayDialogue.m_LeaveButton.gameObject };
        inputManager.Init(_nav, true);
        inputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
    }

    void InitShopItems(List<ItemObject> itemObjects)
    {

    }

    void ClearShopItemButtons()
    {
        foreach (var item in shopItemsButtons)
        {
            // DestroyImmediate removes the old buttons at once, so they are gone from the content
            // before the replacements are instantiated in the same frame.
            DestroyImmediate(item.gameObject);
        }

        shopItemsButtons.Clear();
    }

    public void InitShopUI()
    {

        toogles[0].isOn = true;
        toogles[1].isOn = false;
        prevBuyToggle = toogles[0].isOn;
        prevSellToggle = toogles[1].isOn;

        shopMode = SHOP_MODES.BUYING;
        // prev_ShopMode is set to the opposite mode so that ToggleItemDisplay sees a change and
        // builds the buy list on open.
        prev_ShopMode = SHOP_MODES.SELLING;
        ToggleItemDisplay();

        // The character must exist before the greeting, since PlayResponse sets its expression.
        SpawnCharacter("smile");
        GetHiGreeting();

    }

    void GetHiGreeting()
    {
        var possibleResponses = serenaResponses.FindAll(x => x.ResponseType == SERENA_RESPONSE_TYPES.GREETING);
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Count-1; at
        // least one GREETING row is needed, or the lookup goes out of range.
        var rand = Random.Range(0, possibleResponses.Count);
        PlayResponse(possibleResponses[rand]);
    }

    void GetDescription(ShopItemButton btn)
    {
        // Only the first description row whose target ID matches the button's item is played; with
        // no match, nothing is said.
        var find = serenaResponses.Find(x => x.ResponseType == SERENA_RESPONSE_TYPES.DESCRIPTION && x.TargetId == btn.ItemID);
        if (find != null)
        {
            PlayResponse(find);
        }
    }

    void GetBuyGreeting()
    {
        var possibleResponses = serenaResponses.FindAll(x => x.ResponseType == SERENA_RESPONSE_TYPES.BUY);
        var rand = Random.Range(0, possibleResponses.Count);
        PlayResponse(possibleResponses[rand]);
    }

    public void GetSellGreeting()
    {
        // Built in code rather than taken from the parsed data, with an empty voice file.
        var response = new SerenaResponse("smile", "Thanks for the item.", "", 0);
        PlayResponse(response);
    }

    private void PlayResponse(SerenaResponse response)
    {
        splitCharaController.SetExpressionConfig(response.ResponseExpression);
        string text = response.ResponseText;
        // In the game's default language the row text is shown; otherwise the voice file name is
        // used as the key for the localized line.
        if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
            text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText(response.VaFile);
        DisplayCharacterMessage(text, response.VaFile);
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator SelectAnim(RectTransform prevRect, RectTransform currentRect)
    {
        // Runs synchronously up to its first yield inside SelectItem, before
        // selectedShopItemButton is reassigned, so the checks below see the previously selected
        // button; arrowsPressed stays true for scrollSpeed seconds.
        arrowsPressed = true;

        if (selectedShopItemButton == null)
        {
            yield return new WaitForSeconds(scrollSpeed);

            arrowsPressed = false;
            yield break;
        }

        if (selectedShopItemButton.m_Button.FindSelectableOnUp() != null)
        {
            SnapTo(prevRect, currentRect);
            yield return new WaitForSeconds(scrollSpeed);
        }

        arrowsPressed = false;
    }

    public void SnapTo(RectTransform prevRect, RectTransform currentRect)
    {
        // Nothing moves while the target button is already fully inside the viewport.
        if (!currentRect.IsFullyVisibleFrom(scrollRect.viewport, BELRENEXSingletonBase<PopupService>.Instance.mainCamera))
        {
            // Forces a layout pass so the positions read below are current.
            Canvas.ForceUpdateCanvases();

            // Content position minus button position, both in the scroll rect's local space, is
            // the content offset that brings the button's pivot to the scroll rect's origin.
            Vector2 targetPos = (Vector2)scrollRect.transform.InverseTransformPoint(scrollRect.content.position)
            - (Vector2)scrollRect.transform.InverseTransformPoint(currentRect.transform.position);
            targetPos.x = scrollRect.content.anchoredPosition.x;
            // When the content must move up to reach that target, the target is reduced by the
            // viewport height minus the button height, so the button lands near the lower edge
            // rather than the top: a 400-high viewport and an 80-high button reduce it by 320.
            if (scrollRect.content.anchoredPosition.y < targetPos.y)
                targetPos.y -= scrollRect.viewport.rect.height - currentRect.rect.height;
            // Stopping the named tween first keeps two scroll tweens from writing the position at
            // the same time.
            iTween.StopByName("ShopScrollTween");
            iTween.ValueTo(scrollRect.content.gameObject,
                iTween.Hash("name", "ShopScrollTween",
                "from", scrollRect.content.anchoredPosition,
                "to", targetPos,
                "time", scrollSpeed,
                "easetype", iTween.EaseType.easeOutQuart,
                "onupdate", (System.Action<object>)(newVal =>
                {
                    scrollRect.content.anchoredPosition = (Vector2)newVal;
                })
                ));
        }
    }

    public void FilterItemDisplay()
    {

    }

    public void ToggleItemDisplay()
    {
        SHOP_MODES mode = SHOP_MODES.NONE;

        if (toogles[0].isOn && !toogles[1].isOn)
        {
            mode = SHOP_MODES.BUYING;
        }
        else if (!toogles[0].isOn && toogles[1].isOn)
        {
            mode = SHOP_MODES.SELLING;
        }

        // Clicking the tab that is already active does nothing, since the mode has not changed.
        if (prev_ShopMode != mode)
        {
            shopMode = mode;

            Debug.LogWarning("Setting shop to: " + shopMode);

            RefreshItemButtons();

            prev_ShopMode = shopMode;
        }
    }

    public void RefreshItemButtons()
    {
        // Old navigation sections are dropped before one is added for the rebuilt list.
        inputManager.RemoveSections();

        // NONE matches no case, so no buttons are spawned and the existing ones stay in place.
        switch (shopMode)
        {
            case SHOP_MODES.BUYING:
                SpawnBuyItemButtons();
                break;

            case SHOP_MODES.SELLING:
                SpawnSellItemsButtons();
                break;
        }

        goldText.text = DataContainerBase<PlayerDataContainer>.Instance.Gold.ToString();

        var list = new List<GameObject>();
        foreach (var item in shopItemsButtons)
        {
            list.Add(item.m_Button.gameObject);
        }

        if (!list.IsNullOrEmpty())
        {
            // Chains the buttons up and down in list order before registering them as one section.
            ObriTroUtilities.SetupListNavUpDown(ref list);

            inputManager.AddSection(list);

            // Both tabs lead down to the first item and the first item leads up to the buy tab;
            // the last item and the leave button point at each other.
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Down, buyTab, shopItemsButtons[0].m_Button);
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Down, sellTab, shopItemsButtons[0].m_Button);
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Up, shopItemsButtons[0].m_Button, buyTab);

            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Down, shopItemsButtons[shopItemsButtons.Count - 1].m_Button, townSayDialogue.m_LeaveButton);
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Up, townSayDialogue.m_LeaveButton, shopItemsButtons[shopItemsButtons.Count - 1].m_Button);
        }
        else
        {
            // With no items, the tabs and the leave button are linked directly.
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Down, buyTab, townSayDialogue.m_LeaveButton);
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Down, sellTab, townSayDialogue.m_LeaveButton);
            ObriTroUtilities.ReplaceSpecificNav(NavDirection.Up, townSayDialogue.m_LeaveButton, buyTab);
        }
    }

    void SpawnBuyItemButtons()
    {
        ClearShopItemButtons();

        var items = GetShopItems();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i].GetItem();
            var go = Instantiate(shopItemTemplate, scrollRect.content.transform, false);
            go.SetActive(true);
            var button = go.GetComponent<ShopItemButton>();
            // Buy rows show "-" as stock when spawned, together with the full item price.
            button.Init(item.id, "-",
                item.name, item.itemPrice.ToString(), item.description,
                BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("buyText"), item.tier);

            shopItemsButtons.Add(button);
        }
    }

    void SpawnSellItemsButtons()
    {
        ClearShopItemButtons();

        var items = GetSellableItems();

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i].GetItem();
            var go = Instantiate(shopItemTemplate, scrollRect.content.transform, false);
            go.SetActive(true);
            var button = go.GetComponent<ShopItemButton>();
            // Sell rows show the held count and half the price with integer division, matching the
            // sale popup: a price of 15 shows 7.
            button.Init(item.id, items[i].Quantity.ToString(),
                item.name, (item.itemPrice / 2).ToString(), item.description,
                BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("sellText"), item.tier);

            shopItemsButtons.Add(button);
        }
    }

    List<ItemObject> GetShopItems(bool includeUntiered = false)
    {
        // Returns the shop's own list, so the stock changes OnBuy makes are seen here.
        return shop.itemObjects;
    }

    List<ItemObject> GetSellableItems()
    {
        // Every inventory entry is listed, with no filtering applied here.
        return DataContainerBase<InventoryDataContainer>.Instance.m_Items;
    }

    List<ItemObject> FilterItems(ItemType type)
    {
        var list = new List<ItemObject>();

        foreach(var item in shop.itemObjects)
        {
            if(item.GetItem().Type == type)
            {
                list.Add(item);
            }
        }

        return list;
    }

    public void ShowBuyPopup()
    {
        // The mode is read from the toggles rather than from shopMode.
        if (toogles[0].isOn)
        {
            var local = BELRENEXSingletonBase<LocalizationService>.Instance;
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(OnBuy, null, local.GetLocalizedText("buyText") + " " + selectedItemObject.GetItem().name + "?",
                "", local.GetLocalizedText("buyText"), local.GetLocalizedText("cancelText")).GetComponent<Canvas>().sortingOrder += 2;
        }
        else if (toogles[1].isOn)
        {
            // The sell popup receives the inventory's entry for the selected ID, not the shop's.
            var item = DataContainerBase<InventoryDataContainer>.Instance.GetItem(selectedItemObject.ItemID);

            BELRENEXSingletonBase<PopupService>.Instance.ShowSellItemPopup(shop, this, item).GetComponent<Canvas>().sortingOrder += 2;
        }
    }

    private void CloseBuyPopup()
    {
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }

    public void Close()
    {
        townSayDialogue.TownHideUI();
        BELRENEXSingletonBase<SoundService>.Instance.StopVoice();
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }

    private void CheckSereanaBoughtAchievement(Item toBuy)
    {
        // Keeps a running total of prices paid, stored in player data under the SerenaBoughtItems
        // key; a missing key starts at 0.
        int currentMoneyPoints = GameUtility.GetGamePlayer().GetData("SerenaBoughtItems") != null ? int.Parse(GameUtility.GetGamePlayer().GetData("SerenaBoughtItems").ToString()) : 0;
        currentMoneyPoints = currentMoneyPoints + toBuy.itemPrice;
        GameUtility.GetGamePlayer().SetData("SerenaBoughtItems", currentMoneyPoints);
        // Reaching 2000 unlocks achievement 110: a stored 1900 plus a 150 purchase gives 2050, and
        // every later purchase calls the unlock again.
        if (currentMoneyPoints >= 2000)
        {
            BELRENEXSingletonBase<AchievementService>.Instance.UnlockAchievement(110);
        }
    }

    public void OnBuy()
    {
        var item = GameLoader.Instance.ItemData.GetItemWithID(selectedItemObject.ItemID);
        // Zero means sold out; -1 passes this check and skips the decrement below, so it acts as
        // unlimited stock.
        if (selectedItemObject.Quantity == 0)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(null, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("outOfStockText"), "", "");
            return;
        }
        if (DataContainerBase<PlayerDataContainer>.Instance.Gold >= item.itemPrice)
        {
            // Only an affordable purchase counts toward the achievement, and it is counted before
            // the gold is taken.
            CheckSereanaBoughtAchievement(item);
            DataContainerBase<PlayerDataContainer>.Instance.RemoveGold(item.itemPrice);
            DataContainerBase<InventoryDataContainer>.Instance.AddItemFromShop(selectedItemObject.ItemID, 1);
            // Analytics receive the gold total after payment and a final 1, where the sale popup's
            // SellItem passes 0.
            BELRENEXSingletonBase<AnalyticsService>.Instance.ShopOperation(selectedItemObject.ItemID, 1, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold, 1);
            if (selectedItemObject.Quantity > 0)
            {
                selectedItemObject.Quantity--;
            }
            Debug.Log("purchased");
            // Stock labels and gold are refreshed before the event is raised and the buy line is
            // played.
            UpdateUI();
            OnPurchaseComplete?.Invoke();
            GetBuyGreeting();
        }
        else
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(null, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("insufficientFundsText"), "", "");
        }
    }

    public void SelectItem(ShopItemButton shopItemButton)
    {
        RectTransform prevRect = null;
        if (selectedShopItemButton)
        {
            prevRect = selectedShopItemButton.GetComponent<RectTransform>();
        }

        if (shopItemButton != null)
        {
            if (selectedShopItemButton != null)
            {
                selectedShopItemButton.SetSelected(false);
            }

            // Items the shop does not stock, such as inventory items in sell mode, get a temporary
            // ItemObject with quantity 1, so the popups still have an ID.
            selectedItemObject = shop.GetItemObject(shopItemButton.ItemID) ?? new ItemObject(shopItemButton.ItemID, 1);
            // Selecting the button that is already selected only reapplies its highlight.
            if (selectedShopItemButton != shopItemButton)//If not self
            {
                // The description text and the spoken line appear only for items the shop stocks,
                // and the line is spoken only in buy mode.
                if (shop.GetItemObject(shopItemButton.ItemID) != null)
                {
                    selectedItemObject = shop.GetItemObject(shopItemButton.ItemID);
                    descriptionText.text = selectedItemObject.GetItem().description;
                    if (toogles[0].isOn)
                    {
                        GetDescription(shopItemButton);
                    }
                }

                // There is no scroll on the first selection, when no previous button exists.
                if (prevRect)
                {
                    StartCoroutine(SelectAnim(prevRect, shopItemButton.GetComponent<RectTransform>()));
                }
            }

            selectedShopItemButton = shopItemButton;
            selectedShopItemButton.SetSelected(true);
        }
    }

    public void SellItem(ItemObject targetItem)
    {
        // Unlike ShowBuyPopup, this does not raise the popup's sorting order.
        BELRENEXSingletonBase<PopupService>.Instance.ShowSellItemPopup(shop, this, targetItem);
    }

    void UpdateShopItemButton(ShopItemButton btn)
    {
        // In buy mode, -1 shows "-", positive stock shows the count and zero hides the row; in
        // sell mode, the row shows the inventory count and is removed from the list at zero.
        if (toogles[0].isOn)
        {
            if (shop.GetItemObject(btn.ItemID).Quantity == -1)
            {
                btn.SetStock("-");
            }
            else if (shop.GetItemObject(btn.ItemID).Quantity > 0)
            {
                btn.SetStock(shop.GetItemObject(btn.ItemID).Quantity.ToString());
            }
            else
            {
                btn.gameObject.SetActive(false);
            }
        }
        else if (toogles[1].isOn)
        {
            var itemToSell = DataContainerBase<InventoryDataContainer>.Instance.GetItem(btn.ItemID);
            if (itemToSell.Quantity > 0)
            {
                btn.SetStock(itemToSell.Quantity.ToString());
            }
            else
            {
                shopItemsButtons.Remove(btn);
                Destroy(btn);
            }
        }
    }

    void UpdateUI()
    {
        Debug.Log("Updating UI");

        for (int i = 0; i < shopItemsButtons.Count; i++)
        {
            // Buttons whose ID the shop does not stock are dropped from the list instead of being
            // updated.
            if (shop.GetItemObject(shopItemsButtons[i].ItemID) == null)
            {
                shopItemsButtons.Remove(shopItemsButtons[i]);
            }
            else
            {
                UpdateShopItemButton(shopItemsButtons[i]);
            }
        }

        goldText.text = DataContainerBase<PlayerDataContainer>.Instance.Gold.ToString();
    }

    public void ParseResponses()
    {
        // Clearing first keeps a second Init from duplicating lines.
        serenaResponses.Clear();

        var contents = serenaResponsesData.text.Split('\n');

        // Starts at 1 to skip the header row; blank lines are ignored.
        for (int i = 1; i < contents.Length; i++)
        {
            if (!string.IsNullOrEmpty(contents[i].Trim()))
            {
                var response = new SerenaResponse();
                response.ParseRowNormal(contents[i]);
                serenaResponses.Add(response);
            }
        }

        var descriptions = serenaDescriptionsData.text.Split('\n');

        // The description asset uses the same layout and is parsed with the description column
        // order.
        for (int i = 1; i < descriptions.Length; i++)
        {
            if (!string.IsNullOrEmpty(descriptions[i].Trim()))
            {
                var response = new SerenaResponse();
                response.ParseRowDescription(descriptions[i]);
                serenaResponses.Add(response);
            }
        }
    }

    void SpawnCharacter(string expression = "smile")
    {
        // Spawned under characterHolder at its local origin; PlayResponse relies on the
        // splitCharaController set here.
        currentSplitCharacter = Instantiate(serenaSplitCharacter, characterHolder, false);
        splitCharaController = currentSplitCharacter.GetComponent<SplitCharacter>();
        currentSplitCharacter.transform.localPosition = Vector3.zero;

        // An empty expression falls back to "smile".
        splitCharaController.SetExpressionConfig(string.IsNullOrEmpty(expression) ? "smile" : expression);
        splitCharaController.SetBody(0);
    }

    void DisplayCharacterMessage(string message = "", string voFile = "")
    {
        townSayDialogue.SetActive(true);

        townSayDialogue.TownShowUI();
        townSayDialogue.SetCharacter(splitCharaController);
        townSayDialogue.SetNextMaskActive(false);
        townSayDialogue.Say(message, true, false, false, true, null, voFile, () =>
        {
        }, 60f);
        townSayDialogue.SetDialogueAction(Girls.NOTGIRL, false, "", null);
        // Each message rebinds the leave button to Close.
        townSayDialogue.SetLeaveButton(true, Close);
    }

    private void ClearAndDestroy()
    {
        foreach (var item in shopItemsButtons)
        {
            // Uses deferred Destroy, so the objects remain until the end of the frame, unlike in
            // ClearShopItemButtons.
            Destroy(item.gameObject);
        }
        shopItemsButtons.Clear();
    }

    bool prevBuyToggle;
    bool prevSellToggle;
    bool isBuyingItem;

    bool CheckLegibleToBuy(ItemObject itemObject)
    {
        // Only zero blocks a purchase here; stock of -1 still counts as available.
        if (itemObject.Quantity == 0)
            return false;

        // A gift is refused while the inventory already holds any gift item.
        if (itemObject.GetItem().Type == ItemType.Gift && MCHasGift())
            return false;

        if (StatusDuplicatesCheck(itemObject.GetItem()))
            return false;

        return true;
    }

    bool MCHasGift()
    {
        // Scans the whole inventory and stops at the first gift it finds.
        for (int i = 0; i < DataContainerBase<InventoryDataContainer>.Instance.m_Items.Count; i++)
        {
            if (DataContainerBase<InventoryDataContainer>.Instance.m_Items[i].GetItem().Type == ItemType.Gift)
                return true;
        }
        return false;
    }

    bool StatusDuplicatesCheck(Item item)
    {
        foreach (var effect in item.effects)
        {
        }
        return false;
    }
}
