/*
 * Lets the player choose how many units of one inventory item to sell, shows the gold that amount
 * would bring, and carries out the sale after a second confirmation popup. Init must run first: it
 * stores the shop controller and item, resets the quantity to 1 and binds keys. Every quantity
 * change runs the same two refreshes, text then buttons, and the keyboard handlers use the
 * buttons' interactable flags as their limits. A confirmed sale updates inventory, gold and
 * analytics, then closes the popup and has the shop controller rebuild its list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class SellConfirmationController : MonoBehaviour {

    public ItemObject assignedItem;

    /// <summary>
    /// Units chosen for sale; the step methods keep it between 1 and assignedItem.Quantity, and
    /// each Init resets it to 1.
    /// </summary>
    private int currentQuantity = 1;

    public Text SellQuantityText;
    public Text GoldAmountText;
    public Text QuantityHeldText;

    public Button StartButton;
    public Button PrevButton;
    public Button NextButton;
    public Button LastButton;
    private Shop shop;
    private ShopController shopController;

    InputManager inpManager;

    /// <summary>
    /// Extra navigatable buttons appended to the child InputManager's navigation at the end of
    /// Init.
    /// </summary>
    public List<NavigatableButton> navToAdd;
    void RefreshGoldRecieved()
    {
        var item = assignedItem.GetItem();

        // The unit price is half the item price with integer division, rounded down before
        // multiplying: a price of 15 gives 7 per unit, so 3 units show 21, the same figure
        // SellItem pays.
        GoldAmountText.text = (currentQuantity * (item.itemPrice / 2)).ToString();
    }

    void RefreshQuantity()
    {
        QuantityHeldText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("quantityHeldText") + ": " + assignedItem.Quantity;
        SellQuantityText.text = currentQuantity.ToString();
        RefreshGoldRecieved();
    }

    void RefreshQuantityButtons()
    {
        // All four are disabled first and then re-enabled by rule, so no earlier state carries
        // over.
        StartButton.interactable = false;
        PrevButton.interactable = false;
        NextButton.interactable = false;
        LastButton.interactable = false;

        if (currentQuantity > 1)
        {
            // The jump-to-one button is enabled only when it would move more than one step; at
            // quantity 2, Prev already reaches 1.
            if (currentQuantity > 2)
            {
                StartButton.interactable = true;
            }

            PrevButton.interactable = true;
        }

        if (currentQuantity < assignedItem.Quantity)
        {
            NextButton.interactable = true;

            // Last also needs a gap of at least two: with 5 held and 4 chosen only Next is
            // enabled, and with 3 chosen both are.
            if (assignedItem.Quantity - currentQuantity >= 2)
            {
                LastButton.interactable = true;
            }
        }
    }

    public void Init(Shop _shop, ShopController _shopController, ItemObject obj)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

        shopController = _shopController;
        shop = _shop;
        assignedItem = obj;
        // assignedItem is set before the refreshes because both of them read its quantity.
        currentQuantity = 1;

        RefreshQuantity();
        RefreshQuantityButtons();
        inpManager = GetComponentInChildren<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            // Quantity keys are bound only when more than one unit is held; with a single unit,
            // Enter and Escape are the only bindings.
            if (assignedItem.Quantity > 1)
            {


                // Controllers step with the triggers and other devices with the up and down
                // arrows; both routes go through KBNext and KBPrev.
                if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER)
                {
                    inpManager.AssignFunctions(KBKeyTypes.OnRTriggerPressed, KBNext, "hintAddQuantity");
                    inpManager.AssignFunctions(KBKeyTypes.OnLTriggerPressed, KBPrev, "hintSubtractQuantity");
                }
                else
                {
                    inpManager.AssignFunctions(KBKeyTypes.OnUpArrowKeyPressed, KBNext, "hintAddQuantity");
                    inpManager.AssignFunctions(KBKeyTypes.OnDownArrowKeyPressed, KBPrev, "hintSubtractQuantity");
                }
            }
            inpManager.AssignFunctions(KBKeyTypes.OnEnterPressed, Sell, "sellText");
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Cancel, "closeText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }
        if (inpManager != null)
            inpManager.navButtons.AddRange(navToAdd);
    }

    
    public void SellItem()
    {
        var item = assignedItem.GetItem();
        if (item != null)
        {
            // Computed before the item is removed, with the same formula the gold text shows.
            var price = item.itemPrice / 2 * currentQuantity;

            DataContainerBase<InventoryDataContainer>.Instance.RemoveItem(assignedItem.ItemID, currentQuantity);
            DataContainerBase<PlayerDataContainer>.Instance.AddGold(price);

            // Reports the gold total after the sale; the last argument is 0 here, where OnBuy
            // passes 1.
            BELRENEXSingletonBase<AnalyticsService>.Instance.ShopOperation(assignedItem.ItemID, currentQuantity, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold, 0);
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("GoldReceivedSFX", true);
            shopController.GetSellGreeting();
        }

        // Runs even when GetItem returns null, so the popup always closes and the shop list is
        // rebuilt.
        Cancel();
    }

    public void ShowSellConfirm()
    {
        // SellItem is the confirm callback; the popup's canvas sorting order is raised by 2 so it
        // draws above this one.
        BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(SellItem, null, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("sellText") + " " +
            currentQuantity + " " + assignedItem.GetItem().name + "?", "", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("yesText"), BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("noText")).GetComponent<Canvas>().sortingOrder += 2;

    }

    public void Sell()
    {
        ShowSellConfirm();
    }

    public void Cancel()
    {
        // The shop list is rebuilt first, so reduced or emptied stacks show their new counts once
        // this popup closes.
        shopController.RefreshItemButtons();
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true, true);
    }

    public void KBNext()
    {
        // Uses the button's interactable flag as the bound, so keyboard steps obey the same limits
        // as clicks.
        if (NextButton.interactable)
            NextNumber();
    }
    public void KBPrev()
    {
        if (PrevButton.interactable)
            PrevNumber();
    }

    public void PrevNumber()
    {
        currentQuantity = Mathf.Max(1, currentQuantity - 1);

        RefreshQuantity();
        RefreshQuantityButtons();
    }

    public void NextNumber()
    {
        currentQuantity = Mathf.Min(assignedItem.Quantity, currentQuantity + 1);

        RefreshQuantity();
        RefreshQuantityButtons();
    }

    public void GoToOne()
    {
        currentQuantity = 1;

        RefreshQuantity();
        RefreshQuantityButtons();
    }

    public void GoToLast()
    {
        currentQuantity = assignedItem.Quantity;

        RefreshQuantity();
        RefreshQuantityButtons();
    }
}
