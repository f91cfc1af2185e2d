// Stand-in for the audio toolkit (AudioController), the sound device's side: it keeps what plays,
// what is paused and the music's volume, and prints each action. No sound is made.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T ActivateSingletonInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			DontDestroyOnLoad(go);
			instance = go.AddComponent<T>();
		}
		return instance;
	}
}

public class AudioObject
{
	public string name;
	public float volume = 1f;
	public bool isPaused;

	public void Pause()
	{
		isPaused = true;
		Console.WriteLine("[audio] pause " + name);
	}

	public void Unpause()
	{
		isPaused = false;
		Console.WriteLine("[audio] unpause " + name);
	}
}

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	/// <summary>The music playing, or null before any.</summary>
	public static AudioObject music;
	/// <summary>Sounds started and not stopped, oldest first.</summary>
	public static readonly List<string> playing = new List<string>();

	public static AudioObject Play(string audioID)
	{
		playing.Add(audioID);
		Console.WriteLine("[audio] play " + audioID);
		return new AudioObject { name = audioID };
	}

	public static AudioObject PlayMusic(string audioID)
	{
		music = new AudioObject { name = audioID };
		Console.WriteLine("[audio] music " + audioID);
		return music;
	}

	public static void PauseMusic(float fadeOut)
	{
		if (music != null)
		{
			music.Pause();
		}
	}

	public static void UnpauseMusic(float fadeIn)
	{
		if (music != null)
		{
			music.Unpause();
		}
	}

	public static bool Stop(string audioID)
	{
		Console.WriteLine("[audio] stop " + audioID);
		return playing.RemoveAll(id => id == audioID) > 0;
	}

	public static AudioObject GetCurrentMusic()
	{
		return music;
	}
}
