/*
 * Holds colours as a list of lists of strings in one public read-write property.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class PrefillColorsRoot
{ 
	public List<List<string>> colors { get; set; }
}
