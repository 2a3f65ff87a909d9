/*
 * Holds a player's items as a list merged by item ID and converts it to and from string-indexed
 * dictionaries for saving. Adding an item whose ID is already present raises that entry's quantity
 * instead of adding a new entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory 
{
    public List<ItemObject> m_Items = new List<ItemObject>();

    public void AddItems(List<ItemObject> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            AddItem(items[i]);
        }
    }

    /// <summary>
    /// Only the first entry with the same ID is increased. New entries are copies, so the caller's
    /// ItemObject is never stored and later changes to it do not affect the inventory. Example:
    /// holding 2 of ID 4 and adding 3 of ID 4 leaves one entry with quantity 5.
    /// </summary>
    public void AddItem(ItemObject item)
    {
        bool sameItem = false;
        for (int i = 0; i < m_Items.Count; i++)
        {
            if (item.ItemID == m_Items[i].ItemID)
            {
                m_Items[i].Quantity += item.Quantity;
                sameItem = true;
                break;
            }
        }

        if (!sameItem)
        {
            ItemObject newItem = new ItemObject(item.ItemID, item.Quantity);
            m_Items.Add(newItem);
        }
    }

    /// <summary>
    /// Matches by reference, since ItemObject defines no equality of its own, and removes only that
    /// one object.
    /// </summary>
    public void RemoveItem(ItemObject itemObject)
    {
        m_Items.Remove(itemObject);
    }

    /// <summary>
    /// Reads keys "0" to Count-1. Entries whose ID no longer resolves to item data are dropped with
    /// an error, so the loaded list can be shorter than the saved one; it is renumbered on the next
    /// ToDict.
    /// </summary>
    public void FromDict(Dictionary<string, object> info)
    {
        m_Items.Clear();
        for (int i = 0; i < info.Count; i++)
        {
            ItemObject invItem = new ItemObject();
            invItem.FromDict((Dictionary<string, object>)info[i.ToString()]);

            if (invItem.GetItem() != null)
            {
                m_Items.Add(invItem);
            }
            else
            {
                Debug.LogError("ITEM ID DOES NOT EXIST IN ITEM DATA");
            }
        }
    }

    public Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        for (int i = 0; i < m_Items.Count; i++)
        {
            dict[i.ToString()] = m_Items[i].ToDict();
        }

        return dict;
    }
}
