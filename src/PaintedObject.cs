using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// On each animal prefab: the parts the child colours, the full picture Help shows, and the shadow
/// sprite handed on by PainterGUIManager.
/// </summary>
public class PaintedObject : MonoBehaviour
{
	public tk2dSprite shadowSprite;
	public GameObject fullPicture;

	[SerializeField] private List<tk2dSprite> parts;

	/// <summary>
	/// True colours the parts with the painting's prefill colours ("#RRGGBB", one list per
	/// painting index in Resources/PrefillColors); false puts them back to white.
	/// </summary>
	public void PrefillAnimalParts(bool prefill)
	{
		List<string> colors = new List<string>();
		if(prefill)
		{
			string xml = (Resources.Load("PrefillColors") as TextAsset).text;
			PrefillColorsRoot root = (PrefillColorsRoot) new XmlSerializer(typeof(PrefillColorsRoot)).Deserialize(new StringReader(xml));
			colors = root.colors[Player.Instance.paintingIndex];
		}

		for(int i = 0; i < parts.Count; i++)
		{
			parts[i].color = i < colors.Count ? ParseColor(colors[i]) : Color.white;
		}
	}

	private static Color ParseColor(string hex)
	{
		int rgb = Convert.ToInt32(hex.TrimStart('#'), 16);
		return new Color((rgb >> 16 & 255) / 255.0f, (rgb >> 8 & 255) / 255.0f, (rgb & 255) / 255.0f, 1.0f);
	}
}
