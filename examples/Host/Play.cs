using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's side of the engine: starts the game in a level, runs frames at a fixed step and
/// turns taps, swipes and slides into the engine's input.
/// </summary>
public static class Play
{
	public const float FrameTime = 0.02f;

	/// <summary>
	/// A fresh start of the player in the given level, with nothing recorded yet.
	/// </summary>
	public static void Start(string level)
	{
		Engine.Reset();
		Engine.SceneBuilder = Scenes.Build;
		Resources.Add("Decals/DecalBrush", Scenes.DecalBrush());
		Application.openedURLs.Clear();
		Analytics.gua.hits.Clear();
		Singleton<ExtrasKit>.Instance.events.Clear();
		AudioController.playing.Clear();
		AudioController.music = null;
		Engine.LoadLevel(level);
	}

	/// <summary>
	/// Switches level as a script would, and runs the new level's first frame.
	/// </summary>
	public static void Load(string level)
	{
		Application.LoadLevel(level);
		Engine.Step(FrameTime);
		Engine.Step(FrameTime);
	}

	public static void Wait(float seconds)
	{
		for(int i = 0; i < Math.Round(seconds / FrameTime); i++)
		{
			Engine.Step(FrameTime);
		}
	}

	/// <summary>
	/// The n-th object of that name, counted from 1 in the scene's order; only active ones when
	/// activeOnly.
	/// </summary>
	public static GameObject Find(string name, int n, bool activeOnly)
	{
		GameObject found = All(Engine.Roots, activeOnly).Where(go => go.name == name).Skip(n - 1).FirstOrDefault();
		if(found == null)
		{
			throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name + " (" + n + ")");
		}
		return found;
	}

	/// <summary>
	/// A press and release on the object: the mouse for the scripts' Update, the click for its
	/// tk2dUIItem.
	/// </summary>
	public static void Tap(string name, int n = 1)
	{
		GameObject target = Find(name, n, true);
		tk2dUIItem item = target.GetComponent<tk2dUIItem>();
		Input.Press(UnityEngine.Camera.main.WorldToScreenPoint(target.transform.position));
		if(item != null)
		{
			item.Press();
		}
		Engine.Step(FrameTime);
		Input.Release();
		Engine.Step(FrameTime);
		if(item != null)
		{
			item.Release();
		}
		Engine.Step(FrameTime);
	}

	/// <summary>
	/// Presses on the menu's scroll area, drags dx screen pixels over ten frames and releases.
	/// </summary>
	public static void Swipe(float dx)
	{
		Vector3 start = UnityEngine.Camera.main.WorldToScreenPoint(Find("ScrollCollider", 1, true).transform.position);
		Input.Press(start);
		Engine.Step(FrameTime);
		for(int i = 1; i <= 10; i++)
		{
			Input.mousePosition = start + new Vector3(dx * i / 10f, 0f);
			Engine.Step(FrameTime);
		}
		Input.Release();
		Engine.Step(FrameTime);
	}

	public static void Slide(string name, float value)
	{
		Find(name, 1, true).GetComponent<tk2dUIScrollbar>().Value = value;
		Engine.Step(FrameTime);
	}

	/// <summary>
	/// The screen as text: each object with its active flag, position, sprite, colour and text.
	/// </summary>
	public static string Show(string name)
	{
		StringBuilder text = new StringBuilder();
		IEnumerable<GameObject> tops = name == null ? Engine.Roots.ToList() : new List<GameObject> { Find(name, 1, false) };
		foreach(GameObject go in tops)
		{
			Show(go, 0, text);
		}
		return text.ToString();
	}

	private static void Show(GameObject go, int depth, StringBuilder text)
	{
		text.Append(new string(' ', depth * 2)).Append(go.name).Append(go.activeSelf ? " on " : " off ").Append(go.transform.position);
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		if(sprite != null)
		{
			text.Append(" sprite=").Append(sprite.CurrentSprite.name).Append(" color=").Append(sprite.color);
		}
		tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
		if(mesh != null)
		{
			text.Append(" text=").Append(mesh.text);
		}
		tk2dUIScrollbar bar = go.GetComponent<tk2dUIScrollbar>();
		if(bar != null)
		{
			text.Append(" value=").Append(bar.Value);
		}
		text.AppendLine();
		for(int i = 0; i < go.transform.childCount; i++)
		{
			Show(go.transform.GetChild(i).gameObject, depth + 1, text);
		}
	}

	private static IEnumerable<GameObject> All(IEnumerable<GameObject> gos, bool activeOnly)
	{
		foreach(GameObject go in gos.ToList())
		{
			if(activeOnly && !go.activeSelf)
			{
				continue;
			}
			yield return go;
			IEnumerable<GameObject> children = Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject);
			foreach(GameObject child in All(children, activeOnly))
			{
				yield return child;
			}
		}
	}
}
