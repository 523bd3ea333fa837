/*
 * Defines three sealed serializable types, Condition, Vehicle and Cargo, each holding one name
 * that XmlSerializer reads from a name attribute.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#region Condition
[System.Serializable]
public sealed class Condition
{
	[XmlAttribute("name")]
	public string name;
}
#endregion

#region Vehicle
[System.Serializable]
public sealed class Vehicle
{
	[XmlAttribute("name")]
	public string name;
}
#endregion

#region Cargo
[System.Serializable]
public sealed class Cargo
{
	[XmlAttribute("name")]
	public string name;
}
#endregion
