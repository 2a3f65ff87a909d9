using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Read from `&lt;BanterGroup banterID="..." type="mix-match|set" rate="0.3"&gt;` with
/// `&lt;StarterDialogues&gt;` and `&lt;ResponseDialogues&gt;` lists of `&lt;Dialogue .../&gt;`.
/// `rate` is the chance from 0 to 1 that the banter plays.
/// </summary>
public class BanterGroup
{
    [XmlAttribute("banterID")]
    public string banterID;

    [XmlAttribute("type")]
    public string type;

    [XmlAttribute("rate")]
    public float rate;

    [XmlArrayItem("Dialogue")]
    [XmlArray("StarterDialogues")]
    public List<Dialogue> starterDialogues = new List<Dialogue>();

    [XmlArrayItem("Dialogue")]
    [XmlArray("ResponseDialogues")]
    public List<Dialogue> responseDialogues = new List<Dialogue>();
}
