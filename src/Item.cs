/*
 * One item record from XML. Effects are nested in an Effects wrapper element, with one Effect
 * child for each effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


[System.Serializable]
public class Item
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("description")]
	public string description;

	[XmlAttribute("type")]
	public int type;

	/// <summary>
	/// Casts the raw number without checking, so a value outside ItemType still comes through.
	/// </summary>
	public ItemType Type
	{
		get { return (ItemType) type; }
	}

	[XmlAttribute("itemImage")]
	public string image;

	[XmlArray("Effects")]
	[XmlArrayItem("Effect")]
	public List<Effect> effects;

	[XmlAttribute("itemPrice")]
	public int itemPrice;

	[XmlAttribute("item_class")]
	public int item_class;

	[XmlAttribute("tier")]
	public int tier;
}
