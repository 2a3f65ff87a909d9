/*
 * One girl's gift lists read from XML, one list per reaction level, with the girl matched by id.
 */
using System.Xml.Serialization;

public class GirlGifts
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("name")]
	public string name;

	[XmlElement("DislikeGifts")]
	public GirlPreference DislikeGifts;

	[XmlElement("NeutralGifts")]
	public GirlPreference NeutralGifts;

	[XmlElement("LikeGifts")]
	public GirlPreference LikeGifts;

	[XmlElement("VeryLikeGifts")]
	public GirlPreference VeryLikeGifts;

	[XmlElement("LoveGifts")]
	public GirlPreference LoveGifts;

	[XmlElement("VeryLoveGifts")]
	public GirlPreference VeryLoveGifts;

	/// <summary>
	/// Checks every list in order from dislike to very love, so the last match wins. A gift in both
	/// LikeGifts and LoveGifts returns LOVE, and a gift in no list stays NEUTRAL. Every list
	/// element must be present, because a null list throws here.
	/// </summary>
	public GiftResponseTypes GetGiftPreference(int id)
	{
		GiftResponseTypes response = GiftResponseTypes.NEUTRAL;
		if (DislikeGifts.HasGift(id))
		{
			response = GiftResponseTypes.DISLIKE;
		}
		if (NeutralGifts.HasGift(id))
		{
			response = GiftResponseTypes.NEUTRAL;
		}
		if (LikeGifts.HasGift(id))
		{
			response = GiftResponseTypes.LIKE;
		}
		if (VeryLikeGifts.HasGift(id))
		{
			response = GiftResponseTypes.VERYLIKE;
		}
		if (LoveGifts.HasGift(id))
		{
			response = GiftResponseTypes.LOVE;
		}
		if (VeryLoveGifts.HasGift(id))
		{
			response = GiftResponseTypes.VERY_LOVE;
		}

		return response;
	}
}
