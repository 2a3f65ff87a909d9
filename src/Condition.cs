/*
 * XML record of a condition, with all four integers read from attributes.
 */
using System.Xml.Serialization;

public class Condition
{
	[XmlAttribute("conditionType")]
	public int conditionType;

	[XmlAttribute("statType")]
	public int statType;

	[XmlAttribute("stat")]
	public int stat;

	[XmlAttribute("value")]
	public int value;
}
