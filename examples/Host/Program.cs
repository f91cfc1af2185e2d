/*
 * Runs the game from a console: Main starts the splash, steps frames until the level changes or
 * 1000 steps pass, prints the command list, then reads lines until input ends. Run maps each
 * line's first word onto a Play call, and any exception is printed, so a bad line never ends the
 * session.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game in its splash, plays it into the start page, then reads the player's hands from
/// standard input, one command a line, until the input ends.
/// </summary>
public static class Program
{
	private const string Usage = "commands: wait SECONDS | tap NAME [N] | swipe DX | slide NAME VALUE | show [NAME] | load SCENE | popup NAME";

	public static void Main()
	{
		Play.Start("Splash");
		// At 0.02 seconds a frame, 1000 steps cap the splash at 20 seconds of game time.
		for(int i = 0; i < 1000 && Engine.loadedLevelName == "Splash"; i++)
		{
			Engine.Step(Play.FrameTime);
		}
		Console.WriteLine(Usage);

		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
			{
				continue;
			}
			try
			{
				Run(words);
			}
			catch(Exception e)
			{
				Console.WriteLine("[host] " + e.GetType().Name + ": " + e.Message);
			}
		}
	}

	private static void Run(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : null;
		switch(words[0])
		{
		case "wait": Play.Wait(Number(arg)); break;
		case "tap": Play.Tap(arg, words.Length > 2 ? int.Parse(words[2]) : 1); break;
		case "swipe": Play.Swipe(Number(arg)); break;
		// Without a third word, words[2] throws and Main prints the error.
		case "slide": Play.Slide(arg, Number(words[2])); break;
		case "show": Console.Write(Play.Show(arg)); break;
		case "load": Play.Load(arg); break;
		case "popup":
			PopupManager.GetWndManager().ShowWnd(arg, true, false);
			Engine.Step(Play.FrameTime);
			break;
		default: Console.WriteLine(Usage); break;
		}
	}

	private static float Number(string text)
	{
		// Invariant culture reads "0.5" the same whatever the machine's locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
