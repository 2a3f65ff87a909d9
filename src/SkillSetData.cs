/*
 * XML-serializable root that holds a list of skill sets read from SkillSets/SkillSet elements.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("SkillSetData")]
public class SkillSetData
{
    [XmlArray("SkillSets")]
    [XmlArrayItem("SkillSet")]
    public List<SkillSet> skillsets = new List<SkillSet>();
}
