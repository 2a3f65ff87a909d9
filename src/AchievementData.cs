using System.Collections.Generic;
using System.Xml.Serialization;
//Creating the Class Object
[XmlRoot("AchievementData")]
public class AchievementData
{
    [XmlArray("Achievements")]
    public List<Achievement> achievements;
}

//This is a subclass in the XML file
[XmlType("Achievement")]
public class Achievement
{
    [XmlAttribute("id")]
    public string id;
    [XmlAttribute("name")]
    public string name;
    [XmlAttribute("desc")]
    public string description;
    [XmlAttribute("image")]
    public string image;
}
