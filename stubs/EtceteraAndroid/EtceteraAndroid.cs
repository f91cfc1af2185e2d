// Stand-in for the EtceteraAndroid phone plug-in: the gallery is a folder under persistentDataPath.
using System;
using System.IO;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showProgressDialog(string title, string message)
	{
		Console.WriteLine("[etcetera] progress dialog shown");
	}

	public static void hideProgressDialog()
	{
		Console.WriteLine("[etcetera] progress dialog hidden");
	}

	/// <summary>Copies the picture into the gallery folder; false when that fails.</summary>
	public static bool saveImageToGallery(string pathToPhoto, string title)
	{
		try
		{
			string gallery = Path.Combine(Application.persistentDataPath, "Gallery");
			Directory.CreateDirectory(gallery);
			File.Copy(pathToPhoto, Path.Combine(gallery, title + ".png"), true);
			Console.WriteLine("[etcetera] saved to gallery: " + title);
			return true;
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			Console.WriteLine("[etcetera] gallery save failed: " + e.Message);
			return false;
		}
	}
}
