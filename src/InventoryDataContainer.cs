/*
 * Keeps the player's item stacks as a list. AddItem merges quantities by item id, and RemoveItem
 * drops a stack once its quantity falls below 1. ToDict stores each stack under its list index as
 * a string, and Load reads the stacks back in that order, skipping ids that have no item data.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryDataContainer : DataContainerBase<InventoryDataContainer>, IDataContainer
{
    public List<ItemObject> m_Items = new List<ItemObject>();

    public void AddItemFromShop(int itemID, int quantity)
    {
        AddItem(itemID, quantity);
    }


    public void AddItem(int itemID, int quantity)
    {
        ItemObject newItem = new ItemObject(itemID, quantity);
        AddItem(newItem);
    }

    public void AddItems(List<ItemObject> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            AddItem(items[i]);
        }
    }

    /// <summary>
    /// Merges into an existing stack with the same id; otherwise it stores a new copy, so later
    /// changes to the caller's object do not reach the inventory.
    /// </summary>
    public void AddItem(ItemObject item)
    {
        bool isFound = false;

        for (int i = 0; i < m_Items.Count; i++)
        {
            if (item.ItemID == m_Items[i].ItemID)
            {
                m_Items[i].Quantity += item.Quantity;
                isFound = true;
                break;
            }
        }

        if (!isFound)
        {
            ItemObject newItem = new ItemObject(item.ItemID, item.Quantity);
            m_Items.Add(newItem);
        }
    }

    public void RemoveItem(int itemId, int quantity)
    {
        ItemObject item = m_Items.Find((ItemObject x) => x.ItemID == itemId);
        if (item != null)
        {
            // The amount is not checked against the stack: removing 5 from a stack of 3 leaves -2,
            // and the stack is then removed. A missing id is ignored.
            item.Quantity -= quantity;
            if (item.Quantity < 1)
            {
                m_Items.Remove(item);
            }
        }
    }

    public void RemoveItem(ItemObject itemObject)
    {
        // Removes exactly one unit, whatever itemObject.Quantity holds.
        RemoveItem(itemObject.ItemID, 1);
    }

    public ItemObject GetItem(int itemId)
    {
        return m_Items.Find((ItemObject x) => x.ItemID == itemId);
    }

    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        LEDataContainerManager.Instance.inventoryDataContainer = this;
    }

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;
    }


    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
        m_Items.Clear();
        // Expects the keys "0" to "Count-1" as written by ToDict; a missing index throws
        // KeyNotFoundException.
        for (int i = 0; i < info.Count; i++)
        {
            ItemObject newItem = new ItemObject();
            newItem.FromDict((Dictionary<string, object>)info[i.ToString()]);

            if (newItem.GetItem() != null)
            {
                m_Items.Add(newItem);
            }
            else
            {
                Debug.LogError("ITEM ID DOES NOT EXIST IN ITEM DATA");
            }
        }
    }

    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> saveData = new Dictionary<string, object>();
        for (int i = 0; i < m_Items.Count; i++)
        {
            saveData[i.ToString()] = m_Items[i].ToDict();
        }
        return saveData;
    }
}
