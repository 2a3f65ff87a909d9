/*
 * Looks up items loaded from the ItemData XML by linear scan. Each lookup returns the first match
 * in file order, or null if none matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// This class is for the item data, it keeps track of ID, costs, and names etc.
/// </summary>
[System.Xml.Serialization.XmlRoot("ItemData")]
[System.Serializable]
public class ItemData
{
	[XmlElement("Item")]
	public List<Item> items;

	public Item GetItemWithID(int id)
	{
		foreach (Item entry in items)
		{
			if (entry.id == id)
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Tier -1 matches any requested tier, but only if it comes first. With class 3 entries at tier
	/// -1 and then tier 2, asking for (3, 2) returns the tier -1 item.
	/// </summary>
	public Item GetItemWithClassAndTier(int classID, int tier)
	{
		foreach (Item entry in items)
		{
			if ((entry.item_class == classID && entry.tier == tier) 
				|| (entry.item_class == classID && entry.tier == -1))
			{
				return entry;
			}
		}
		return null;
	}
}
