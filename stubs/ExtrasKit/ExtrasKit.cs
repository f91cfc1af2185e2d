// Stand-in for the studio's ExtrasKit (Flurry events and the app's store flavour). It answers the free
// version; only the tests' own calls can set the full one.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public class Singleton<T> where T : new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}
}

public enum ApplicationType
{
	Free,
	Full
}

public class ExtrasKit
{
	public ApplicationType applicationType { get; internal set; }

	/// <summary>Flurry events logged, oldest first.</summary>
	public readonly List<string> events = new List<string>();

	public void LogFlurryEvent(string eventName)
	{
		events.Add(eventName);
		Console.WriteLine("[flurry] " + eventName);
	}
}
