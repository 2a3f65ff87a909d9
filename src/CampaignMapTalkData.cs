/*
 * XML-mapped data for campaign map dialogue: a root element holds talk groups, each group holds
 * talks, and each talk carries text, a voice file name and a character expression. Lookups go from
 * group id to talk id.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;

[XmlRoot("CampaignMapTalkData")]
public class CampaignMapTalkData
{
	[XmlArray("CampaignMapTalkGroups"), XmlArrayItem("CampaignMapTalkGroup")]
    public List<CampaignMapTalkGroup> talkGroups = new List<CampaignMapTalkGroup>();

	/// <summary>
	/// Find returns the first group whose id matches, or null when none does, so any later group
	/// with a duplicate id is never returned.
	/// </summary>
	public CampaignMapTalkGroup GetGroup(string id)
	{
		return talkGroups.Find(x => x.id == id);
	}
}

[Serializable]
public class CampaignMapTalkGroup
{
	[XmlAttribute("id")]
	public string id;

	[XmlArray("CampaignMapTalks"), XmlArrayItem("CampaignMapTalk")]
	public List<CampaignMapTalk> campaignMapTalks = new List<CampaignMapTalk>();

	public CampaignMapTalk GetTalk(string id)
	{
		return campaignMapTalks.Find(x => x.id == id);
	}
}

[Serializable]
public class CampaignMapTalk
{
	[XmlAttribute("id")]
	public string id;
	[XmlAttribute("text")]
	public string text;
	[XmlAttribute("vaFile")]
	public string vaFile;
	[XmlAttribute("characterExpression")]
	public string characterExpression;
}
