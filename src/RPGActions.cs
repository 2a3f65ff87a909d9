/*
 * XML-mapped action catalog: a root RPGActions element holds repeated RPGAction entries, each
 * found by key and carrying a name, a limit-break name, a description and an action string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;


[System.Serializable]
[XmlRoot("RPGActions")]
public class RPGActions
{

    [XmlElement("RPGAction")]
    public List<RPGAction> actions = new List<RPGAction>();


}

[System.Serializable]
public class RPGAction
{
    [XmlAttribute("key")]
    public string key;

    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("limitBreakName")]
    public string limitBreakName;
    [XmlAttribute("description")]
    public string description;
    [XmlAttribute("actionString")]
    public string actionString;
}
