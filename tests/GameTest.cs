using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the player afresh, with a new Player, the free version, an Android device and
/// an empty data folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		typeof(Player).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Singleton<ExtrasKit>.Instance.applicationType = ApplicationType.Free;
		Application.platform = RuntimePlatform.Android;
	}

	public void Dispose()
	{
		Directory.Delete(Application.persistentDataPath, true);
	}

	/// <summary>Starts in the level and runs its first frame.</summary>
	protected static void Open(string level)
	{
		Play.Start(level);
		Engine.Step(Play.FrameTime);
	}

	protected static GameObject Find(string name, int n = 1)
	{
		return Play.Find(name, n, false);
	}

	protected static string Sprite(string name, int n = 1)
	{
		return Find(name, n).GetComponent<tk2dSprite>().CurrentSprite.name;
	}

	protected static bool Active(string name, int n = 1)
	{
		return Find(name, n).activeInHierarchy;
	}

	/// <summary>Taps the right or a wrong answer of the maths popup on screen.</summary>
	protected static void Answer(bool right)
	{
		int product = int.Parse(Text("First")) * int.Parse(Text("Second"));
		Assert.Contains(product, new[] { 6, 8, 12, 15 });
		Play.Tap("Answer" + (right ? product : new[] { 6, 8, 12, 15 }.First(a => a != product)));
	}

	protected static string Text(string name)
	{
		return Play.Find(name, 1, true).GetComponent<tk2dTextMesh>().text;
	}
}
