/*
 * XML record of an item effect. The attribute fields are read from the file, while the four fields
 * without attributes would map to child elements under XmlSerializer's defaults.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;


public class Effect
{
	#region constants
	[XmlAttribute("effectType")]
	public int effectType;

	[XmlAttribute("statType")]
	public int statType;

	[XmlAttribute("stat")]
	public int stat;

	[XmlAttribute("value1")]
	public float value1;

	[XmlAttribute("value2")]
	public float value2;

	[XmlAttribute("duration")]
	public int duration;
	#endregion

	public int targetID;
	public int sourceID;

	public int stacks;

	public int displayNumberType;
}
