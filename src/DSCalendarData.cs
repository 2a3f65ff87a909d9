/*
 * Root for calendar XML. DSEvent and DSUnlockedEvent elements sit directly under DSCalendarData
 * with no wrapper element, and each element's inner text lands in Value.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Xml.Serialization.XmlRoot("DSCalendarData")]
public class DSCalendarData
{
	[XmlElement("DSEvent")]
	public List<DSEvent> DSEvents;

	[XmlElement("DSUnlockedEvent")]
	public List<DSUnlockedEvent> DSUnlockedEvents;
}

public class DSEvent
{
	[XmlAttribute("vnVariable")]
	public string vnVariable;

	[XmlAttribute("eventIcon")]
	public string eventIcon;

	[XmlText]
	public string Value;
}

public class DSUnlockedEvent
{
	/// <summary>
	/// Kept as raw text; nothing here parses the date.
	/// </summary>
	[XmlAttribute("date")]
	public string date;

	[XmlAttribute("eventIcon")]
	public string eventIcon;

	[XmlAttribute("variableUnlock")]
	public string variableUnlock;

	[XmlAttribute("variableChange")]
	public string variableChange;

	[XmlText]
	public string Value;
}
