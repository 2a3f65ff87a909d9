/*
 * One reaction bucket. HasGift ignores type and only checks whether any Gift carries the id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GirlPreference
{
	[XmlAttribute("type")]
	public int type;

	[XmlElement("Gift")]
	public List<Gift> Gifts;

	public bool HasGift(int giftID)
	{
		return Gifts.Exists(x => x.id == giftID);
	}
}
