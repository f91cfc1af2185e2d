// Stand-in for the analytics service: each hit is recorded and printed, nothing is sent.
using System;
using System.Collections.Generic;

public class Analytics
{
	public static Analytics gua = new Analytics();

	/// <summary>"category/action" of each hit, oldest first.</summary>
	public readonly List<string> hits = new List<string>();

	public void sendEventHit(string eventCategory, string eventAction, string eventLabel, int eventValue)
	{
		hits.Add(eventCategory + "/" + eventAction);
		Console.WriteLine("[analytics] " + eventCategory + "/" + eventAction);
	}
}
