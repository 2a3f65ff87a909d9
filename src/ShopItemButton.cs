/*
 * Fills one shop entry from an item ID and wires its buttons to the ShopController found among the
 * parent objects. OnEnable caches that controller and this object's Image, so SelectButton and
 * ShowBuySellPopup need the object to have been enabled first. Init fills the icon, localized name
 * and description, price, stock and tier stars, and the callback overload also attaches click
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ObriTro;

public class ShopItemButton : MonoBehaviour
{
    public bool Purchasable
    {
        get { return purchasable; }
        set { purchasable = value; }
    }

    [SerializeField]
    private Text m_NameText;

    [SerializeField]
    private Text m_DescriptionText;

    [SerializeField]
    private Text m_PriceText;

    [SerializeField]
    private Text m_StockText;

    [SerializeField]
    private Text m_ButtonText;

    [SerializeField]
    private Image m_itemImage;

    [SerializeField]
    private Image m_ButtonImage;

    [SerializeField]
    private Image m_DisablerPanel;

    [SerializeField]
    private GameObject starObj;

    [SerializeField]
    public CanvasGroup buyButtonCanvasGroup;

    public Button m_Button;

    [HideInInspector]
    public Image m_Image;

    private bool purchasable = true;

    private int itemID = 0;

    private bool isSelected = false;

    private ShopController shopController;

    void OnEnable()
    {
        m_Image = GetComponent<Image>();
        shopController = GetComponentInParent<ShopController>();
    }
    void Start()
    {

    }
    void Update()
    {
        
    }

    public void Init(int itemID, string stock, string name, string price, string description, string buttonText, int tier)
    {
        this.itemID = itemID;

        Item itemData = GameLoader.Instance.ItemData.GetItemWithID(itemID);


        // A tier of 0 already shows one star, so tier 2 spawns three stars and a negative tier
        // spawns none.
        if (tier >= 0)
            SpawnTier(tier + 1);

        // A blank or whitespace-only image name loads the sprite named "error" instead.
        m_itemImage.sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.ITEMS, string.IsNullOrEmpty(itemData.image.Trim()) ? "error": itemData.image.Trim());
            


        // Text comes from the XMLLOC database by item ID, so item 12 uses the keys ITEM_12 and
        // ITEM_DESC_12; a missing entry shows the key itself.
        SetName(LocalizationService.Instance.GetXMLLocalizedText("ITEM_" + itemID));
        SetDescription(LocalizationService.Instance.GetXMLLocalizedText("ITEM_DESC_" + itemID));
        SetPrice(price);
        SetStock(stock);
       
        m_ButtonText.text = buttonText;


    }

    public void Init(int itemID, string stock, string name, string price, string description, string buttonText, UnityEngine.Events.UnityAction callback, int tier, UnityEngine.Events.UnityAction buyCall = null)
    {
        this.itemID = itemID;

        Item itemData = GameLoader.Instance.ItemData.GetItemWithID(itemID);


        if (tier >= 0)
            SpawnTier(tier + 1);

        m_itemImage.sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.ITEMS, string.IsNullOrEmpty(itemData.image.Trim()) ? "error": itemData.image.Trim());

        SetName(LocalizationService.Instance.GetXMLLocalizedText("ITEM_" + itemID));
        SetDescription(LocalizationService.Instance.GetXMLLocalizedText("ITEM_DESC_" + itemID));
        SetPrice(price);
        SetStock(stock);

        m_ButtonText.text = buttonText;
        m_Button.onClick.AddListener(callback);
        if (buyCall != null)
        {
            // Clears the buy button's runtime listeners first, so it ends up with two runtime
            // listeners that run in order: callback, then buyCall. Without buyCall the buy button
            // keeps whatever listeners it had.
            buyButtonCanvasGroup.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
             buyButtonCanvasGroup.gameObject.GetComponent<Button>().onClick.AddListener(callback);
            buyButtonCanvasGroup.gameObject.GetComponent<Button>().onClick.AddListener(buyCall);
        }
    }

    public void SetName(string name)
    {
        if (m_NameText != null)
        {
            m_NameText.text = name;
        }
    }

    public void SetDescription(string desc)
    {
        if (m_DescriptionText != null)
        {
            m_DescriptionText.text = desc;
        }
    }

    public void SetPrice(string price)
    {
        if (m_PriceText != null)
        {
            m_PriceText.text = price;
        }
    }

    public void SetStock(string stock)
    {
        if (m_StockText != null)
        {
            // "-" or an empty string hides the label, but the text is still set, so stock "5"
            // displays as "x 5" and "-" gives a hidden "x -".
            if (stock == "-" || string.IsNullOrEmpty(stock))
            {
                m_StockText.gameObject.SetActive(false);
            }
            else
            {
                m_StockText.gameObject.SetActive(true);
            }

            m_StockText.text =  "x " + stock;
        }
    }

    public int ItemID
    {
        get
        {
            return itemID;
        }
    }

    public void SetSelected(bool value)
    {
        isSelected = value;
    }

    private void SetBuyButtonInteractable(bool value)
    {
        if (value)
        {
            buyButtonCanvasGroup.interactable = true;
            buyButtonCanvasGroup.alpha = 1f;
        }
        else
        {
            buyButtonCanvasGroup.interactable = false;
            // The disabled state blocks input on the whole group and dims it to 70% opacity.
            buyButtonCanvasGroup.alpha = 0.7f;
        }
    }

    public void SelectButton()
    {
        shopController.SelectItem(this);
    }

    public void ShowBuySellPopup()
    {
        // Registers this item as the selection before asking the controller to show the buy popup.
        shopController.SelectItem(this);
        shopController.ShowBuyPopup();
    }

    private void SpawnTier(int times)
    {
        for(int i = 0; i < times ; i++)
        {
            // starObj serves as a template: each copy goes under the template's own parent and is
            // activated, so the template itself can stay inactive.
            var star = Instantiate(starObj , starObj.transform.parent);
            star.SetActive(true);
        }
    }
}
