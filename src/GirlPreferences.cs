/*
 * Answers how a girl reacts to a gift by finding her entry by id and asking it. Any exception,
 * such as no matching girl, is logged and answered with NEUTRAL.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[System.Xml.Serialization.XmlRoot("GirlPreferences")]
public class GirlPreferences
{
	[XmlElement("Girl")]
	public List<GirlGifts> Girls;

	public GiftResponseTypes GetGiftResponse(Girls grill, int giftID)
	{
		return GetGiftResponse((int)grill, giftID);
	}

	public GiftResponseTypes GetGiftResponse(int id, int giftID)
	{

		try
		{
			return Girls.Find(x => x.id == id).GetGiftPreference(giftID);
		}
		catch
		{
			Debug.LogError("Something went wrong while parsing " + giftID + " for gril " + id);
		}

		return GiftResponseTypes.NEUTRAL;
	}
}
