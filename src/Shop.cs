/*
 * Represents a shop, identified by shopId, whose stock is built from its ShopData: each listed
 * item class becomes the item of that class at the player's highest arc tier. AddItemObject keeps
 * itemObjects unique by item ID, both when the stock is built and when it is loaded from a save.
 * ToDict and FromDict save only the ID and the stock, not shopData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

public class Shop
{
    #region Members
    public string shopId;

    private ShopData shopData;
    public ShopData ShopItemsData { get => shopData; set => shopData = value; }

    public List<ItemObject> itemObjects = new List<ItemObject>();
    #endregion

    #region Methods
    public Shop(string shopId, ShopData shopData)
    {
        this.shopId = shopId;
        this.shopData = shopData;
    }

    /// <summary>
    /// Leaves shopData null, so ShopItemsData must be set before Init is called.
    /// </summary>
    public Shop()
    {
    }

    public void Init()
    {
        Debug.Log("Initializing Shop " + shopId);
        Debug.Log("Time : " + TownController.Instance.CurrentDateTime.ConvTimeToInt() + " Month " + TownController.Instance.CurrentDateTime.Month);
        InitShopItems();

        Debug.Log("Shop " + shopId + " has been Initialized");
    }

    /// <summary>
    /// Rebuilds the stock from scratch. Example: shop classes 2 and 5 at tier 3 give the tier-3
    /// item of each class. A class with no item at that tier is skipped, and two classes that
    /// resolve to the same item ID give a single entry. Every stocked item gets a quantity of -1.
    /// </summary>
    private void InitShopItems()
    {
        int tier = DataContainerBase<GirlsDataContainer>.Instance.GetHightestArcNumber();
        itemObjects.Clear();
        for (int i = 0; i < shopData.shopItems.Count; i++)
        {
            ShopItem shopItem = shopData.shopItems[i];
            Item item = GameLoader.Instance.ItemData.GetItemWithClassAndTier(shopItem.classId, tier);
            if (item != null )
            {
                ItemObject itemObject = new ItemObject(item.id, -1);
                AddItemObject(itemObject);

            }
        }
    }

    /// <summary>
    /// Does not clear itemObjects first, so loaded items are added to any existing stock, and
    /// AddItemObject drops duplicate IDs.
    /// </summary>
    public void FromDict(Dictionary<string, object> dict)
    {
        shopId = (string)dict["shopId"];
        if ((Dictionary<string, object>)dict["itemObjects"] != null)
        {
            Dictionary<string, object> itemObjectsDict = (Dictionary<string, object>)dict["itemObjects"];

            for (int i = 0; i < itemObjectsDict.Count; i++)
            {
                ItemObject itemObject = new ItemObject();
                itemObject.FromDict((Dictionary<string, object>)itemObjectsDict[i.ToString()]);
                AddItemObject(itemObject);
            }
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Dictionary<string, object> itemObjectDicts = new Dictionary<string, object>();

        for (int i = 0; i < itemObjects.Count; i++)
        {
            itemObjectDicts[i.ToString()] = itemObjects[i].ToDict();
        }


        dict["shopId"] = shopId;
        dict["itemObjects"] = itemObjectDicts;

        return dict;
    }

    /// <summary>
    /// A linear search that returns the first match, or null when there is none.
    /// </summary>
    public ItemObject GetItemObject(int id)
    {
        foreach (ItemObject itemObject in itemObjects)
        {
            if (itemObject.ItemID == id)
            {
                return itemObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps item IDs unique. A duplicate is logged and discarded, and the existing entry's
    /// quantity is left unchanged.
    /// </summary>
    public void AddItemObject(ItemObject itemObject)
    {
        if (GetItemObject(itemObject.ItemID) == null)
        {
            itemObjects.Add(itemObject);
        }
        else
        {
            Debug.Log("Item Object is already exists in the shop");
        }
    }

    public void ValidateItemObjects()
    {
    }

    public void Restock(MedivalDateTime newTime)
    {
    }

    #endregion

}
