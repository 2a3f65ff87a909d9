/*
 * Root of the settings XML. Headers, subheaders, choices and sliders are each collected into their
 * own list from repeated elements, so their order relative to one another is not kept here.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Xml.Serialization.XmlRoot("SettingsData")]
public class SettingsData
{
	[XmlElement("SettingHeader")]
	public List<SettingHeaderData> Headers;

	[XmlElement("SettingSubHeader")]
	public List<SettingSubHeaderData> Subheaders;

	[XmlElement("SettingChoice")]
	public List<SettingChoiceData> Choicers;

	[XmlElement("SettingSlider")]
	public List<SettingSliderData> Sliders;
}

public class SettingHeaderData
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("isHiddenOnPlay")]
	public bool isHiddenOnPlay;

	[XmlText]
	public string title;
}

public class SettingSubHeaderData
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("isHiddenOnPlay")]
	public bool isHiddenOnPlay;

	[XmlText]
	public string title;
}

public class SettingChoiceData
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("isHiddenOnPlay")]
	public bool isHiddenOnPlay;

	[XmlAttribute("prefKey")]
	public string prefKey;

	[XmlAttribute("defaultValue")]
	public int defaultValue;

	[XmlAttribute("title")]
	public string title;

	/// <summary>
	/// The choice labels stay as one raw text block; nothing here splits them.
	/// </summary>
	[XmlText]
	public string choices;

}

public class SettingSliderData
{
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("isHiddenOnPlay")]
	public bool isHiddenOnPlay;

	/// <summary>
	/// Boolean attributes must use XML Schema forms such as true, false, 1 or 0, or deserialization
	/// fails.
	/// </summary>
	[XmlAttribute("isVol")]
	public bool isVol;

	[XmlAttribute("prefKey")]
	public string prefKey;

	[XmlAttribute("defaultValue")]
	public float defaultValue;

	[XmlText]
	public string title;
}
