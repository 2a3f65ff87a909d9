using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("VNCreditsData")]
public class VNCreditsData
{
    [XmlElement("VNCreditsMainHeader")]
    public List<VNCreditsMainHeader> VNCreditsMainHeader;
}

public class VNCreditsMainHeader
{
    [XmlAttribute("name")]
    public string name;

    [XmlElement("VNCreditsSubHeader")]
    public List<VNCreditsSubHeader> VNCreditsSubHeader;    
}

public class VNCreditsSubHeader
{
    [XmlAttribute("name")]
    public string name;

    [XmlAttribute("format")]
    public string format;

    [XmlElement("VNCreditsRole")]
    public List<VNCreditsRole> VNCreditsRole;

    [XmlElement("VNCreditsRow")]
    public List<VNCreditsRow> VNCreditsRow;

    [XmlElement("VNCreditsText")]
    public List<VNCreditsText> VNCreditsText;
}

public class VNCreditsRole
{
    [XmlAttribute("name")]
    public string name;

    [XmlAttribute("alignment")]
    public string alignment;

    [XmlElement("VNCreditsText")]
    public List<VNCreditsText> VNCreditsText;    
}
public class VNCreditsRow
{
    [XmlElement("VNCreditsText")]
    public List<VNCreditsText> VNCreditsText;
}

public class VNCreditsText
{
    [XmlText()]
    public string Value;
}
