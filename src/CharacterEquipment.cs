/*
 * Defines an equipment slot that accepts an ItemObject only when it matches the slot's rule,
 * either by item type or by one specific item ID, plus a character's collection of such slots.
 * AttachItem swaps the new item in and returns whatever the caller should keep.
 */
using System.Collections.Generic;
using UnityEngine;


public class ItemSlot
{
    enum SpecifyMode
    {
        None,
        ItemID,
        ItemType
    }

    /// <summary>
    /// With the default ItemType mode and an m_AllowedType of Equipment, only items whose type
    /// equals ItemType.Equipment are accepted.
    /// </summary>
    [SerializeField]
    SpecifyMode m_SpecifyMode = SpecifyMode.ItemType;
    int m_SpecifiedItemID = 0;
    ItemType m_AllowedType = ItemType.Equipment;
    ItemObject m_AttachedItemObject = null;

    /// <summary>
    /// On success the caller gets back the previously attached item, which may be null. When the
    /// offer is rejected, including every offer in None mode, the caller gets back the offered item
    /// itself. Passing null leaves the slot unchanged and returns null.
    /// </summary>
    public ItemObject AttachItem(ItemObject itemObject)
    {
        ItemObject prev = itemObject;

        if (itemObject != null)
        {
            if (m_SpecifyMode == SpecifyMode.ItemType && itemObject.GetItem().type == (int)m_AllowedType)
            {
                prev = m_AttachedItemObject;
                m_AttachedItemObject = itemObject;
            }
            else if (m_SpecifyMode == SpecifyMode.ItemID && itemObject.GetItem().id == m_SpecifiedItemID)
            {
                prev = m_AttachedItemObject;
                m_AttachedItemObject = itemObject;
            }
        }

        return prev;
    }

    public ItemObject AttachedItemObject
    {
        get { return m_AttachedItemObject; }
    }
}

public class CharacterEquipment 
{
    public List<ItemSlot> m_EquipmentSlots = new List<ItemSlot>();
    public int maxSlots;
}
