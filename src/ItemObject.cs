/*
 * Pairs an item ID with a quantity and looks up the full Item definition from GameLoader's item
 * data when it is needed. Only the ID and quantity are serialized and saved through ToDict and
 * FromDict. The resolved Item is cached on each object after the first successful lookup, while
 * the static helpers do the same lookups without an instance or a cache.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

[System.Serializable]
public class ItemObject
{
    [SerializeField]
    private int itemId;
    [SerializeField]
    private int quantity;

    public ItemObject()
    {
    }

    public ItemObject(int itemID, int quantity)
    {
        this.itemId = itemID;
        this.quantity = quantity;
    }

    /// <summary>
    /// This field is private and not marked SerializeField, so Unity does not serialize it; GetItem
    /// fills it again after loading.
    /// </summary>
    private Item item;

    /// <summary>
    /// A null lookup result is not cached, so an unknown ID is looked up again on each call. The
    /// cache is not cleared when ItemID is set, so after one successful lookup the earlier Item
    /// keeps being returned.
    /// </summary>
    public Item GetItem()
    {
        if (item == null)
        {
            item = GameLoader.Instance.ItemData.GetItemWithID(itemId);
        }
        return item;
    }

    public static Item GetItem(int itemId)
    {
        return GameLoader.Instance.ItemData.GetItemWithID(itemId);
    }

    public static Item GetItemWithClassAndTier(int classId, int tier)
    {
        return GameLoader.Instance.ItemData.GetItemWithClassAndTier(classId, tier);
    }

    /// <summary>
    /// The values are unboxed with (int), so they must have been stored as int; any other numeric
    /// type throws InvalidCastException. The keys match those written by ToDict.
    /// </summary>
    public void FromDict(Dictionary<string, object> dict)
    {
        this.itemId = (int)dict["itemId"];
        this.quantity = (int)dict["quantity"];
    }

    public Dictionary<string, object> ToDict()
    {
        return new Dictionary<string, object>()
        {
            ["itemId"] = itemId,
            ["quantity"] = quantity
        };
    }

    public int ItemID
    {
        get { return itemId; }
        set { this.itemId = value; }
    }

    public int Quantity
    {
        get { return quantity; }
        set { this.quantity = value; }
    }
}
