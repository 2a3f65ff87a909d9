/*
 * Loads campaign data from XML into serializable classes: mob stats, mob voice groups, per-stage
 * enemy waves and rewards, and dialogue. Every loader first asks AssetService for external XML
 * text under "Campaign/". Only when that text is null or empty does it fall back to a TextAsset in
 * the campaign asset bundle. Mob and voice data are cached in this parser and read by GetMob,
 * which joins each mob to its voice group. The stage and dialogue loaders return a fresh object on
 * each call instead of caching.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System;

public class CampaignMapDataParser {

	/// <summary>
	/// Stays null until LoadMobData succeeds; GetMob and EnemyWave.HasBoss read it.
	/// </summary>
	MobData mobData;
	MobVoiceData mobVoiceData;

	/// <summary>
	/// When neither source yields text, this returns quietly and leaves any previously loaded data
	/// in place.
	/// </summary>
	public void LoadMobData () {
		XmlSerializer serializer = new XmlSerializer(typeof(MobData));
        StringReader reader = null;
		string allText = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/MobData");
		if(string.IsNullOrEmpty(allText))
		{
			TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "MobData", false, AssetUse.DEFAULT);
			if(textAsset == null)
			{
				return;
			}
			reader = new StringReader(textAsset.text);
		} else {
			reader = new StringReader(allText);
		}
		
		mobData = (MobData)serializer.Deserialize(reader);
	}

	/// <summary>
	/// Needs both LoadMobData and LoadMobVoiceData to have run first. Returns null for an unknown
	/// id. Otherwise it writes the voice group into the cached Mob itself, so every caller shares
	/// that same instance.
	/// </summary>
	public Mob GetMob(int id)
	{
		Mob foundMob = null;

		foundMob = mobData.mobs.Find (x => x.id == id);
		if (foundMob != null) {
			foundMob.voiceData = mobVoiceData.GetGroup (foundMob.voice);
		}

		return foundMob;
	}

	public void LoadMobVoiceData () {
		XmlSerializer serializer = new XmlSerializer(typeof(MobVoiceData));
		StringReader reader = null;
		string allText = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/MobVoiceData");
		if(string.IsNullOrEmpty(allText))
		{
			TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "MobVoiceData", false, AssetUse.DEFAULT);
			if(textAsset == null)
			{
				return;
			}
			reader = new StringReader(textAsset.text);
		} else {
			reader = new StringReader(allText);
		}
		
		mobVoiceData = (MobVoiceData)serializer.Deserialize(reader);
		Debug.Log ("VoiceGroups " + mobVoiceData.mobVoiceGroups.Count);
	}

	public MobVoiceGroup GetMobVoiceGroup(string name)
	{
		return mobVoiceData.GetGroup (name);
	}

	public CampaignStage LoadCampaignStage (int stage) {
		XmlSerializer serializer = new XmlSerializer(typeof(CampaignStage));
		StringReader reader = null;
		// The stage number is appended to the asset name, so stage 3 reads "Campaign3" both
		// externally and from the bundle.
		string allText = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/Campaign"+stage);
		if(string.IsNullOrEmpty(allText))
		{
			TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "Campaign"+stage, false, AssetUse.DEFAULT);
			if(textAsset == null)
			{
				// Unlike the mob loaders, a missing stage is reported to the caller as null.
				return null;
			}
			reader = new StringReader(textAsset.text);
		}
        else {
			reader = new StringReader(allText);
		}

		CampaignStage s = (CampaignStage)serializer.Deserialize(reader);

		return s;
	}

	public DialogueData LoadCampaignNodeDialogue (int stage) {

		XmlSerializer serializer = new XmlSerializer(typeof(DialogueData));
		StringReader reader = null;
		// Dialogue for a stage follows the same naming, for example "CampaignStageDialogue3".
		string allText = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/CampaignStageDialogue"+stage);
		if(string.IsNullOrEmpty(allText))
		{
			TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "CampaignStageDialogue"+stage, false, AssetUse.DEFAULT);
			if(textAsset == null)
			{
				return null;
			}
			reader = new StringReader(textAsset.text);
		}else {
			reader = new StringReader(allText);
		}

		DialogueData s = (DialogueData)serializer.Deserialize(reader);

		return s;
	}

	public DialogueData LoadCampaignSpecialDialogues () {

		XmlSerializer serializer = new XmlSerializer(typeof(DialogueData));
		StringReader reader = null;
		string allText = BELRENEXSingletonBase<AssetService>.Instance.TryLoadXMLExternally("Campaign/CampaignSpecialDialogues");
		if(string.IsNullOrEmpty(allText))
		{
			TextAsset textAsset = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(AssetBundleConstants.CAMPAIGN, "CampaignSpecialDialogues", false, AssetUse.DEFAULT);
			if(textAsset == null)
			{
				return null;
			}
			reader = new StringReader(textAsset.text);
		}else {
			reader = new StringReader(allText);
		}

		DialogueData s = (DialogueData)serializer.Deserialize(reader);

		return s;
	}
}

[XmlRoot("MobVoiceData")]
public class MobVoiceData {
	[XmlArray("MobVoiceGroups"), XmlArrayItem("MobVoiceGroup")]
	public List<MobVoiceGroup> mobVoiceGroups = new List<MobVoiceGroup> ();

	/// <summary>
	/// List.Find gives null when no group has this name, and the first match when names repeat.
	/// </summary>
	public MobVoiceGroup GetGroup(string groupName)
	{
		return mobVoiceGroups.Find (x => x.groupName == groupName);
	}
}

[System.Serializable]
public class MobVoiceGroup {
	[XmlAttribute("groupName")]
	public string groupName;

	[XmlAttribute("character")]
	public string characterName;

	/// <summary>
	/// XmlArray adds a VoiceKeys wrapper element with one VoiceKey child per entry.
	/// </summary>
	[XmlArray("VoiceKeys"), XmlArrayItem("VoiceKey")]
	public List<VoiceKey> voiceKeys = new List<VoiceKey>();
}

[System.Serializable]
public class VoiceKey {
	[XmlAttribute("key")]
	public string key;

	/// <summary>
	/// One key can carry several file names.
	/// </summary>
	[XmlArray("FileNames"), XmlArrayItem("FileName")]
	public List<string> fileNames = new List<string>();
}

[XmlRoot("MobData")]
public class MobData {
    /// <summary>
    /// XmlElement on a list maps repeated Mob elements directly under the root with no wrapper
    /// element, unlike the XmlArray lists elsewhere.
    /// </summary>
    [XmlElement("Mob")]
	public List<Mob> mobs = new List<Mob>();
}

[System.Serializable]
public class Mob {
	
	[XmlAttribute("id")]
	public int id;

	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("sprite")]
	public string sprite;

	[XmlAttribute("skillSet")]
	public string skillSet;

	[XmlAttribute("behavior")]
	public string behavior;

	[XmlAttribute("voice")]
	public string voice;

	/// <summary>
	/// Read as a 0/1 flag; HasBoss treats only the value 1 as a boss.
	/// </summary>
	[XmlAttribute("isBoss")]
	public int isBoss;

	[XmlAttribute("baseHP")]
	public int baseHP;

	[XmlAttribute("attack")]
	public int attack;

	[XmlAttribute("speed")]
	public int speed;

	[XmlAttribute("str")]
	public int str;

	[XmlAttribute("intel")]
	public int intel;

	[XmlAttribute("cha")]
	public int cha;

	[XmlAttribute("attackType")]
	public string attackType;

	[XmlAttribute("enemyType")]
	public string enemyType;

	[XmlAttribute("gold")]
	public int gold;

	[XmlAttribute("spriteScale")]
	public float spriteScale;

	[XmlAttribute("plusLevel")]
	public int plusLevel;

	/// <summary>
	/// XmlSerializer maps public fields without an Xml attribute as child elements named after the
	/// field. voiceData is filled in by GetMob after loading.
	/// </summary>
	public string altName = "";

	public MobVoiceGroup voiceData;
	
}

[Serializable]
public class EnemyWave{

	[XmlAttribute("bgm")]
	public string bgm;

	[XmlArray("Units"), XmlArrayItem("Unit")]
	public List<Unit> units = new List<Unit>();

	/// <summary>
	/// Judges bosses by the isBoss flag on the mob definition looked up through the parser, not by
	/// Unit.isBoss. Units whose mobID is unknown are skipped.
	/// </summary>
	public bool HasBoss(){
		foreach (Unit u in units) {
			Mob m = ObriTro.GameLoader.Instance.CampaignMapDataParser.GetMob (u.mobID);
			if ( m != null && m.isBoss == 1) {
				return true;
			}
		}
		return false;
	}
}

[Serializable]
public class Unit{
	[XmlAttribute("mobID")]
	public int mobID;

	/// <summary>
	/// Kept from the XML but not consulted by HasBoss.
	/// </summary>
	[XmlAttribute("isBoss")]
	public int isBoss;

	[XmlAttribute("hideHP")]
	public int hideHP;
}

[Serializable]
[XmlRoot("CampaignStage")]
public class CampaignStage{
	[XmlAttribute("name")]
	public string name;

	[XmlAttribute("description")]
	public string stageDescription;

	[XmlAttribute("victoryGold")]
	public int victoryGold;

	[XmlAttribute("defeatGold")]
	public int defeatGold;

	[XmlElement("EnemyWave")]
	public List<EnemyWave> waves = new List<EnemyWave>();

	[XmlArray("ItemRewards"), XmlArrayItem("ItemReward")]
	public List<ItemReward> items = new List<ItemReward>();
}

[Serializable]
public class ItemReward{
    [XmlAttribute("itemID")]
	public int itemID;

    [XmlAttribute("quantity")]
	public int quantity;
}
