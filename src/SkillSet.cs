/*
 * XML-mapped skill sets. Each SkillSet has a key, a selection chance and an Actions list of
 * SkillSetAction entries. Each entry's key names an action in the action catalog, and its integer
 * attributes carry cooldown, charge and weighting values.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class SkillSet
{
    [XmlAttribute("key")]
    public string key;
    [XmlAttribute("selectChance")]
    public int selectChance;

    [XmlArray("Actions"), XmlArrayItem("SkillSetAction")]
    public List<SkillSetAction> actions = new List<SkillSetAction>();
}

[System.Serializable]
public class SkillSetAction
{
    [XmlAttribute("key")]
    public string key;
    [XmlAttribute("cooldown")]
    public int cooldown;
    [XmlAttribute("initialCooldown")]
    public int initialCooldown;
    [XmlAttribute("chargeIncrease")]
    public int chargeIncrease;
    [XmlAttribute("initialWeight")]
    public int initialWeight;
    [XmlAttribute("weightIncrease")]
    public int weightIncrease;
    [XmlAttribute("resetWeight")]
    public int resetWeight;
    [XmlAttribute("attribute")]
    public string attribute;
}
