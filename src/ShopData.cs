/*
 * Shop XML. The name, background and character fields are child elements, and the items sit inside
 * a ShopItems wrapper, each giving only a class id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Xml.Serialization.XmlRoot("ShopData")]
public class ShopData
{
	[XmlElement("shopName")]
	public string shopName;

	[XmlElement("shopBG")]
	public string shopBG;

	[XmlElement("charaName")]
	public string charaName;

	[XmlElement("charaImg")]
	public string charaImg;

	[XmlArray("ShopItems")]
	[XmlArrayItem("ShopItem")]
	public List<ShopItem> shopItems;
}

public class ShopItem
{
	[XmlAttribute("classId")]
	public int classId;
}
