/*
 * A single gift entry whose id is read from the classID attribute.
 */
using System.Xml.Serialization;
using UnityEngine;
public class Gift
{
	[XmlAttribute("classID")]
	public int id;
}
